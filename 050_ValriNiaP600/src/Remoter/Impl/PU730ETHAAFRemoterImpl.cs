/*
 * Combines three remote services into one description of a device's network port: name, IPv4
 * address, subnet mask, gateway and MAC address. GetETH queries the name service, then the
 * address/mask/gateway service, then the MAC service, each with the same device address. It stops
 * at the first null result or Error true. The class carries an AppService attribute named
 * PU730ETHAAFRemoter, and its three dependencies are named by AppResource attributes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU730ETHAAFRemoter", Type = typeof(IPU730ETHAAFRemoter))]
	public class PU730ETHAAFRemoterImpl : IPU730ETHAAFRemoter
    {
        [AppResource("PU730ETHAAARemoter")]
        public IPU730ETHAAARemoter ETHAService;

        [AppResource("PU730ETHAABRemoter")]
        public IPU730ETHAABRemoter ETHBService;

        [AppResource("PU730ETHAAHRemoter")]
        public IPU730ETHAAHRemoter ETHHService;

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetETH(string param)
        {
            log.Debug("获取网络端口...");
            bool error = true;
            string name = null;
            string ipAddress = null;
            string subNetMask = null;
            string gateway = null;
            string macAddress = null;
            // The order decides what a partial result contains: values from earlier calls remain
            // when a later call fails. For example, a failed address call still returns Name, with
            // Error true and the other four values null.
            JToken jName = this.ETHHService.GetName(param);
            if (jName == null)
                goto FINISH;
            bool errorName = jName.Value<bool>("Error");
            if (errorName)
                goto FINISH;
            name = jName.Value<String>("Name");
            JToken jETHB = this.ETHBService.GetETH(param);
            if (jETHB == null)
                goto FINISH;
            bool errorETHB = jETHB.Value<bool>("Error");
            if (errorETHB)
                goto FINISH;
            ipAddress = jETHB.Value<String>("IPAddress");
            subNetMask = jETHB.Value<String>("SubNetMask");
            gateway = jETHB.Value<String>("Gateway");
            JToken jMACAddress = this.ETHAService.GetMACAddress(param);
            if (jMACAddress == null)
                goto FINISH;
            bool errorMacAddress = jMACAddress.Value<bool>("Error");
            if (errorMacAddress)
                goto FINISH;
            // Error is cleared only after all three calls succeeded. A sub-result with Error false
            // is taken as is, even if its values are null.
            error = false;
            macAddress = jMACAddress.Value<String>("MACAddress");
            FINISH:
            JToken jRes = new JObject();
            jRes["Error"] = error;
            jRes["Name"] = name;
            jRes["IPAddress"] = ipAddress;
            jRes["SubNetMask"] = subNetMask;
            jRes["Gateway"] = gateway;
            jRes["MACAddress"] = macAddress;
            log.Debug("获取完成");
            return jRes;
        }
    }
}
