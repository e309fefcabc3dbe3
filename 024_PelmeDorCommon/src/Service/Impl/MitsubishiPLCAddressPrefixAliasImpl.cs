/*
 * Translates alias address prefixes such as "DW" into the storage-area prefix they map to, using a
 * fixed alias-to-prefix dictionary built in the constructor. Lookups work in both directions: from
 * alias to prefix, and from prefix to every alias that maps to it.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MitsubishiPLCAddressPrefixAlias", Type = typeof(IMitsubishiPLCAddressPrefixAlias))]
    public class MitsubishiPLCAddressPrefixAliasImpl : IMitsubishiPLCAddressPrefixAlias
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The key is the alias and the value is the prefix; several aliases may share one prefix.
        /// </summary>
        private Dictionary<string, string> AliasDic = null;

        public JArray GetAllAliasList()
        {
            log.Debug("获取三菱PLC地址前缀列表...");

            JArray aliasJArray = new JArray();

            foreach (string aliasKey in AliasDic.Keys)
            {
                string aliasPrefix = AliasDic[aliasKey];

                JToken aliasJToken = new JObject();
                aliasJToken["Alias"] = aliasKey;
                aliasJToken["AddressPrefix"] = aliasPrefix;

                aliasJArray.Add(aliasJToken);
            }

            log.Debug("获取完成");

            return aliasJArray;
        }

        public JArray GetAliasList(string param)
        {
            log.Debug("获取三菱PLC地址前缀别名列表...");

            // Reverse lookup that scans every pair. For example, param "D" yields one object
            // {Alias:"DW", AddressPrefix:"D"}. No match returns null rather than an empty array.
            JArray aliasJArray = new JArray();

            foreach (string aliasKey in AliasDic.Keys)
            {
                string prefix = AliasDic[aliasKey];

                if (prefix == param)
                {
                    JToken aliasJToken = new JObject();
                    aliasJToken["Alias"] = aliasKey;
                    aliasJToken["AddressPrefix"] = prefix;

                    aliasJArray.Add(aliasJToken);
                }
            }

            log.Debug("获取完成");

            if (aliasJArray.Count > 0)
            {
                return aliasJArray;
            } else
            {
                return null;
            }
        }

        public string GetAddressPrefixByAlias(string param)
        {
            log.Debug("获取三菱PLC地址前缀...");

            string aliasPrefix = null;

            AliasDic.TryGetValue(param, out aliasPrefix);

            // An unknown alias falls back to the input itself, so "X" (not a key) comes back as
            // "X" while "XX" becomes "X"; callers can therefore pass either form. A null param
            // makes TryGetValue throw ArgumentNullException.
            if (aliasPrefix == null || aliasPrefix.Length < 1)
            {
                aliasPrefix = param;
            }

            log.Debug("获取完成");

            return aliasPrefix;


        }

        public MitsubishiPLCAddressPrefixAliasImpl()
        {
            InitAliasList();
        }

        private void InitAliasList()
        {
            AliasDic = new Dictionary<string, string>();

            AliasDic.Add("XX", "X");
            AliasDic.Add("YX", "Y");
            AliasDic.Add("MX", "M");
            AliasDic.Add("DW", "D");
        }




    }
}
