/*
 * Parses a PLC address string into a letter prefix, a numeric offset and an optional bit offset,
 * and builds address text back from separate fields. Check scans with one index shared by three
 * loops, each resuming where the last one stopped, and its error code 1, 2 or 3 names the part
 * that failed. GetPLCAddress joins StorageArea, SizePrefix, AddrOffset and, for BOOL only,
 * BitOffset. The two methods share no state.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PLCAddressResolver", Type = typeof(IPLCAddressResolver))]
    public class PLCAddressResolverImpl : IPLCAddressResolver
    {

        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// For "MX10.3" this gives AddressPrefix "MX", AddrOffset "10" and BitOffset "3". Absent
        /// parts come back as empty strings, so "M" or "" pass without error.
        /// </summary>
        public JToken Check(string param)
        {
            log.Debug("检查PLC地址是否正确...");
            StringBuilder AddressPrefix = new StringBuilder();
            StringBuilder AddrOffset = new StringBuilder();
            StringBuilder BitOffset = new StringBuilder();
            char[] cs = param.ToCharArray();
            int i = 0;
            int length = cs.Length;
            while (i < length)
            {
                char c = cs[i];
                if (Char.IsLetter(c))
                {
                    i++;
                    AddressPrefix.Append(c);
                    continue;
                }
                if (Char.IsDigit(c))
                {
                    // Leaves i on the digit so the offset loop reads it.
                    break;
                }

                throw new AppServiceException(1, "地址不合法");
            }
            while (i < length)
            {
                char c = cs[i];
                // Advancing first means a dot that ends this loop is consumed before the bit loop
                // starts.
                i++;
                if (Char.IsDigit(c))
                {
                    AddrOffset.Append(c);
                    continue;
                }
                if (c == '.')
                {
                    break;
                }
                throw new AppServiceException(2, "地址不合法");
            }
            while (i < length)
            {
                char c = cs[i];
                i++;
                if (Char.IsDigit(c))
                {
                    BitOffset.Append(c);
                    continue;
                }
                // A second dot ends up here, so "M10.3.1" fails with code 3.
                throw new AppServiceException(3, "地址不合法");
            }

            JToken result = new JObject();
            result["AddressPrefix"] = AddressPrefix.ToString();
            result["AddrOffset"] = AddrOffset.ToString();
            result["BitOffset"] = BitOffset.ToString();
            log.Debug("检查完成");
            return result;
        }

        /// <summary>
        /// StorageArea "D", SizePrefix "W", DataType "WORD" and AddrOffset "100" give "DW100". With
        /// "M", "X", "BOOL", "10" and "3" the result is "MX10.3".
        /// </summary>
        public JToken GetPLCAddress(JToken param)
        {
            log.Debug("获取PLC地址...");

            string AddressPrefix = param.Value<string>("StorageArea");
            string SizePrefix = param.Value<string>("SizePrefix");
            string DataType = param.Value<string>("DataType");
            string AddrOffset = param.Value<string>("AddrOffset");
            string BitOffset = param.Value<string>("BitOffset");

            StringBuilder addressPrefixBuilder = new StringBuilder();
            addressPrefixBuilder.Append(AddressPrefix);
            if (SizePrefix != null && SizePrefix.Length > 0)
            {
                addressPrefixBuilder.Append(SizePrefix);
            }
            string addressPrefix = addressPrefixBuilder.ToString();

            StringBuilder PLCAddress = new StringBuilder();

            PLCAddress.Append(addressPrefix);
            PLCAddress.Append(AddrOffset.ToString());
            // Exact, case-sensitive match; every other data type leaves BitOffset out.
            if (DataType == "BOOL")
            {
                PLCAddress.Append(".");
                PLCAddress.Append(BitOffset.ToString());
            }
            // The fields are added to a deep copy, leaving the caller's token untouched.
            JToken result = param.DeepClone();
            result["PLCAddress"] = PLCAddress.ToString();
            result["AddressPrefix"] = addressPrefix;

            log.Debug("获取完成");
            return result;
        }
    }
}
