/*
 * Supplies a fixed table of nine serial-port rate entries, with Ids 0 to 8 and Names "4800"
 * through "500000". The constructor builds the table once. GetBaudRateList returns a new array of
 * new Id/Name objects. GetBaudRateByName returns one new object for an exact name match. Callers
 * therefore never receive the stored tokens themselves.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// Shares its interface with the CAN rate class in this document; the service name given here
    /// distinguishes the two registrations.
    /// </summary>
    [AppService(Names = new[] { "COMBaudRateConfigService" })]
    public class COMBaudRateConfigServiceImpl : ICOMBaudRateConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Rate table in insertion order, with Id rising with the rate. It is written only by
        // InitBaudRateList.
        private JArray BaudRateList;
        
        // Copies entry by entry rather than cloning the array, carrying over only Id and Name. Any
        // other property on a stored entry would not reach the caller. It returns null instead of
        // an empty array when nothing is stored.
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

        // Exact, case-sensitive match on Name; the first match wins. "9600" returns a new {Id: 1,
        // Name: "9600"}. "9601", or any name not in the table, returns null.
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


        // Fills the table before any reader can run.
        public COMBaudRateConfigServiceImpl()
        {
            InitBaudRateList();
        }

        // The guards make this a no-op once the table holds entries. The order of the Add calls
        // fixes both the list order and the rising Ids.
        private void InitBaudRateList()
        {
            if (BaudRateList == null)
            {
                BaudRateList = new JArray();
            }

            if (BaudRateList.Count < 1)
            {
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

                JToken baudRate230400JToken = new JObject();
                baudRate230400JToken["Id"] = 6;
                baudRate230400JToken["Name"] = "230400";
                BaudRateList.Add(baudRate230400JToken);

                JToken baudRate460800JToken = new JObject();
                baudRate460800JToken["Id"] = 7;
                baudRate460800JToken["Name"] = "460800";
                BaudRateList.Add(baudRate460800JToken);

                JToken baudRate500000JToken = new JObject();
                baudRate500000JToken["Id"] = 8;
                baudRate500000JToken["Name"] = "500000";
                BaudRateList.Add(baudRate500000JToken);
            }

        }
    }
}
