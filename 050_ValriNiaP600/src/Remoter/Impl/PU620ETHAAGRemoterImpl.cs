/*
 * Obsolete variant that builds the same six-key network-port result as PU620ETHAAFRemoterImpl, but
 * from five separate remoters. It calls them in order for the name, IP address, subnet mask,
 * gateway and MAC address. Each call must return a non-null result with Error false before the
 * next one runs. The first failure ends the chain and leaves the later fields null. The returned
 * object carries the same keys either way.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace ValriNia.P600.Remoter.Impl
{
    [Obsolete]
    public class PU620ETHAAGRemoterImpl : IPU620ETHAAGRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only the name and MAC services carry AppResource names. ETHCService, ETHDService and
        /// ETHEService have none, so they must be assigned in some other way before GetETH runs.
        /// </summary>
        [AppResource("PU620ETHAAARemoter")]
        public IPU620ETHAAARemoter ETHAService = null;

        public IPU620ETHAACRemoter ETHCService = null;

        public IPU620ETHAADRemoter ETHDService = null;

        public IPU620ETHAAERemoter ETHEService = null;

        [AppResource("PU620ETHAAHRemoter")]
        public IPU620ETHAAHRemoter ETHHService = null;

        /// <summary>
        /// param, the device address text, is forwarded unchanged to all five services.
        /// </summary>
        public JToken GetETH(string param)
        {
            log.Debug("获取网络端口...");

            bool err = true;
            string name = null;
            string ipaddress = null;
            string subnetmask = null;
            string gateway = null;
            string macaddress = null;

            do
            {
                // 名称
                JToken nameResult = ETHHService.GetName(param);

                if (nameResult == null)
                {
                    break;
                }

                bool nameError = nameResult.Value<bool>("Error");

                if (nameError)
                {
                    break;
                }

                name = nameResult.Value<string>("Name");

                // IP地址
                JToken ipaddressResult = ETHCService.GetIPAddress(param);

                // Each stage checks for null and then for Error true, and either one breaks out
                // with err still true.
                if (ipaddressResult == null)
                {
                    break;
                }

                bool ipaddressError = ipaddressResult.Value<bool>("Error");

                if (ipaddressError)
                {
                    break;
                }

                ipaddress = ipaddressResult.Value<string>("IPAddress");

                // SubNetMask

                JToken subnetmaskResult = ETHDService.GetSubNetMask(param);

                if (subnetmaskResult == null)
                {
                    break;
                }

                bool subnetmaskError = subnetmaskResult.Value<bool>("Error");

                if (subnetmaskError)
                {
                    break;
                }

                subnetmask = subnetmaskResult.Value<string>("SubNetMask");

                // Gateway
                JToken gatewayResult = ETHEService.GetGateway(param);

                if (gatewayResult == null)
                {
                    break;
                }

                bool gatewayError = gatewayResult.Value<bool>("Error");

                if (gatewayError)
                {
                    break;
                }

                gateway = gatewayResult.Value<string>("Gateway");
                
                // MAC地址
                JToken macResult = ETHAService.GetMACAddress(param);

                if (macResult == null)
                {
                    break;
                }

                bool macError = macResult.Value<bool>("Error");

                if (macError)
                {
                    break;
                }

                // err is cleared only after the last call, the MAC address, reports success.
                err = false;

                macaddress = macResult.Value<string>("MACAddress");

            } while (false);

            // All six keys are always written. Fields that were never reached stay null.
            JToken jToken = new JObject();

            jToken["Error"] = err;
            jToken["Name"] = name;
            jToken["IPAddress"] = ipaddress;
            jToken["SubNetMask"] = subnetmask;
            jToken["Gateway"] = gateway;
            jToken["MACAddress"] = macaddress;

            log.Debug("获取完成");

            return jToken;
        }

    }

}
