/*
 * Merges the serial port list read from a slave-station CI710 with the hardware port list.
 * GetCOMList pairs entries by array index and calls GetCOM for each pair. GetCOM keeps the
 * identity fields from the hardware entry and takes the serial settings from the remote entry.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CI710.Impl {
    /// <summary>
    /// P780 CPU远程从机下CI710的通讯口适配器
    /// </summary>
    [AppService(Names = new String[] { "RemoteSlaveCI710COMAdapter" }, Types = new Type[] { typeof(ICOMAdapter) })]
    public class COMAdapterImpl : ICOMAdapter {
        public JArray GetCOMList(JArray remoteCOMJArray, JArray hardwareCOMJArray) {
            var comJArray = new JArray();

            //以硬件为参照物
            int hetCount = hardwareCOMJArray.Count;
            for (int i = 0; i < hetCount; i++) {
                var hardwareCOMJToken = hardwareCOMJArray[i];
                JToken remoteCOMJToken = null;

                // With 2 hardware entries and 1 remote entry, the first is merged and the second
                // hardware entry is added unchanged. Extra remote entries are dropped, and an
                // empty result gives null.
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
            // The serial settings and Enable are copied from the remote entry with no fallback, so
            // a setting missing there is also missing in the result.
            comJToken["BaudRate"] = remoteCOMJToken["BaudRate"];
            comJToken["DataBit"] = remoteCOMJToken["DataBit"];
            comJToken["CheckBit"] = remoteCOMJToken["CheckBit"];
            comJToken["StopBit"] = remoteCOMJToken["StopBit"];
            comJToken["Timeout"] = remoteCOMJToken["Timeout"];
            comJToken["Enable"] = remoteCOMJToken["Enable"];
            comJToken["OrderNumber"] = hardwareCOMJToken["OrderNumber"];
            return comJToken;
        }
    }
}
