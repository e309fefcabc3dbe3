/*
 * Recognizes scanned devices of a fixed set of types and returns a deep copy of their JSON with
 * three keys added: the product family and the names of the TDDC and TDN factories. A null param,
 * a missing DeviceType or an unlisted type yields null.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace ValriNia.P600
{
    /// <summary>
    /// TDD工厂定制类
    /// </summary>
    [AppUI(Name = "TDDFactory", Type = typeof(ITDDFactory))]
    public class TDDFactoryImpl : ITDDFactory
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 创建方式
        /// </summary>
        public string ScanType { get { return "Network"; } }

        /// <summary>
        /// 通信协议
        /// </summary>
        public string ScanProtocol { get { return "TDCP2024"; } }

        /// <summary>
        /// These are the only five accepted types, and matching is exact and case-sensitive.
        /// </summary>
        private string[] __DeviceTypeArray = new string[] { "PU610", "CI610", "PU620", "PU730", "CI730" };

        public JToken TryFormat(JToken param)
        {
            JToken result = null;
            if (null == param) { return result; }

            string DeviceType = param.Value<string>("DeviceType");
            if (string.IsNullOrEmpty(DeviceType)) { return result; }

            if (__DeviceTypeArray.Contains(DeviceType))
            {
                // Substring(2) skips the two-letter prefix, so PU610 gives 610 and PU730 gives
                // 730. Every listed type therefore takes one of the two branches, and both
                // branches add the same values.
                if (DeviceType.Substring(2).StartsWith("6"))
                {
                    // Cloning first means the added keys never appear in the caller's token.
                    result = param.DeepClone();
                    result["ProductFamily"] = "P600";
                    result["TDDCFactory"] = "P600TDDCFactory";
                    result["TDNFactory"] = "P600TDNFactory";
                }
                else if (DeviceType.Substring(2).StartsWith("7"))
                {
                    result = param.DeepClone();
                    result["ProductFamily"] = "P600";
                    result["TDDCFactory"] = "P600TDDCFactory";
                    result["TDNFactory"] = "P600TDNFactory";
                }
            }
            return result;
        }

        public void Dispose()
        {
            __DeviceTypeArray = null;
        }
    }
}
