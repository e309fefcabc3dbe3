/*
 * Builds a device tree node for a scanned device. TryGenerate first requires ScanType,
 * ScanProtocol, ProductFamily and DeviceType. It then maps PU620, PU730, or either CI610 or CI730,
 * to a node bean from the application session, gives that node a deep copy of the device JSON as
 * its Tag and calls RenderUI. Missing fields are logged as errors, and unlisted types return null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using ValriNia.P600.GUI;

namespace ValriNia.P600
{
    /// <summary>
    /// TDN工厂定制类
    /// </summary>
    [AppUI(Name = "TDNFactory", Type = typeof(ITDNFactory))]
    public class TDNFactoryImpl : ITDNFactory
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// PU610, which TDDFactoryImpl accepts, is not in this list, so TryGenerate returns null
        /// for it.
        /// </summary>
        private string[] __DeviceTypeArray = new string[] { "PU620", "CI610", "PU730", "CI730" };

        public string ScanType { get { return "Network"; } }

        public string ScanProtocol { get { return "TDCP2024"; } }

        public string ProductFamily { get { return "P600"; } }

        public string Name { get { return "P600TDNFactory"; } }

        public ITDN TryGenerate(JToken param)
        {
            ITDN result = null;

            //验证数据是否有效
            if (null == param) { log.Error("无法获取生成设备节点的数据数据"); return result; }

            //获取 扫描方式
            string ScanType = param.Value<string>("ScanType");
            // The first three fields are only checked for being non-empty, and their values are
            // not compared with this factory's own ScanType, ScanProtocol or ProductFamily.
            if (string.IsNullOrEmpty(ScanType)) { log.Error("无法获取设备数据的扫描类型"); return result; }

            //获取 扫描协议
            string ScanProtocol = param.Value<string>("ScanProtocol");
            if (string.IsNullOrEmpty(ScanProtocol)) { log.Error("无法获取设备数据的扫描协议"); return result; }

            //获取 产品类型
            string ProductFamily = param.Value<string>("ProductFamily");
            if (string.IsNullOrEmpty(ProductFamily)) { log.Error("无法获取设备数据的产品族"); return result; }

            //获取 设备类型 
            string DeviceType = param.Value<string>("DeviceType");
            if (string.IsNullOrEmpty(DeviceType)) { log.Error("无法获取设备数据的设备类型"); return result; }

            //0. 产品类型是否支持
            //判断是否能够生产对应类型的Node
            if (__DeviceTypeArray.Contains(DeviceType))
            {
                if (DeviceType == "PU620")
                {
                    PU620DeviceNode node = AppSession.GetAppBean("PU620DeviceNode").GetValue<PU620DeviceNode>();
                    // Tag holds a deep copy, so later edits to param do not reach the node.
                    node.Tag = param.DeepClone();
                    node.RenderUI();
                    result = node;
                }
                else if (DeviceType == "PU730")
                {
                    PU730DeviceNode node = AppSession.GetAppBean("PU730DeviceNode").GetValue<PU730DeviceNode>();
                    node.Tag = param.DeepClone();
                    node.RenderUI();
                    result = node;
                }
                else if (DeviceType == "CI610" || DeviceType == "CI730")
                {
                    // CI730 devices get the same CI610 node type.
                    CI610DeviceNode node = AppSession.GetAppBean("CI610DeviceNode").GetValue<CI610DeviceNode>();
                    node.Tag = param.DeepClone();
                    node.RenderUI();
                    result = node;
                }
                else
                {
                    // With the current list every entry has a branch, so this line runs only if a
                    // type is added to the array without a matching branch.
                    log.Warn("无法识别的设备类型:" + DeviceType);
                }
            }
            return result;
        }

        public void Dispose()
        {
            AppSession = null;
            __DeviceTypeArray=null;
        }
    }
}
