/*
 * Reads the settings of two network ports on one device and merges them into a single JSON reply.
 * GetETHList takes IPAddress from the input and asks ETHAService for the first port, then
 * ETHBService for the second. It copies Name, IPAddress, SubNetMask, Gateway and MACAddress from
 * each reply into ETH1 and ETH2. The reply object is built even on failure: Error stays true and
 * any unset fields stay null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU620ETHCAARemoter", Type = typeof(IPU620ETHCAARemoter))]
    public class PU620ETHCAARemoterImpl : IPU620ETHCAARemoter
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("PU620ETHAAFRemoter")]
        public IPU620ETHAAFRemoter ETHAService;

        [AppResource("PU620ETHBAFRemoter")]
        public IPU620ETHBAFRemoter ETHBService;

        public JToken GetETHList(JToken param)
        {
            log.Debug("获取网络端口列表...");

            // Cleared only after both port queries have succeeded.
            bool showError = true;

            string ipAddr = null;
            string macAddress = null;

            JToken eth1 = null;
            JToken eth2 = null;

            do
            {
                if (param == null)
                {
                    break;
                }

                // Assigned before any query runs, so a failed query still echoes the requested
                // address back to the caller.
                ipAddr = param.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddr))
                {
                    break;
                }

                JToken ret1 = ETHAService.GetETH(ipAddr);
                if (ret1 == null)
                {
                    break;
                }

                // A port reply flagged Error aborts the whole list; the second port is never
                // queried if the first one fails.
                bool error = ret1.Value<bool>("Error");
                if (error)
                {
                    break;
                }

                string eth1Name = ret1.Value<string>("Name");
                string eth1IPAddress = ret1.Value<string>("IPAddress");
                string eth1SubNetMask = ret1.Value<string>("SubNetMask");
                string eth1Gateway = ret1.Value<string>("Gateway");
                string eth1MACAddress = ret1.Value<string>("MACAddress");

                JToken ret2 = ETHBService.GetETH(ipAddr);
                if (ret2 == null)
                {
                    break;
                }

                bool error2 = ret2.Value<bool>("Error");
                if (error2)
                {
                    break;
                }

                string eth2Name = ret2.Value<string>("Name");
                string eth2IPAddress = ret2.Value<string>("IPAddress");
                string eth2SubNetMask = ret2.Value<string>("SubNetMask");
                string eth2Gateway = ret2.Value<string>("Gateway");
                string eth2MACAddress = ret2.Value<string>("MACAddress");

                showError = false;

                // The MAC address is taken from the input parameter, not from either port reply.
                macAddress = param.Value<string>("MACAddress");

                eth1 = new JObject();
                eth1["Name"] = eth1Name;
                eth1["IPAddress"] = eth1IPAddress;
                eth1["SubNetMask"] = eth1SubNetMask;
                eth1["Gateway"] = eth1Gateway;
                eth1["MACAddress"] = eth1MACAddress;

                eth2 = new JObject();
                eth2["Name"] = eth2Name;
                eth2["IPAddress"] = eth2IPAddress;
                eth2["SubNetMask"] = eth2SubNetMask;
                eth2["Gateway"] = eth2Gateway;
                eth2["MACAddress"] = eth2MACAddress;
            }
            while (false);

            // Example: the first port succeeds but the second reply has Error true, giving {Error:
            // true, IPAddress: input address, MACAddress: null, ETH1: null, ETH2: null}.
            JToken result = new JObject();

            result["Error"] = showError;
            result["IPAddress"] = ipAddr;
            result["MACAddress"] = macAddress;
            result["ETH1"] = eth1;
            result["ETH2"] = eth2;

            log.Debug("获取完成");

            return result;
        }
    }
}
