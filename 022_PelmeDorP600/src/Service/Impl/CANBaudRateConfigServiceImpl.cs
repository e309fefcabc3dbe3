/*
 * Keeps a fixed table of CAN baud rates and serves it to callers as JSON; the table is built once
 * in the constructor. Each entry is an object with an integer Id from 0 to 13 and a Name that
 * holds the rate in bits per second as a string, from "5000" to "1000000". GetBaudRateList hands
 * out a deep copy of the whole table. GetBaudRateByName looks up one entry by its exact Name.
 * Neither method changes the stored table after construction.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "CANBaudRateConfigService")]
    public class CANBaudRateConfigServiceImpl : ICOMBaudRateConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// InitBaudRateList fills this during construction. The public methods return copies or new
        /// objects, never these stored entries.
        /// </summary>
        private JArray BaudRateList;

        public JArray GetBaudRateList()
        {
            log.Debug("获取波特率列表...");
            JArray resultArray = null;
            if (BaudRateList != null)
            {
                // DeepClone copies every entry, so a caller that edits the returned array leaves
                // BaudRateList untouched.
                resultArray = BaudRateList.DeepClone() as JArray;
            }
            log.Debug("获取完成");
            // A missing or empty table yields null rather than an empty array, so callers must
            // check for null.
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
        /// Scans the entries in order and returns a new object built from the first entry whose
        /// Name equals param by ordinal, case-sensitive comparison. For example, "125000" gives
        /// {Id: 7, Name: "125000"}. It returns null when nothing matches, which includes a null
        /// param or padded text such as " 125000".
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
        
        public CANBaudRateConfigServiceImpl()
        {
            InitBaudRateList();
        }

        /// <summary>
        /// Entries are added only while the table is empty, so a second call would not add
        /// duplicates. Id rises by one with each faster rate, so an entry's position in the array
        /// equals its Id.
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
                jtoken0["Name"] = "5000";
                BaudRateList.Add(jtoken0);

                JToken jtoken1 = new JObject();
                jtoken1["Id"] = 1;
                jtoken1["Name"] = "10000";
                BaudRateList.Add(jtoken1);

                JToken jtoken2 = new JObject();
                jtoken2["Id"] = 2;
                jtoken2["Name"] = "20000";
                BaudRateList.Add(jtoken2);

                JToken jtoken3 = new JObject();
                jtoken3["Id"] = 3;
                jtoken3["Name"] = "40000";
                BaudRateList.Add(jtoken3);

                JToken jtoken4 = new JObject();
                jtoken4["Id"] = 4;
                jtoken4["Name"] = "50000";
                BaudRateList.Add(jtoken4);

                JToken jtoken5 = new JObject();
                jtoken5["Id"] = 5;
                jtoken5["Name"] = "80000";
                BaudRateList.Add(jtoken5);

                JToken jtoken6 = new JObject();
                jtoken6["Id"] = 6;
                jtoken6["Name"] = "100000";
                BaudRateList.Add(jtoken6);

                JToken jtoken7 = new JObject();
                jtoken7["Id"] = 7;
                jtoken7["Name"] = "125000";
                BaudRateList.Add(jtoken7);

                JToken jtoken8 = new JObject();
                jtoken8["Id"] = 8;
                jtoken8["Name"] = "200000";
                BaudRateList.Add(jtoken8);

                JToken jtoken9 = new JObject();
                jtoken9["Id"] = 9;
                jtoken9["Name"] = "250000";
                BaudRateList.Add(jtoken9);

                JToken jtoken10 = new JObject();
                jtoken10["Id"] = 10;
                jtoken10["Name"] = "400000";
                BaudRateList.Add(jtoken10);

                JToken jtoken11 = new JObject();
                jtoken11["Id"] = 11;
                jtoken11["Name"] = "500000";
                BaudRateList.Add(jtoken11);

                JToken jtoken12 = new JObject();
                jtoken12["Id"] = 12;
                jtoken12["Name"] = "800000";
                BaudRateList.Add(jtoken12);

                JToken jtoken13 = new JObject();
                jtoken13["Id"] = 13;
                jtoken13["Name"] = "1000000";
                BaudRateList.Add(jtoken13);
            }
        }
    }
}
