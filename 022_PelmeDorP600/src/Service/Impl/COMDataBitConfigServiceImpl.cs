/*
 * Holds the four serial data-bit widths (5, 6, 7 and 8, with Ids 0 to 3) as JSON built once in the
 * constructor. GetDataBitList returns a new array of new Id/Name objects. GetDataBitByName returns
 * the entry whose Name equals the given text, or null.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "COMDataBitConfigService", Type = typeof(ICOMDataBitConfigService))]
    public class COMDataBitConfigServiceImpl : ICOMDataBitConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Names are stored as strings, not numbers, so lookups must pass text such as "8".
        /// </summary>
        private JArray DataBitList;

        public JArray GetDataBitList()
        {
            log.Debug("获取数据位列表...");
            JArray resultArray = null;
            if (DataBitList != null)
            {
                resultArray = new JArray();
                foreach (JToken jtoken in DataBitList)
                {
                    JToken resultJtoken = new JObject();
                    resultJtoken["Id"] = jtoken["Id"];
                    resultJtoken["Name"] = jtoken["Name"];
                    resultArray.Add(resultJtoken);
                }
            }
            log.Debug("获取完成");
            // Null rather than an empty array signals that no entries exist.
            if (resultArray != null && resultArray.Count > 0)
            {
                return resultArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Compares the text exactly: "8" gives {Id: 3, Name: "8"}, while "08" or "8.0" gives null.
        /// Id is the list position, not the bit count, so Id 3 stands for 8 bits.
        /// </summary>
        public JToken GetDataBitByName(string param)
        {
            log.Debug("根据数据位名称获取数据位");
            JToken result = null;
            if (DataBitList != null)
            {
                foreach (JToken jtoken in DataBitList)
                {
                    string name = jtoken.Value<string>("Name");
                    if (name == param)
                    {
                        result = new JObject();
                        result["Id"] = jtoken["Id"];
                        result["Name"] = jtoken["Name"];
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return result;
        }

        public COMDataBitConfigServiceImpl()
        {
            InitDataBitList();
        }

        private void InitDataBitList()
        {
            if (DataBitList == null)
            {
                DataBitList = new JArray();
            }
            // The fill runs only when the list is empty, so the entries are added once.
            if (DataBitList.Count < 1)
            {
                JToken jtoken0 = new JObject();
                jtoken0["Id"] = 0;
                jtoken0["Name"] = "5";
                DataBitList.Add(jtoken0);

                JToken jtoken1 = new JObject();
                jtoken1["Id"] = 1;
                jtoken1["Name"] = "6";
                DataBitList.Add(jtoken1);

                JToken jtoken2 = new JObject();
                jtoken2["Id"] = 2;
                jtoken2["Name"] = "7";
                DataBitList.Add(jtoken2);

                JToken jtoken3 = new JObject();
                jtoken3["Id"] = 3;
                jtoken3["Name"] = "8";
                DataBitList.Add(jtoken3);
            }
        }
    }
}
