/*
 * Merges a slave station's remote Ethernet port list with its hardware list, producing one entry
 * per hardware port. GetETHList pairs the two arrays by position and passes each pair to GetETH.
 * Hardware entries without a remote partner pass through unchanged.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CM720.Impl {
    /// <summary>
    /// P780 CPU远程从机下713和720的适配器
    /// </summary>
    [AppService(Names = new String[] { "RemoteSlaveCM720ETHAdapter" }, Types = new Type[] { typeof(IETHAdapter) })]
    public class ETHAdapterImpl : IETHAdapter {

        public JArray GetETHList(JArray remoteETHJArray, JArray hardwareETHJArray) {
            var ethJArray = new JArray();

            //以硬件为参照物
            int hetCount = hardwareETHJArray.Count;
            for (int i = 0; i < hetCount; i++) {
                var hardwareETHJToken = hardwareETHJArray[i];
                JToken remoteETHJToken = null;

                // Pairing depends only on position, so both arrays must list ports in the same
                // order; for example, remote entry 0 always fills hardware port 0.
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
            // An empty hardware array gives null, whatever the remote array holds.
            if (ethJArray.Count > 0) {
                return ethJArray;
            }
            return null;
        }

        public JToken GetETH(JToken remoteETHJToken, JToken hardwareETHJToken) {
            var ethJToken = new JObject();

            ethJToken["Name"] = hardwareETHJToken["Name"];
            ethJToken["Path"] = hardwareETHJToken["Path"];
            // Only IPAddress and, when given, enable come from the remote side; name, path and
            // slot always follow the hardware entry.
            ethJToken["IPAddress"] = remoteETHJToken["IPAddress"];
            // This fallback applies only when the remote object lacks an Enable property.
            ethJToken["Enable"] = remoteETHJToken["Enable"] ?? hardwareETHJToken["Enable"];
            ethJToken["OrderNumber"] = hardwareETHJToken["OrderNumber"];
            return ethJToken;
        }
    }
}
