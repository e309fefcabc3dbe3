/*
 * Forwards a network-port update to the PU620ETHBBBRemoter resource and returns that service's
 * result. UpdateETH copies IPAddress and the ETH fields IPAddress, SubNetMask and Gateway into a
 * new JSON object, so any other keys in the input are dropped before the call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Net;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU620ETHBBFRemoter", Type = typeof(IPU620ETHBBFRemoter))]
    public class PU620ETHBBFRemoterImpl : IPU620ETHBBFRemoter
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Supplied through the AppResource attribute; it is dereferenced unconditionally in
        /// UpdateETH.
        /// </summary>
        [AppResource("PU620ETHBBBRemoter")]
        public IPU620ETHBBBRemoter ETHBService;

        public bool UpdateETH(JToken param)
        {
            log.Debug("修改网络端口...");

            bool result = false;

            string ipAddr = param.Value<string>("IPAddress");

            string eth_ipAddr = null;
            string eth_subnetMask = null;
            string eth_gateway = null;

            // Without an ETH object, the forwarded ETH still exists but holds three null values.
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
            eth_2["IPAddress"] = eth_ipAddr;
            eth_2["SubNetMask"] = eth_subnetMask;
            eth_2["Gateway"] = eth_gateway;

            param2["ETH"] = eth_2;

            // A false result returns early, so the completion message is logged only on success.
            bool ret = ETHBService.UpdateETH(param2);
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
