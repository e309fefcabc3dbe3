/*
 * Keeps a fixed table of nine serial-port baud rates and serves it as JSON; the table is built
 * once in the constructor. Entries carry an integer Id from 0 to 8 and a Name with the rate in
 * bits per second as a string, "4800" through "500000". GetBaudRateList returns a fresh array of
 * new Id/Name objects. GetBaudRateByName returns one such object for an exact Name match.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "COMBaudRateConfigService")]
    public class COMBaudRateConfigServiceImpl : ICOMBaudRateConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private JArray BaudRateList;

        public JArray GetBaudRateList()
        {
            log.Debug("获取波特率列表...");
            JArray resultArray = null;
            if (BaudRateList != null)
            {
                // Builds a new array of new objects that hold only Id and Name, so the caller gets
                // a separate array and not the stored entries.
                resultArray = new JArray();
                foreach (JToken jtoken in BaudRateList)
                {
                    JToken resultJtoken = new JObject();
                    resultJtoken["Id"] = jtoken["Id"];
                    resultJtoken["Name"] = jtoken["Name"];
                    resultArray.Add(resultJtoken);
                }
            }
            log.Debug("获取完成");
            // When the table is missing or empty, the result is null, not an empty array.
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
        /// Linear scan with ordinal, case-sensitive string equality; the first match wins. "9600"
        /// returns {Id: 1, Name: "9600"}, while "9600 " or null returns null.
        /// </summary>
        public JToken GetBaudRateByName(string param)
        {
            log.Debug("根据波特率名称获取波特率...");
            JToken result = null;
            if (BaudRateList != null)
            {
                foreach (JToken jtoken in BaudRateList)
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
        
        public COMBaudRateConfigServiceImpl()
        {
            InitBaudRateList();
        }

        /// <summary>
        /// The null and empty checks mean entries are added only once. Ids 0 to 8 follow the
        /// ascending rates and match each entry's position in the array.
        /// </summary>
        private void InitBaudRateList()
        {
            if (BaudRateList == null)
            {
                BaudRateList = new JArray();
            }
            if (BaudRateList.Count < 1)
            {
                JToken jtoken0 = new JObject();
                jtoken0["Id"] = 0;
                jtoken0["Name"] = "4800";
                BaudRateList.Add(jtoken0);

                JToken jtoken1 = new JObject();
                jtoken1["Id"] = 1;
                jtoken1["Name"] = "9600";
                BaudRateList.Add(jtoken1);

                JToken jtoken2 = new JObject();
                jtoken2["Id"] = 2;
                jtoken2["Name"] = "19200";
                BaudRateList.Add(jtoken2);

                JToken jtoken3 = new JObject();
                jtoken3["Id"] = 3;
                jtoken3["Name"] = "38400";
                BaudRateList.Add(jtoken3);

                JToken jtoken4 = new JObject();
                jtoken4["Id"] = 4;
                jtoken4["Name"] = "57600";
                BaudRateList.Add(jtoken4);

                JToken jtoken5 = new JObject();
                jtoken5["Id"] = 5;
                jtoken5["Name"] = "115200";
                BaudRateList.Add(jtoken5);

                JToken jtoken6 = new JObject();
                jtoken6["Id"] = 6;
                jtoken6["Name"] = "230400";
                BaudRateList.Add(jtoken6);

                JToken jtoken7 = new JObject();
                jtoken7["Id"] = 7;
                jtoken7["Name"] = "460800";
                BaudRateList.Add(jtoken7);

                JToken jtoken8 = new JObject();
                jtoken8["Id"] = 8;
                jtoken8["Name"] = "500000";
                BaudRateList.Add(jtoken8);
            }
        }
    }
}
