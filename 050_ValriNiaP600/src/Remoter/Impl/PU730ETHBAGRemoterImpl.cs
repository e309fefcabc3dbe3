/*
 * Collects one JSON description of a remote device's network port by calling five other remoters
 * in a fixed order with the same IPv4 string: name, IP address, subnet mask, gateway, then MAC
 * address. Each reply is read as a JToken with an Error flag and one named string field. The first
 * null reply or set Error flag stops the chain. The class keeps no state apart from the remoter
 * references in its fields. The returned object always carries all six keys, and Error stays true
 * unless every step succeeded.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// The Obsolete attribute makes the compiler warn wherever this class is referenced.
    /// </summary>
    [Obsolete]
    public class PU730ETHBAGRemoterImpl : IPU730ETHBAGRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 依赖资源

        /// <summary>
        /// The resource name given here matches the AppService name registered on
        /// PU730ETHBAHRemoterImpl for ETHHService's type; this class puts no such attribute on the
        /// three fields that follow.
        /// </summary>
        [AppResource("PU730ETHBAARemoter")]
        public IPU730ETHBAARemoter ETHAService;
        public IPU730ETHBACRemoter ETHCService;
        public IPU730ETHBADRemoter ETHDService;
        public IPU730ETHBAERemoter ETHEService;
        [AppResource("PU730ETHBAHRemoter")]
        public IPU730ETHBAHRemoter ETHHService;

        #endregion

        #region IPU730ETHBAGRemoter 成员方法

        /// <summary>
        /// 获取网络端口
        /// </summary>
        /// <param name="param">远程设备的IPv4地址</param>
        /// <returns>
        /// Boolean? Error
        /// string Name 名字
        /// string IPAddress IP地址
        /// string SubNetMask 子网掩码
        /// string Gateway 网关
        /// string MACAddress MAC地址
        /// </returns>
        public JToken GetETH(string param)
        {
            log.Debug("获取网络端口...");

            bool error = true;
            string name = null;
            string ipAddress = null;
            string subNetMask = null;
            string gateway = null;
            string mac = null;

            JToken result;

            // Runs one pass only. Each break jumps straight to the result-building code below, and
            // the final break ends the loop after the last step.
            while (true)
            {
                //获取网络端口
                JToken ethNameResult = ETHHService.GetName(param);
                if (ethNameResult == null)
                {
                    break;
                }

                bool ethNameError = ethNameResult.Value<bool>("Error");
                if (ethNameError)
                {
                    break;
                }

                // Values gathered before a failing step stay in the result. If the gateway reply
                // has Error set, the output has Name, IPAddress and SubNetMask filled, Gateway and
                // MACAddress null, and Error true.
                name = ethNameResult.Value<string>("Name");

                JToken ipAddressResult = ETHCService.GetIPAddress(param);
                if (ipAddressResult == null)
                {
                    break;
                }

                bool ipAddressError = ipAddressResult.Value<bool>("Error");
                if (ipAddressError)
                {
                    break;
                }

                ipAddress = ipAddressResult.Value<string>("IPAddress");

                JToken subNetMaskResult = ETHDService.GetSubNetMask(param);
                if (subNetMaskResult == null)
                {
                    break;
                }

                bool subNetMaskError = subNetMaskResult.Value<bool>("Error");
                if (subNetMaskError)
                {
                    break;
                }

                subNetMask = subNetMaskResult.Value<string>("SubNetMask");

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

                JToken macAddressResult = ETHAService.GetMACAddress(param);
                if (macAddressResult == null)
                {
                    break;
                }

                bool macAddressError = macAddressResult.Value<bool>("Error");
                if (macAddressError)
                {
                    break;
                }

                // Error is cleared only here, after all five replies have passed their null and
                // Error checks.
                error = false;
                mac = macAddressResult.Value<string>("MACAddress");

                break;
            }

            // The object is built after the loop, so every exit path returns the same six-key
            // shape.
            result = new JObject();
            result["Error"] = error;
            result["Name"] = name;
            result["IPAddress"] = ipAddress;
            result["SubNetMask"] = subNetMask;
            result["Gateway"] = gateway;
            result["MACAddress"] = mac;

            log.Debug("获取完成");

            return result;
        }

        #endregion
    }
}
