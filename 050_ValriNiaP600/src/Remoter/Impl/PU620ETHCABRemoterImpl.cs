/*
 * Collects the settings of two network ports on one device into a single JSON object. GetETHList
 * queries ETHAService and then ETHBService using the input IPAddress. It copies five string fields
 * from each reply into ETH1 and ETH2. It returns an object whose Error flag tells whether both
 * queries succeeded. Both service fields are public without an injection attribute, so they have
 * to be assigned before the call.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Net;

namespace ValriNia.P600.Remoter.Impl
{
    [Obsolete]
    public class PU620ETHCABRemoterImpl : IPU620ETHCABRemoter
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        public IPU620ETHAAGRemoter ETHAService;

        public IPU620ETHBAGRemoter ETHBService;

        public JToken GetETHList(JToken param)
        {
            log.Debug("获取网络端口列表...");

            bool showError = true;

            // These stay null unless the query path reaches them, and a null value here is written
            // into the reply as is.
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

                ipAddr = param.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddr))
                {
                    break;
                }

                // Both services receive only the address string, not the full input parameter.
                JToken ret1 = ETHAService.GetETH(ipAddr);
                if (ret1 == null)
                {
                    break;
                }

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

                // The second port is queried only after the first reply came back without an Error
                // flag.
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

                // Cleared before the ETH objects are built; nothing after this point can set it
                // back to true.
                showError = false;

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

            // Example: a null param gives {Error: true, IPAddress: null, MACAddress: null, ETH1:
            // null, ETH2: null}.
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
