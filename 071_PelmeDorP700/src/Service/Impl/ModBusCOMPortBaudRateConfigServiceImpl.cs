/*
 * Supplies a fixed list of eight serial rate entries for ModBus ports, from "1200" to "115200",
 * built once by the constructor into a private array. GetBaudRateList returns a new array of
 * copied Id/Name objects, or null when nothing is stored. GetBaudRateByName matches on Name rather
 * than Id and returns a new Id/Name object, or null when no name matches.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// Registered under both a service name and its interface type.
    /// </summary>
    [AppService(Names = new[] { "ModBusCOMPortBaudRateConfigService" }, Types = new[] {typeof(IModBusCOMPortBaudRateConfigService) })]
    public class ModBusCOMPortBaudRateConfigServiceImpl : IModBusCOMPortBaudRateConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Rate table in insertion order, from "1200" first to "115200" last. It is written only by
        // InitBaudRateList.
        private JArray BaudRateList;


        // Each call builds fresh entry objects holding only Id and Name, so caller edits never
        // reach BaudRateList. The returned order matches the insertion order.
        public JArray GetBaudRateList()
        {
            log.Debug("获取波特率列表...");
            JArray baudRateJArray = null;
            if (BaudRateList != null)
            {
                baudRateJArray = new JArray();
                foreach (JToken baudRateItem in BaudRateList)
                {
                    JToken baudRateJToken = new JObject();
                    baudRateJToken["Id"] = baudRateItem["Id"];
                    baudRateJToken["Name"] = baudRateItem["Name"];
                    baudRateJArray.Add(baudRateJToken);
                }
            }
           
            log.Debug("获取完成");

            if (baudRateJArray != null && baudRateJArray.Count > 0)
            {
                return baudRateJArray;
            }
            return null;
        }

        // Linear, case-sensitive search on Name; the first match wins. "38400" returns a new {Id:
        // 3, Name: "38400"}. Any string not in the list, including null, returns null.
        public JToken GetBaudRateByName(string param)
        {
            log.Debug("根据波特率名称获取波特率...");
            JToken baudRateJToken = null;
            if (BaudRateList != null)
            {
                foreach (JToken baudRateItem in BaudRateList)
                {
                    if (baudRateItem.Value<string>("Name") == param)
                    {
                        baudRateJToken = new JObject();
                        baudRateJToken["Id"] = baudRateItem["Id"];
                        baudRateJToken["Name"] = baudRateItem["Name"];
                        break;
                    }

                }
            }
            log.Debug("获取完成");
            return baudRateJToken;
        }


        // Loads the list before either reader can run.
        public ModBusCOMPortBaudRateConfigServiceImpl()
        {
            InitBaudRateList();
        }

        // The guards make this method add entries only when the list is empty, so repeated calls
        // never duplicate the eight entries.
        private void InitBaudRateList()
        {
            if(BaudRateList == null)
            {
                BaudRateList = new JArray();
            }

            if(BaudRateList.Count < 1)
            {
                JToken baudRate1200JToken = new JObject();
                baudRate1200JToken["Id"] = 0;
                baudRate1200JToken["Name"] = "1200";
                BaudRateList.Add(baudRate1200JToken);
                 
                JToken baudRate2400JToken = new JObject();
                baudRate2400JToken["Id"] = 0;
                baudRate2400JToken["Name"] = "2400";
                BaudRateList.Add(baudRate2400JToken);

                JToken baudRate4800JToken = new JObject();
                baudRate4800JToken["Id"] = 0;
                baudRate4800JToken["Name"] = "4800";
                BaudRateList.Add(baudRate4800JToken);

                JToken baudRate9600JToken = new JObject();
                baudRate9600JToken["Id"] = 1;
                baudRate9600JToken["Name"] = "9600";
                BaudRateList.Add(baudRate9600JToken);          
                
                JToken baudRate19200JToken = new JObject();
                baudRate19200JToken["Id"] = 2;
                baudRate19200JToken["Name"] = "19200";
                BaudRateList.Add(baudRate19200JToken);

                JToken baudRate38400JToken = new JObject();
                baudRate38400JToken["Id"] = 3;
                baudRate38400JToken["Name"] = "38400";
                BaudRateList.Add(baudRate38400JToken);

                JToken baudRate57600JToken = new JObject();
                baudRate57600JToken["Id"] = 4;
                baudRate57600JToken["Name"] = "57600";
                BaudRateList.Add(baudRate57600JToken);

                JToken baudRate115200JToken = new JObject();
                baudRate115200JToken["Id"] = 5;
                baudRate115200JToken["Name"] = "115200";
                BaudRateList.Add(baudRate115200JToken);
            }

        }
    }
}
