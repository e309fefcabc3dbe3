/*
 * Holds the fixed catalogue of Siemens PLC address prefixes and looks entries up by name or by
 * storage area and size. Each entry pairs a storage area with an optional size letter and a
 * display order. Name lookups first pass the input through the alias service, so an alias resolves
 * to its canonical entry. Every returned entry is a deep clone, so callers can edit results
 * without changing the shared catalogue built in the constructor.
 */
using System;
using System.Collections.Generic;
using NLog;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "SiemensPLCAddressPrefixConfigService", Type = typeof(ISiemensPLCAddressPrefixConfigService))]
    public class SiemensPLCAddressPrefixConfigServiceImpl : ISiemensPLCAddressPrefixConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The constructor builds this list in OrderNumber order, 0 to 21. Searches return the
        /// first match in this order.
        /// </summary>
        List<JToken> AddressPrefixList;
        /// <summary>
        /// This must be assigned before GetAddressPrefixByName runs, because that method calls it
        /// first. The attribute carries the same name as the alias service's AppService
        /// registration.
        /// </summary>
        [AppResource("SiemensPLCAddressPrefixAlias")]
        public ISiemensPLCAddressPrefixAlias AliasService;

        public JArray GetAddressPrefixList() {
            log.Debug("获取西门子PLC地址前缀列表...");

            JArray addressPrefixList = new JArray();

            foreach (JToken value in AddressPrefixList) {
                // Cloning means edits to the returned array's items do not reach the shared
                // catalogue.
                var newValue = value.DeepClone();

                addressPrefixList.Add(newValue);
            }

            log.Debug("获取完成");

            return addressPrefixList;
        }

        public JToken GetAddressPrefixByName(string param) {
            log.Debug("获取西门子PLC地址前缀...");

            // Alias resolution comes first, so "MX" is matched as "M". A name that is not an
            // alias, such as "SMW", is compared as given.
            String addressPrefix = AliasService.GetAddressPrefixByAlias(param);

            JToken addressPrefixJToken = null;

            foreach (JToken value in AddressPrefixList) {
                String name = value.Value<String>("Name");
                // The comparison is exact and case-sensitive. No match leaves the result null.
                if (name == addressPrefix) {
                    addressPrefixJToken = value.DeepClone();
                    break;
                }
            }

            log.Debug("获取完成");

            return addressPrefixJToken;
        }


        public JToken GetAddressPrefixBySizePrefix(JToken param) {
            log.Debug("获取西门子PLC地址前缀...");

            JToken addressPrefixJToken = null;

            // param must hold StorageArea and may hold SizePrefix. Both are read as strings, and a
            // missing key reads as null.
            String storageArea = param.Value<String>("StorageArea");
            String sizePrefix = param.Value<String>("SizePrefix");

            foreach (JToken value in AddressPrefixList)
            {
                String s = value.Value<String>("StorageArea");
                String z = value.Value<String>("SizePrefix");
                if (storageArea == s)
                {
                    // Entries without a size letter, T and C, match only a request that also gives
                    // none. For example, {StorageArea "T"} returns T, while {StorageArea "T",
                    // SizePrefix "X"} returns null.
                    if (z == null || z.Length < 1)
                    {
                        if (sizePrefix == null || sizePrefix.Length < 1)
                        {
                            addressPrefixJToken = value.DeepClone();
                            break;
                        }
                    }
                    else {
                        // Entries with a size letter need an exact match. {StorageArea "M",
                        // SizePrefix "W"} returns MW, while {StorageArea "I", SizePrefix "B"}
                        // finds nothing and returns null.
                        if (sizePrefix == z)
                        {
                            addressPrefixJToken = value.DeepClone();
                            break;
                        }
                    }
                }
            }

            log.Debug("获取完成");

            return addressPrefixJToken;
        }


        /// <summary>
        /// The catalogue exists from construction on, so every lookup can run without a separate
        /// setup call.
        /// </summary>
        public SiemensPLCAddressPrefixConfigServiceImpl() {
            InitAddressPrefixList();
        }

        /// <summary>
        /// Each entry has Name, StorageArea, SizePrefix (X, B, W or D) and OrderNumber. Name equals
        /// the storage area for the bit entries, for AI and AQ, and for T and C. The byte, word and
        /// double-word entries of M, S, SM and V append B, W or D to the area, as in MB, SW, SMD
        /// and VW.
        /// </summary>
        void InitAddressPrefixList() {
            AddressPrefixList = new List<JToken>();

            JToken address_I = new JObject();
            address_I["Name"] = "I";
            address_I["StorageArea"] = "I";
            address_I["SizePrefix"] = "X";
            // OrderNumber rises by one per entry, so it equals each entry's position in the list.
            address_I["OrderNumber"] = 0;
            AddressPrefixList.Add(address_I);

            JToken address_AI = new JObject();
            address_AI["Name"] = "AI";
            address_AI["StorageArea"] = "AI";
            address_AI["SizePrefix"] = "W";
            address_AI["OrderNumber"] = 1;
            AddressPrefixList.Add(address_AI);

            JToken address_Q = new JObject();
            address_Q["Name"] = "Q";
            address_Q["StorageArea"] = "Q";
            address_Q["SizePrefix"] = "X";
            address_Q["OrderNumber"] = 2;
            AddressPrefixList.Add(address_Q);

            JToken address_AQ = new JObject();
            address_AQ["Name"] = "AQ";
            address_AQ["StorageArea"] = "AQ";
            address_AQ["SizePrefix"] = "W";
            address_AQ["OrderNumber"] = 3;
            AddressPrefixList.Add(address_AQ);

            JToken address_M = new JObject();
            address_M["Name"] = "M";
            address_M["StorageArea"] = "M";
            address_M["SizePrefix"] = "X";
            address_M["OrderNumber"] = 4;
            AddressPrefixList.Add(address_M);

            JToken address_MB = new JObject();
            address_MB["Name"] = "MB";
            address_MB["StorageArea"] = "M";
            address_MB["SizePrefix"] = "B";
            address_MB["OrderNumber"] = 5;
            AddressPrefixList.Add(address_MB);

            JToken address_MW = new JObject();
            address_MW["Name"] = "MW";
            address_MW["StorageArea"] = "M";
            address_MW["SizePrefix"] = "W";
            address_MW["OrderNumber"] = 6;
            AddressPrefixList.Add(address_MW);

            JToken address_MD = new JObject();
            address_MD["Name"] = "MD";
            address_MD["StorageArea"] = "M";
            address_MD["SizePrefix"] = "D";
            address_MD["OrderNumber"] = 7;
            AddressPrefixList.Add(address_MD);

            JToken address_S = new JObject();
            address_S["Name"] = "S";
            address_S["StorageArea"] = "S";
            address_S["SizePrefix"] = "X";
            address_S["OrderNumber"] = 8;
            AddressPrefixList.Add(address_S);

            JToken address_SB = new JObject();
            address_SB["Name"] = "SB";
            address_SB["StorageArea"] = "S";
            address_SB["SizePrefix"] = "B";
            address_SB["OrderNumber"] = 9;
            AddressPrefixList.Add(address_SB);

            JToken address_SW = new JObject();
            address_SW["Name"] = "SW";
            address_SW["StorageArea"] = "S";
            address_SW["SizePrefix"] = "W";
            address_SW["OrderNumber"] = 10;
            AddressPrefixList.Add(address_SW);

            JToken address_SD = new JObject();
            address_SD["Name"] = "SD";
            address_SD["StorageArea"] = "S";
            address_SD["SizePrefix"] = "D";
            address_SD["OrderNumber"] = 11;
            AddressPrefixList.Add(address_SD);

            JToken address_SM = new JObject();
            address_SM["Name"] = "SM";
            address_SM["StorageArea"] = "SM";
            address_SM["SizePrefix"] = "X";
            address_SM["OrderNumber"] = 12;
            AddressPrefixList.Add(address_SM);

            JToken address_SMB = new JObject();
            address_SMB["Name"] = "SMB";
            address_SMB["StorageArea"] = "SM";
            address_SMB["SizePrefix"] = "B";
            address_SMB["OrderNumber"] = 13;
            AddressPrefixList.Add(address_SMB);

            JToken address_SMW = new JObject();
            address_SMW["Name"] = "SMW";
            address_SMW["StorageArea"] = "SM";
            address_SMW["SizePrefix"] = "W";
            address_SMW["OrderNumber"] = 14;
            AddressPrefixList.Add(address_SMW);

            JToken address_SMD = new JObject();
            address_SMD["Name"] = "SMD";
            address_SMD["StorageArea"] = "SM";
            address_SMD["SizePrefix"] = "D";
            address_SMD["OrderNumber"] = 15;
            AddressPrefixList.Add(address_SMD);

            JToken address_V = new JObject();
            address_V["Name"] = "V";
            address_V["StorageArea"] = "V";
            address_V["SizePrefix"] = "X";
            address_V["OrderNumber"] = 16;
            AddressPrefixList.Add(address_V);

            JToken address_VB = new JObject();
            address_VB["Name"] = "VB";
            address_VB["StorageArea"] = "V";
            address_VB["SizePrefix"] = "B";
            address_VB["OrderNumber"] = 17;
            AddressPrefixList.Add(address_VB);

            JToken address_VW = new JObject();
            address_VW["Name"] = "VW";
            address_VW["StorageArea"] = "V";
            address_VW["SizePrefix"] = "W";
            address_VW["OrderNumber"] = 18;
            AddressPrefixList.Add(address_VW);

            JToken address_VD = new JObject();
            address_VD["Name"] = "VD";
            address_VD["StorageArea"] = "V";
            address_VD["SizePrefix"] = "D";
            address_VD["OrderNumber"] = 19;
            AddressPrefixList.Add(address_VD);

            // T and C carry no SizePrefix key, so reading it yields null.
            // GetAddressPrefixBySizePrefix therefore matches them only when no size letter is
            // requested.
            JToken address_T = new JObject();
            address_T["Name"] = "T";
            address_T["StorageArea"] = "T";
            address_T["OrderNumber"] = 20;
            AddressPrefixList.Add(address_T);

            JToken address_C = new JObject();
            address_C["Name"] = "C";
            address_C["StorageArea"] = "C";
            address_C["OrderNumber"] = 21;
            AddressPrefixList.Add(address_C);

        }
    }
}
