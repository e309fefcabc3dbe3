/*
 * Supplies the list of MQTT versions, which holds one entry with Name V5 and Value v5. The
 * constructor builds the list. Both getters log, read the list without changing it, and return
 * deep copies so the shared list stays intact.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
       Name = "SytavikMQTTVersionConfigService",
       Type = typeof(ISytavikMQTTVersionConfigService)
   )]
    public class SytavikMQTTVersionConfigServiceImpl : ISytavikMQTTVersionConfigService
    {
        private List<JToken> VersionList;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public JArray GetVersionList()
        {
            log.Debug("获取SytavikMQTT版本号列表...");

            JArray newVersionsList = new JArray();
            foreach (JToken version in VersionList)
            {
                JToken VersionCopy = version.DeepClone();
                newVersionsList.Add(VersionCopy);
            }

            log.Debug("获取完成");

            return newVersionsList;
        }

        public JToken GetVersionByValue(string param)
        {
            log.Debug("根据值获取SytavikMQTT版本...");

            JToken searchResult = null;
            foreach (JToken version in VersionList)
            {
                string value = version.Value<string>("Value");
                // The match is exact and case-sensitive: "v5" returns a copy of the V5 entry,
                // while "V5" or null returns null.
                if (param == value)
                {
                    searchResult = version.DeepClone();
                    break;
                }
            }

            log.Debug("获取完成");

            return searchResult;
        }

        public SytavikMQTTVersionConfigServiceImpl()
        {
            InitVersionList();
        }

        private void InitVersionList()
        {
            // Each version is a JObject with Name and Value, and GetVersionByValue compares
            // against Value.
            VersionList = new List<JToken>();

            JToken v5 = new JObject();
            v5["Name"] = "V5";
            v5["Value"] = "v5";
            VersionList.Add(v5);
        }
    }
}
