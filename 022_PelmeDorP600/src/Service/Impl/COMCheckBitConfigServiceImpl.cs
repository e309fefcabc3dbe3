/*
 * Holds the three parity choices for a serial port as JSON, built once in the constructor: None,
 * Odd and Even, with Ids 0, 1 and 2. GetCheckBitList returns a new array of new Id/Name objects.
 * GetCheckBitByName returns the entry whose Name matches exactly, or null.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "COMCheckBitConfigService", Type = typeof(ICOMCheckBitConfigService))]
    public class COMCheckBitConfigServiceImpl : ICOMCheckBitConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only InitCheckBitList fills this list. The public methods copy Id and Name into new
        /// objects rather than returning these entries.
        /// </summary>
        private JArray CheckBitList;

        public JArray GetCheckBitList()
        {
            log.Debug("获取校验位列表...");
            JArray resultArray = null;
            if (CheckBitList != null)
            {
                resultArray = new JArray();
                foreach (JToken jtoken in CheckBitList)
                {
                    JToken resultJtoken = new JObject();
                    resultJtoken["Id"] = jtoken["Id"];
                    resultJtoken["Name"] = jtoken["Name"];
                    resultArray.Add(resultJtoken);
                }
            }
            log.Debug("获取完成");
            // Returns null instead of an empty array when there is nothing to list.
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
        /// Matching is case-sensitive: "Odd" gives {Id: 1, Name: "Odd"}, but "odd" or "ODD" gives
        /// null. A miss, or a null param, returns null.
        /// </summary>
        public JToken GetCheckBitByName(string param)
        {
            log.Debug("根据校验位名称获取校验位...");
            JToken result = null;
            if (CheckBitList != null)
            {
                foreach (JToken jtoken in CheckBitList)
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
        
        public COMCheckBitConfigServiceImpl()
        {
            InitCheckBitList();
        }

        private void InitCheckBitList()
        {
            if (CheckBitList == null)
            {
                CheckBitList = new JArray();
            }
            // Only an empty list is filled, so the three entries cannot be added twice.
            if (CheckBitList.Count < 1)
            {
                JToken jtoken0 = new JObject();
                jtoken0["Id"] = 0;
                jtoken0["Name"] = "None";
                CheckBitList.Add(jtoken0);

                JToken jtoken1 = new JObject();
                jtoken1["Id"] = 1;
                jtoken1["Name"] = "Odd";
                CheckBitList.Add(jtoken1);

                JToken jtoken2 = new JObject();
                jtoken2["Id"] = 2;
                jtoken2["Name"] = "Even";
                CheckBitList.Add(jtoken2);
            }
        }
    }
}
