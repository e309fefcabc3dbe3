/*
 * Merges the controller's Ethernet port list read from the remote device with the list built from
 * the hardware configuration, giving one JSON object per hardware port. GetETHList walks the
 * hardware array by index and hands each pair with the same index to GetETH, so the two arrays are
 * matched only by position, never by name or slot.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.CPU.Impl {
    /// <summary>
    /// P780CPU远程以太网口适配器
    /// </summary>
    [AppService(Names = new String[] { "RemoteETHPortAdapter" }, Types = new Type[] { typeof(IETHPortAdapter) })]
    public class ETHPortAdapterImpl : IETHPortAdapter {

        public JArray GetETHList(JArray remoteETHJArray, JArray hardwareETHJArray) {
            var ethJArray = new JArray();

            //以硬件为参照物
            int hetCount = hardwareETHJArray.Count;
            for (int i = 0; i < hetCount; i++) {
                var hardwareETHJToken = hardwareETHJArray[i];
                JToken remoteETHJToken = null;

                // Pairing is by index: with 3 hardware and 2 remote entries, the first two are
                // merged and the third hardware entry is added unchanged. Remote entries past the
                // hardware count are ignored.
                if (remoteETHJArray.Count > i) {
                    remoteETHJToken = remoteETHJArray[i];

                    var ethJToken = GetETH(remoteETHJToken, hardwareETHJToken);
                    if (ethJToken != null) {
                        ethJArray.Add(ethJToken);
                    }
                } else {
                    ethJArray.Add(hardwareETHJToken);
                }
            }
            // An empty hardware array gives null rather than an empty array, so callers have to
            // check for null.
            if (ethJArray.Count > 0) {
                return ethJArray;
            }
            return null;
        }

        public JToken GetETH(JToken remoteETHJToken, JToken hardwareETHJToken) {
            var ethJToken = new JObject();

            ethJToken["PortType"] = hardwareETHJToken["PortType"];
            ethJToken["PortTypeName"] = hardwareETHJToken["PortTypeName"];
            ethJToken["Path"] = hardwareETHJToken["Path"];
            // IPAddress and, when given, Enable are the only fields taken from the remote
            // configuration.
            ethJToken["IPAddress"] = remoteETHJToken["IPAddress"];
            ethJToken["Enable"] = remoteETHJToken["Enable"] ?? hardwareETHJToken["Enable"];
            ethJToken["OrderNumber"] = hardwareETHJToken["OrderNumber"];
            return ethJToken;
        }
    }
}
