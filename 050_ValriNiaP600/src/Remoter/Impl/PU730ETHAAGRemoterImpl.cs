/*
 * Builds the same five-value network port description as the PU730ETHAAF composite. It fetches
 * address, mask and gateway through three separate obsolete services, so a full run makes five
 * service calls in the order name, address, mask, gateway, MAC. Any null result or Error true
 * stops the chain, and the output keeps only what earlier calls returned. The class is marked
 * obsolete and carries no AppService attribute.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace ValriNia.P600.Remoter.Impl
{
    [Obsolete]
    public class PU730ETHAAGRemoterImpl : IPU730ETHAAGRemoter
    {
        [AppResource("PU730ETHAAARemoter")]
        public IPU730ETHAAARemoter ETHAService;

        /// <summary>
        /// ETHCService, ETHDService and ETHEService carry no AppResource attribute, unlike
        /// ETHAService and ETHHService.
        /// </summary>
        public IPU730ETHAACRemoter ETHCService;

        public IPU730ETHAADRemoter ETHDService;

        public IPU730ETHAAERemoter ETHEService;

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
            // Each call receives the same param, so each service queries the same device.
            JToken jName = this.ETHHService.GetName(param);
            if (jName == null)
                goto FINISH;
            bool errorName = jName.Value<bool>("Error");
            if (errorName)
                goto FINISH;
            name = jName.Value<String>("Name");
            JToken jIPAddress = this.ETHCService.GetIPAddress(param);
            if (jIPAddress == null)
                goto FINISH;
            bool errorIPAddress = jIPAddress.Value<bool>("Error");
            if (errorIPAddress)
                goto FINISH;
            ipAddress = jIPAddress.Value<String>("IPAddress");
            JToken jSubNetMask = this.ETHDService.GetSubNetMask(param);
            if (jSubNetMask == null)
                goto FINISH;
            bool errorSubNetMask = jSubNetMask.Value<bool>("Error");
            if (errorSubNetMask)
                goto FINISH;
            subNetMask = jSubNetMask.Value<String>("SubNetMask");
            JToken jGateway = this.ETHEService.GetGateway(param);
            if (jGateway == null)
                goto FINISH;
            bool errorGateway = jGateway.Value<bool>("Error");
            if (errorGateway)
                goto FINISH;
            gateway = jGateway.Value<String>("Gateway");
            JToken jMACAddress = this.ETHAService.GetMACAddress(param);
            if (jMACAddress == null)
                goto FINISH;
            bool errorMacAddress = jMACAddress.Value<bool>("Error");
            if (errorMacAddress)
                goto FINISH;
            // Error becomes false only when all five calls reported success. For example, a failed
            // mask call returns Name and IPAddress with Error true and the rest null.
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
