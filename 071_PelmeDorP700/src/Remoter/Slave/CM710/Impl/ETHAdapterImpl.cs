/*
 * Merges the Ethernet port list read from a slave-station CM710 with the hardware list. GetETHList
 * pairs entries by index and GetETH builds each merged entry. The result has one entry per
 * hardware port, or null when the hardware list is empty.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CM710.Impl {
    /// <summary>
    /// P780 CPU远程从机下CM710的网口适配器
    /// </summary>
    [AppService(Names = new String[] { "RemoteSlaveCM710ETHAdapter" }, Types = new Type[] { typeof(IETHAdapter) })]
    public class ETHAdapterImpl : IETHAdapter {
        public JArray GetETHList(JArray remoteETHJArray, JArray hardwareETHJArray) {
            var ethJArray = new JArray();

            //以硬件为参照物
            int hetCount = hardwareETHJArray.Count;
            for (int i = 0; i < hetCount; i++) {
                var hardwareETHJToken = hardwareETHJArray[i];
                JToken remoteETHJToken = null;

                // With 2 hardware and 3 remote entries, only the first two remote entries are
                // used. With 2 hardware entries and 1 remote entry, the second hardware entry is
                // added as it is.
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
            // IPAddress and, when the remote configuration gives it, Enable are taken from the
            // remote configuration; everything else comes from the hardware.
            ethJToken["IPAddress"] = remoteETHJToken["IPAddress"];
            // The hardware Enable is used only when the remote object has no Enable property at
            // all.
            ethJToken["Enable"] = remoteETHJToken["Enable"] ?? hardwareETHJToken["Enable"];
            ethJToken["OrderNumber"] = hardwareETHJToken["OrderNumber"];
            return ethJToken;
        }
    }
}
