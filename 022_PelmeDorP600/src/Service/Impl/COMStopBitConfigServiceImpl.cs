/*
 * Serves a fixed table of serial stop-bit settings held in memory. The constructor fills the
 * table, and both lookups only read it. Entries are JSON objects with Id and Name; each lookup
 * builds new objects holding only those two fields, or returns null when nothing fits.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{

    [AppService(Name = "COMStopBitConfigService", Type = typeof(ICOMStopBitConfigService))]
    public class COMStopBitConfigServiceImpl : ICOMStopBitConfigService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Filled by InitStopBitList from the constructor; no other member here assigns it.
        /// </summary>
        private JArray StopBitList;

        public JArray GetStopBitList()
        {
            log.Debug("获取停止位列表...");
            JArray list = null;
            if (StopBitList != null)
            {
                list = new JArray();
                foreach (JToken item in StopBitList)
                {

                    JToken jObject = new JObject();
                    jObject["Id"] = item["Id"];
                    jObject["Name"] = item["Name"];
                    list.Add(jObject);

                }
            }
            log.Debug("获取完成");
            // A table with no entries yields null rather than an empty array.
            if (list != null && list.Count > 0)
            {
                return list;
            }
            return null;
        }

        public JToken GetStopBitByName(string param)
        {
            log.Debug("根据停止位名称获取停止位...");
            JToken stopBit = null;
            if (StopBitList != null)
            {
                foreach (JToken item in StopBitList)
                {
                    // Exact, case-sensitive match on Name that stops at the first hit: "1.5" gives
                    // Id 1, while "1,5" gives null.
                    if (item.Value<string>("Name") == param)
                    {
                        stopBit = new JObject();
                        stopBit["Id"] = item["Id"];
                        stopBit["Name"] = item["Name"];
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return stopBit;
        }

        public COMStopBitConfigServiceImpl()
        {
            InitStopBitList();
        }

        private void InitStopBitList()
        {
            if (StopBitList == null)
            {
                StopBitList = new JArray();
            }
            // Entries are added only while the array is empty, so a repeat call would not
            // duplicate them. The mapping is Id 0 to "1", Id 1 to "1.5" and Id 2 to "2".
            if (StopBitList.Count < 1)
            {
                JToken jObject0 = new JObject();
                jObject0["Id"] = 0;
                jObject0["Name"] = "1";
                StopBitList.Add(jObject0);
                JToken jObject1 = new JObject();
                jObject1["Id"] = 1;
                jObject1["Name"] = "1.5";
                StopBitList.Add(jObject1);
                JToken jObject2 = new JObject();
                jObject2["Id"] = 2;
                jObject2["Name"] = "2";
                StopBitList.Add(jObject2);
            }
        }

    }

}
