/*
 * Supplies the three parity choices None, Odd and Even, with Ids 0, 1 and 2, built once by the
 * constructor into a private array. GetCheckBitList returns a fresh array of copied Id/Name
 * objects, or null if nothing is stored. GetCheckBitByName returns a new Id/Name object for an
 * exact name match, or null.
 */
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System;
using System.Linq;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// Registered under both a service name and its interface type, so it can be looked up either
    /// way.
    /// </summary>
    [AppService(Names = new[] { "COMCheckBitConfigService" }, Types = new[] {typeof(ICOMCheckBitConfigService) })]
    public class COMCheckBitConfigServiceImpl : ICOMCheckBitConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private JArray CheckBitList;
        
        // Each call builds new objects, so edits a caller makes to the result do not reach
        // CheckBitList. The order is always None, Odd, Even.
        public JArray GetCheckBitList()
        {
            log.Debug("获取校验位列表...");
            JArray checkBitJArray = null;
            if (CheckBitList != null)
            {
                checkBitJArray = new JArray();
                foreach (JToken checkBitItem in CheckBitList)
                {
                    JToken checkBitJToken = new JObject();
                    checkBitJToken["Id"] = checkBitItem["Id"];
                    checkBitJToken["Name"] = checkBitItem["Name"];
                    checkBitJArray.Add(checkBitJToken);
                }
            }
           
            log.Debug("获取完成");

            if (checkBitJArray != null && checkBitJArray.Count > 0)
            {
                return checkBitJArray;
            }
            return null;
        }

        // The comparison is case-sensitive: "Odd" returns {Id: 1, Name: "Odd"}, while "odd" or
        // "ODD" returns null.
        public JToken GetCheckBitByName(string param)
        {
            log.Debug("根据校验位名称获取校验位...");
            JToken checkBitJToken = null;
            if (CheckBitList != null)
            {
                foreach (JToken checkBitItem in CheckBitList)
                {
                    if (checkBitItem.Value<string>("Name") == param)
                    {
                        checkBitJToken = new JObject();
                        checkBitJToken["Id"] = checkBitItem["Id"];
                        checkBitJToken["Name"] = checkBitItem["Name"];
                        break;
                    }

                }
            }
            log.Debug("获取完成");
            return checkBitJToken;
        }


        public COMCheckBitConfigServiceImpl()
        {
            InitCheckBitList();
        }

        // The guards add the three entries only when the list is empty, so a second call changes
        // nothing.
        private void InitCheckBitList()
        {
            
            if (CheckBitList == null)
            {
                CheckBitList = new JArray();
            }
            if(CheckBitList.Count < 1)
            {
                JToken noneJToken = new JObject();
                noneJToken["Id"] = 0;
                noneJToken["Name"] = "None";
                CheckBitList.Add(noneJToken);

                JToken oddJToken = new JObject();
                oddJToken["Id"] = 1;
                oddJToken["Name"] = "Odd";
                CheckBitList.Add(oddJToken);

                JToken evenJToken = new JObject();
                evenJToken["Id"] = 2;
                evenJToken["Name"] = "Even";
                CheckBitList.Add(evenJToken);
            }
            
        }
    }
}
