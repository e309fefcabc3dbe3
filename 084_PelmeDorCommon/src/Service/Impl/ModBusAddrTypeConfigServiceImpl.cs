/*
 * Holds the fixed list of two address-type options and hands out copies of them. The constructor
 * builds the list once, with display names translated at that moment. Both getters read the list
 * and return deep clones, so callers can edit what they get without changing the stored entries.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Names = new string[] { "ModBusAddrTypeConfigService" }, Types = new Type[] { typeof(IModBusAddrTypeConfigService) })]
    public class ModBusAddrTypeConfigServiceImpl : IModBusAddrTypeConfigService
    {
        // Built only in the constructor and never changed afterwards; each entry carries
        // OrderNumber, Name and a string Value.
        private List<JToken> AddrTypeList;

        public JArray GetAddrTypeList()
        {
            JArray result = new JArray();
            foreach (JToken item in AddrTypeList)
            {
                JToken targetJToken = item.DeepClone();
                result.Add(targetJToken);
            }
            return result;
        }

        // Compares the string Value by exact string equality and returns a clone of the first
        // match, or null when nothing matches, including when param is null.
        public JToken GetAddrTypeByValue(string param)
        {
            JToken result = null;
            foreach (JToken item in AddrTypeList)
            {
                string value = item.Value<string>("Value");
                if (value == param)
                {
                    result = item.DeepClone();
                    break;
                }
            }
            return result;
        }

        public ModBusAddrTypeConfigServiceImpl()
        {
            InitAddrTypeList();
        }

        #region Init
        private void InitAddrTypeList()
        {
            string name1 = LanguageHelper.Translate("${ModBus.Config.ModBus.AddrType.MODBUSAddress}");
            string name2 = LanguageHelper.Translate("${ModBus.Config.ModBus.AddrType.PLCAddress}");

            // Values "0" and "1" are the codes that ModBusAddressCheckConfigServiceImpl.GetRange
            // maps to a minimum address of 0 and 1.
            AddrTypeList = new List<JToken>();
            JToken addrType0 = new JObject();
            addrType0["OrderNumber"] = 0;
            addrType0["Name"] = name1;
            addrType0["Value"] = "0";
            AddrTypeList.Add(addrType0);

            JToken addrType1 = new JObject();
            addrType1["OrderNumber"] = 1;
            addrType1["Name"] = name2;
            addrType1["Value"] = "1";
            AddrTypeList.Add(addrType1);
        }
        #endregion
    }
}
