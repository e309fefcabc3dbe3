/*
 * Supplies a fixed table of fourteen CAN rate entries, each an object with an integer Id from 0 to
 * 13 and a Name holding the rate as a decimal string, from "5000" to "1000000". The constructor
 * fills the private array once. After that, callers reach the table only through GetBaudRateList,
 * which returns a deep copy, or GetBaudRateByName, which returns a new object built from one
 * matching entry. Neither reader modifies the stored array, so its contents stay the same for the
 * life of the instance.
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
    /// The service name given here is what sets this class apart from the serial-port rate class in
    /// this document, which implements the same interface.
    /// </summary>
    [AppService(Names = new[] { "CANBaudRateConfigService" })]
    public class CANBaudRateConfigServiceImpl : ICOMBaudRateConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Holds the rate table in insertion order. The Id of each entry equals its position; for
        // example, entry 3 has Id 3 and Name "40000". InitBaudRateList is the only code that
        // writes to it.
        private JArray BaudRateList;

        // Returns a deep copy, so a caller that edits the returned tokens cannot change the stored
        // table. It returns null rather than an empty array when the table is missing or has no
        // entries. With the data the constructor loads, it returns all fourteen entries.
        public JArray GetBaudRateList()
        {
            log.Debug("获取波特率列表...");
            JArray baudRateJArray = null;
            if (BaudRateList != null)
                baudRateJArray = BaudRateList.DeepClone() as JArray;

            log.Debug("获取完成");

            if (baudRateJArray != null && baudRateJArray.Count > 0)
            {
                return baudRateJArray;
            }
            return null;
        }

        // Linear search by exact, case-sensitive comparison of Name; the first match wins. For
        // example, "125000" stops at Id 7 and returns a new {Id: 7, Name: "125000"}. A name not in
        // the table, null, or a differently written number such as "125 000" gives null.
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
                        // Builds a new object holding only Id and Name instead of returning the
                        // stored entry.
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

        // Loads the table during construction, so both readers see data from the first call.
        public CANBaudRateConfigServiceImpl()
        {
            InitBaudRateList();
        }

        // The null and Count guards make repeated calls add nothing once the table has entries, so
        // entries are never duplicated.
        private void InitBaudRateList()
        {

            if (BaudRateList == null)
            {
                BaudRateList = new JArray();
            }
            if (BaudRateList.Count < 1)
            {
                JToken baudRate1200JToken = new JObject();
                baudRate1200JToken["Id"] = 0;
                baudRate1200JToken["Name"] = "5000";
                BaudRateList.Add(baudRate1200JToken);

                JToken baudRate2400JToken = new JObject();
                baudRate2400JToken["Id"] = 1;
                baudRate2400JToken["Name"] = "10000";
                BaudRateList.Add(baudRate2400JToken);

                JToken baudRate4800JToken = new JObject();
                baudRate4800JToken["Id"] = 2;
                baudRate4800JToken["Name"] = "20000";
                BaudRateList.Add(baudRate4800JToken);

                JToken baudRate9600JToken = new JObject();
                baudRate9600JToken["Id"] = 3;
                baudRate9600JToken["Name"] = "40000";
                BaudRateList.Add(baudRate9600JToken);

                JToken baudRate19200JToken = new JObject();
                baudRate19200JToken["Id"] = 4;
                baudRate19200JToken["Name"] = "50000";
                BaudRateList.Add(baudRate19200JToken);

                JToken baudRate38400JToken = new JObject();
                baudRate38400JToken["Id"] = 5;
                baudRate38400JToken["Name"] = "80000";
                BaudRateList.Add(baudRate38400JToken);

                JToken baudRate57600JToken = new JObject();
                baudRate57600JToken["Id"] = 6;
                baudRate57600JToken["Name"] = "100000";
                BaudRateList.Add(baudRate57600JToken);

                JToken baudRate115200JToken = new JObject();
                baudRate115200JToken["Id"] = 7;
                baudRate115200JToken["Name"] = "125000";
                BaudRateList.Add(baudRate115200JToken);

                JToken baudRate230400JToken = new JObject();
                baudRate230400JToken["Id"] = 8;
                baudRate230400JToken["Name"] = "200000";
                BaudRateList.Add(baudRate230400JToken);

                JToken baudRate460800JToken = new JObject();
                baudRate460800JToken["Id"] = 9;
                baudRate460800JToken["Name"] = "250000";
                BaudRateList.Add(baudRate460800JToken);

                JToken baudRate499999JToken = new JObject();
                baudRate499999JToken["Id"] = 10;
                baudRate499999JToken["Name"] = "400000";
                BaudRateList.Add(baudRate499999JToken);


                JToken baudRate500000JToken = new JObject();
                baudRate500000JToken["Id"] = 11;
                baudRate500000JToken["Name"] = "500000";
                BaudRateList.Add(baudRate500000JToken);

                JToken baudRate800000JToken = new JObject();
                baudRate800000JToken["Id"] = 12;
                baudRate800000JToken["Name"] = "800000";
                BaudRateList.Add(baudRate800000JToken);

                JToken baudRate1000000JToken = new JObject();
                baudRate1000000JToken["Id"] = 13;
                baudRate1000000JToken["Name"] = "1000000";
                BaudRateList.Add(baudRate1000000JToken);
            }
        }
    }
}
