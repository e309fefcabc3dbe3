/*
 * Holds the fixed list of address prefixes, each tying a prefix name to a storage area and a size
 * prefix, and looks entries up by name or by area plus size prefix. Name lookups first pass the
 * input through the injected alias service, so alias forms resolve to the same entry as the plain
 * prefix. All results are deep clones of the shared list built in the constructor.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MitsubishiPLCAddressPrefixConfigService", Type = typeof(IMitsubishiPLCAddressPrefixConfigService))]
    public class MitsubishiPLCAddressPrefixConfigServiceImpl : IMitsubishiPLCAddressPrefixConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Filled once by InitAddressPrefixList; it is public, so other code can replace or modify
        /// it, and every getter reads whatever it holds at call time.
        /// </summary>
        public List<JToken> AddressPrefixList = null;

        /// <summary>
        /// Set through the resource named in the attribute; GetAddressPrefixByName dereferences it,
        /// so it must be set before that call.
        /// </summary>
        [AppResource("MitsubishiPLCAddressPrefixAlias")]
        public IMitsubishiPLCAddressPrefixAlias AliasService;

        public JArray GetAddressPrefixList()
        {
            log.Debug("获取三菱PLC地址前缀列表...");

            JArray addressPrefixJArray = new JArray();

            foreach (JToken str in AddressPrefixList)
            {
                JToken tempJToken = str.DeepClone();
                addressPrefixJArray.Add(tempJToken);
            }

            log.Debug("获取完成");

            return addressPrefixJArray;
        }

        public JToken GetAddressPrefixByName(string param)
        {
            log.Debug("获取三菱PLC地址前缀...");

            // Normalizes an alias first: "DW" becomes "D" and then matches the D entry. A name
            // with no matching entry gives null.
            string tempParam = AliasService.GetAddressPrefixByAlias(param);

            JToken addressPrefixJToken = null;

            foreach (JToken str in AddressPrefixList)
            {
                string str1 = str.Value<string>("Name");
                if (str1 == tempParam)
                {
                    addressPrefixJToken = str.DeepClone();
                    break;
                }
            }

            log.Debug("获取完成");

            return addressPrefixJToken;
        }

        public JToken GetAddressPrefixBySizePrefix(JToken param)
        {
            log.Debug("获取三菱PLC地址前缀...");

            JToken addressPrefixJToken = null;
            string Area = param.Value<string>("StorageArea");
            string Prefix = param.Value<string>("SizePrefix");

            foreach (JToken str in AddressPrefixList)
            {
                string aprefix = str.Value<string>("StorageArea");
                string tempPrefix = str.Value<string>("SizePrefix");

                // Both fields must agree. The area must match exactly, and an entry with an empty
                // SizePrefix matches only an empty requested prefix. For {StorageArea:"D",
                // SizePrefix:"W"} the D entry matches; for {StorageArea:"D", SizePrefix:null}
                // nothing matches and the method returns null, since every built-in entry carries
                // a size prefix.
                if (Area == aprefix)
                {
                    if (tempPrefix == null || tempPrefix.Length < 1)
                    {
                        if (Prefix == null || Prefix.Length < 1)
                        {
                            addressPrefixJToken = str.DeepClone();
                            break;
                        }
                    }
                    else
                    {
                        if (Prefix == tempPrefix)
                        {
                            addressPrefixJToken = str.DeepClone();
                            break;
                        }
                    }
                }
            }

            log.Debug("获取完成");

            return addressPrefixJToken;
        }




        public MitsubishiPLCAddressPrefixConfigServiceImpl()
        {
            InitAddressPrefixList();
        }

        private void InitAddressPrefixList()
        {
            // X, Y and M carry size prefix "X", and D carries "W"; OrderNumber gives the display
            // order 0 to 3.
            AddressPrefixList = new List<JToken>();
            JToken XPrefix = new JObject();
            XPrefix["Name"] = "X";
            XPrefix["StorageArea"] = "X";
            XPrefix["SizePrefix"] = "X";
            XPrefix["OrderNumber"] = 0;
            AddressPrefixList.Add(XPrefix);

            JToken YPrefix = new JObject();
            YPrefix["Name"] = "Y";
            YPrefix["StorageArea"] = "Y";
            YPrefix["SizePrefix"] = "X";
            YPrefix["OrderNumber"] = 1;
            AddressPrefixList.Add(YPrefix);

            JToken MPrefix = new JObject();
            MPrefix["Name"] = "M";
            MPrefix["StorageArea"] = "M";
            MPrefix["SizePrefix"] = "X";
            MPrefix["OrderNumber"] = 2;
            AddressPrefixList.Add(MPrefix);

            JToken DPrefix = new JObject();
            DPrefix["Name"] = "D";
            DPrefix["StorageArea"] = "D";
            DPrefix["SizePrefix"] = "W";
            DPrefix["OrderNumber"] = 3;
            AddressPrefixList.Add(DPrefix);
        }


    }
}
