/*
 * Merges the Ethernet port list read from a slave-station CI710 with the hardware list. GetETHList
 * pairs entries by index, and GetETH builds each merged entry from the hardware identity fields
 * plus the remote address.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CI710.Impl {
    /// <summary>
    /// P780 CPU远程从机下CI710的网口适配器
    /// </summary>
    [AppService(Names = new String[] { "RemoteSlaveCI710ETHAdapter" }, Types = new Type[] { typeof(IETHAdapter) })]
    public class ETHAdapterImpl : IETHAdapter {

        public JArray GetETHList(JArray remoteETHJArray, JArray hardwareETHJArray) {
            var ethJArray = new JArray();

            //以硬件为参照物
            int hetCount = hardwareETHJArray.Count;
            for (int i = 0; i < hetCount; i++) {
                var hardwareETHJToken = hardwareETHJArray[i];
                JToken remoteETHJToken = null;

                // Hardware entries without a remote counterpart are added unchanged; for example,
                // the third of three hardware entries when the remote array has two. Surplus
                // remote entries are ignored.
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
            if (ethJArray.Count > 0) {
                return ethJArray;
            }
            return null;
        }

        public JToken GetETH(JToken remoteETHJToken, JToken hardwareETHJToken) {
            var ethJToken = new JObject();

            ethJToken["Name"] = hardwareETHJToken["Name"];
            ethJToken["Path"] = hardwareETHJToken["Path"];
            ethJToken["IPAddress"]= remoteETHJToken["IPAddress"];
            // The ?? fallback applies only when the remote object has no Enable property.
            // IPAddress has no fallback.
            ethJToken["Enable"]= remoteETHJToken["Enable"] ?? hardwareETHJToken["Enable"];
            ethJToken["OrderNumber"] = hardwareETHJToken["OrderNumber"];
            return ethJToken;
        }
    }
}
