/*
 * Maps alternative Siemens PLC address prefixes, each spelled with an explicit size letter, to the
 * short prefix names used elsewhere, and answers lookups in both directions. The table is built
 * once in the constructor and only read afterwards, and every query walks or indexes the same
 * dictionary.
 */
using System;
using System.Collections.Generic;
using NLog;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "SiemensPLCAddressPrefixAlias", Type = typeof(ISiemensPLCAddressPrefixAlias))]
    public class SiemensPLCAddressPrefixAliasImpl : ISiemensPLCAddressPrefixAlias
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keys are aliases and values are prefixes. Several keys could map to one prefix, which is
        /// why the reverse lookup returns a list.
        /// </summary>
        Dictionary<String, String> AliasDic;

        public JArray GetAllAliasList() {
            log.Debug("获取西门子PLC地址前缀列表...");

            JArray AliasList = new JArray();

            // Entry order follows dictionary enumeration, which the dictionary type does not
            // promise to match insertion order.
            foreach (String alias in AliasDic.Keys)
            {
                String value = AliasDic[alias];
                JToken item = new JObject();
                item["Alias"] = alias;
                item["AddressPrefix"] = value;

                AliasList.Add(item);
            }

            log.Debug("获取完成");

            return AliasList;
        }

        public JArray GetAliasList(string param) {
            log.Debug("获取西门子PLC地址前缀别名列表...");

            JArray AliasList = new JArray();

            foreach (String alias in AliasDic.Keys)
            {
                String value = AliasDic[alias];

                if (value == param) {
                    JToken item = new JObject();
                    item["Alias"] = alias;
                    item["AddressPrefix"] = value;

                    AliasList.Add(item);
                }
            }

            log.Debug("获取完成");

            // An unmatched prefix yields null, not an empty array. For example, "M" gives one item
            // with Alias "MX", while "MB" gives null.
            if (AliasList.Count > 0) {
                return AliasList;
            }

            return null;

        }

        public String GetAddressPrefixByAlias(string param) {
            log.Debug("获取西门子PLC地址前缀...");

            String addressPrefix = null;

            AliasDic.TryGetValue(param, out addressPrefix);

            // An alias that is unknown or maps to an empty value passes through unchanged, so "IX"
            // becomes "I" but "VW" stays "VW". param must not be null, because TryGetValue rejects
            // a null key.
            if (addressPrefix == null || addressPrefix.Length < 1) {
                addressPrefix = param;
            }

            log.Debug("获取完成");

            return addressPrefix;
        }

        public SiemensPLCAddressPrefixAliasImpl() {
            InitAliasList();
        }

        void InitAliasList() {
            AliasDic = new Dictionary<string, string>();
            AliasDic.Add("IX", "I");
            AliasDic.Add("QX", "Q");
            AliasDic.Add("AIW", "AI");
            AliasDic.Add("AQW", "AQ");
            AliasDic.Add("MX", "M");
            AliasDic.Add("SX", "S");
            AliasDic.Add("SMX", "SM");
            AliasDic.Add("VX", "V");
        }
    }
}
