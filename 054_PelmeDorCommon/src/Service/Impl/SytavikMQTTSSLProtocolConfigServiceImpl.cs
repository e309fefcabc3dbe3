/*
 * Provides a fixed list of eight SSL/TLS protocol choices, each a JSON object with a display Name
 * and a lowercase Value. The constructor fills the list once. GetProtocolList and
 * GetProtocolByValue only read it and return deep copies, so callers cannot alter the shared
 * entries. Each getter writes a debug log line before and after its scan.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
      Name = "SytavikMQTTSSLProtocolConfigService",
      Type = typeof(ISytavikMQTTSSLProtocolConfigService)
  )]
    public class SytavikMQTTSSLProtocolConfigServiceImpl : ISytavikMQTTSSLProtocolConfigService
    {
        /// <summary>
        /// Assigned only by InitProtocolList, which the constructor calls; no shown member adds or
        /// removes entries afterwards.
        /// </summary>
        private List<JToken> ProtocolList;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public JArray GetProtocolList()
        {
            log.Debug("获取SytavikMQTTSSL协议列表...");

            JArray newProtocolList = new JArray();
            // Each entry is cloned, so edits to the returned array leave ProtocolList unchanged;
            // the order matches insertion order.
            foreach (JToken protocol in ProtocolList)
            {
                JToken protocolCopy = protocol.DeepClone();
                newProtocolList.Add(protocolCopy);
            }

            log.Debug("获取完成");

            return newProtocolList;
        }

        public JToken GetProtocolByValue(string param)
        {
            log.Debug("根据值获取SytavikMQTTSSL协议...");

            JToken searchResult = null;
            foreach (JToken protocol in ProtocolList)
            {
                // Matching on Value is exact and case-sensitive, so "tlsv1.2" finds the TLSv1.2
                // entry but "TLSv1.2" returns null; the first match is cloned and the loop stops.
                string value = protocol.Value<string>("Value");
                if (value == param)
                {
                    searchResult = protocol.DeepClone();
                    break;
                }
            }

            log.Debug("获取完成");

            return searchResult;
        }

        public SytavikMQTTSSLProtocolConfigServiceImpl()
        {
            InitProtocolList();
        }

        private void InitProtocolList()
        {
            // A new list replaces any earlier one, so a second call would rebuild the entries
            // rather than duplicate them.
            ProtocolList = new List<JToken>();

            JToken protocol1 = new JObject();
            protocol1["Name"] = "SSLv1";
            protocol1["Value"] = "sslv1";
            ProtocolList.Add(protocol1);

            JToken protocol2 = new JObject();
            protocol2["Name"] = "SSLv2";
            protocol2["Value"] = "sslv2";
            ProtocolList.Add(protocol2);

            JToken protocol3 = new JObject();
            protocol3["Name"] = "SSLv3";
            protocol3["Value"] = "sslv3";
            ProtocolList.Add(protocol3);

            JToken protocol4 = new JObject();
            protocol4["Name"] = "TLSv1";
            protocol4["Value"] = "tlsv1";
            ProtocolList.Add(protocol4);

            JToken protocol5 = new JObject();
            protocol5["Name"] = "TLSv1.1";
            protocol5["Value"] = "tlsv1.1";
            ProtocolList.Add(protocol5);

            JToken protocol6 = new JObject();
            protocol6["Name"] = "TLSv1.2";
            protocol6["Value"] = "tlsv1.2";
            ProtocolList.Add(protocol6);

            JToken protocol7 = new JObject();
            protocol7["Name"] = "TLSv1.3";
            protocol7["Value"] = "tlsv1.3";
            ProtocolList.Add(protocol7);

            JToken protocol8 = new JObject();
            // The last entry holds the combined value ssl_tls alongside the specific versions.
            protocol8["Name"] = "SSL_TLS";
            protocol8["Value"] = "ssl_tls";
            ProtocolList.Add(protocol8);
        }
    }
}
