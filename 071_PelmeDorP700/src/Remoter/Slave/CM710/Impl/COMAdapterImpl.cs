/*
 * Merges the serial port list read from a slave-station CM710 with the hardware list. GetCOMList
 * pairs entries by index and calls GetCOM for each pair. Unlike the CI710 adapter, GetCOM falls
 * back to the hardware value for each serial setting the remote entry leaves unset.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CM710.Impl {
    /// <summary>
    /// P780 CPU远程从机下CM710的通讯口适配器
    /// </summary>
    [AppService(Names = new String[] { "RemoteSlaveCM710COMAdapter" }, Types = new Type[] { typeof(ICOMAdapter) })]
    public class COMAdapterImpl : ICOMAdapter {
        public JArray GetCOMList(JArray remoteCOMJArray, JArray hardwareCOMJArray) {
            var comJArray = new JArray();

            //以硬件为参照物
            int hetCount = hardwareCOMJArray.Count;
            for (int i = 0; i < hetCount; i++) {
                var hardwareCOMJToken = hardwareCOMJArray[i];
                JToken remoteCOMJToken = null;

                // Extra hardware entries are added unchanged, extra remote ones are dropped, and
                // an empty hardware list returns null.
                if (remoteCOMJArray.Count > i) {
                    remoteCOMJToken = remoteCOMJArray[i];

                    var comJToken = GetCOM(remoteCOMJToken, hardwareCOMJToken);
                    if (comJToken != null) {
                        comJArray.Add(comJToken);
                    }
                } else {
                    comJArray.Add(hardwareCOMJToken);
                }
            }

            if (comJArray.Count > 0) {
                return comJArray;
            }
            return null;
        }

        public JToken GetCOM(JToken remoteCOMJToken, JToken hardwareCOMJToken) {
            var comJToken = new JObject();


            comJToken["PortType"] = hardwareCOMJToken["PortType"];
            comJToken["PortTypeName"] = hardwareCOMJToken["PortTypeName"];
            comJToken["Path"] = hardwareCOMJToken["Path"];


            // Value<String> returns null when the remote object lacks the key, and it turns a
            // number into text. So a Timeout of 0 read as an int becomes "0".
            String speed = remoteCOMJToken.Value<String>("BaudRate");
            // Null, empty and "0" all count as unset. A remote BaudRate of "0" with hardware
            // "9600" gives "9600", while a remote "19200" is kept.
            if (speed == null || speed.Length < 1 || speed == "0") {
                speed = hardwareCOMJToken.Value<String>("BaudRate");
            }
            comJToken["BaudRate"] = speed;


            String databits = remoteCOMJToken.Value<String>("DataBit");
            if (databits == null || databits.Length < 1 || databits == "0") {
                databits = hardwareCOMJToken.Value<String>("DataBit");
            }
            comJToken["DataBit"] = databits;

            String parity = remoteCOMJToken.Value<String>("CheckBit");
            if (parity == null || parity.Length < 1 || parity == "0") {
                parity = hardwareCOMJToken.Value<String>("CheckBit");
            }
            comJToken["CheckBit"] = parity;


            String stopbits = remoteCOMJToken.Value<String>("StopBit");
            if (stopbits == null || stopbits.Length < 1 || stopbits == "0") {
                stopbits = hardwareCOMJToken.Value<String>("StopBit");
            }
            comJToken["StopBit"] = stopbits;


            String timeout = remoteCOMJToken.Value<String>("Timeout");
            if (timeout == null || timeout.Length < 1 || timeout == "0") {
                timeout = hardwareCOMJToken.Value<String>("Timeout");
            }
            // Every merged serial setting is stored as a string or null, including Timeout even
            // when both sources held numbers.
            comJToken["Timeout"] = timeout;


            // Interval and Enable come straight from the remote entry, with no hardware fallback.
            comJToken["Interval"] = remoteCOMJToken["Interval"];

            comJToken["Enable"] = remoteCOMJToken["Enable"];
            comJToken["OrderNumber"] = hardwareCOMJToken["OrderNumber"];
            return comJToken;
        }
    }
}
