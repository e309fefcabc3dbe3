/*
 * Updates a device's gateway, subnet mask and IP address as three separate service calls, stopping
 * at the first call that fails. UpdateETH splits the input into one JSON object per call. Each
 * object carries the original IPAddress plus the single ETH value that call changes. Steps already
 * completed are not undone when a later step fails; the method simply returns false.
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
    public class PU620ETHBBGRemoterImpl : IPU620ETHBBGRemoter
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These three service fields have no injection attribute, and each is dereferenced in
        /// UpdateETH, so a caller has to assign them first.
        /// </summary>
        public IPU620ETHBBCRemoter ETHCService;

        public IPU620ETHBBDRemoter ETHDService;

        public IPU620ETHBBERemoter ETHEService;

        public bool UpdateETH(JToken param)
        {
            log.Debug("修改网络端口...");

            bool result = false;

            string ipAddr = param.Value<string>("IPAddress");

            string eth_ipAddr = null;
            string eth_subnetMask = null;
            string eth_gateway = null;

            JToken eth = param["ETH"];
            if (eth != null)
            {
                eth_ipAddr = eth.Value<string>("IPAddress");
                eth_subnetMask = eth.Value<string>("SubNetMask");
                eth_gateway = eth.Value<string>("Gateway");
            }

            JToken param2 = new JObject();
            param2["IPAddress"] = ipAddr;

            JToken eth_2 = new JObject();
            eth_2["Gateway"] = eth_gateway;

            param2["ETH"] = eth_2;

            // The gateway goes first; if it fails, neither the mask nor the address is touched.
            bool ret = ETHEService.UpdateGateway(param2);
            if (!ret)
            {
                return result;
            }

            // The subnet mask is sent only after the gateway call returned true.
            JToken param3 = new JObject();
            param3["IPAddress"] = ipAddr;

            JToken eth_3 = new JObject();
            eth_3["SubNetMask"] = eth_subnetMask;

            param3["ETH"] = eth_3;

            ret = ETHDService.UpdateSubNetMask(param3);
            if (!ret)
            {
                return result;
            }

            // The address change runs last, after both earlier calls that identify the device by
            // its current IPAddress.
            JToken param4 = new JObject();
            param4["IPAddress"] = ipAddr;

            JToken eth_4 = new JObject();
            eth_4["IPAddress"] = eth_ipAddr;

            param4["ETH"] = eth_4;

            ret = ETHCService.UpdateIPAddress(param4);
            if (!ret)
            {
                return result;
            }

            result = true;

            log.Debug("修改完成");

            return result;
        }
    }
}
