/*
 * Forwards an Ethernet port update to the service named "PU730ETHBBBRemoter". The request is
 * rebuilt so that only the top-level "IPAddress" and the ETH fields IPAddress, SubNetMask and
 * Gateway are passed on, and the result is that service's answer.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P600.Remoter.Impl
{
    /**
     * <summary> 
     * PU730ETH波形板基础编辑页B型-F远程接口实现 
     * </summary> 
     */
    [AppService(Name = "PU730ETHBBFRemoter", Type = typeof(IPU730ETHBBFRemoter))]
    public class PU730ETHBBFRemoterImpl : IPU730ETHBBFRemoter
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Marked for AppResource lookup under "PU730ETHBBBRemoter"; UpdateETH calls it without a
        /// null check.
        /// </summary>
        [AppResource("PU730ETHBBBRemoter")]
        public IPU730ETHBBBRemoter ETHBService;

        public bool UpdateETH(JToken param)
        {
            log.Debug("修改网络端口...");

            bool success = false;

            string macAddress = param.Value<string>("IPAddress");

            string ipAddress = null;
            string subNetMask = null;
            string gateway = null;
            JToken eth = param["ETH"];
            if (eth != null)
            {
                ipAddress = eth.Value<string>("IPAddress");
                subNetMask = eth.Value<string>("SubNetMask");
                gateway = eth.Value<string>("Gateway");
            }

            // A fresh object is built, so any other fields in param are dropped; a missing ETH
            // object leaves all three values null in the forwarded request.
            JToken param3 = new JObject();
            param3["IPAddress"] = macAddress;
            JToken eth3 = new JObject();
            eth3["IPAddress"] = ipAddress;
            eth3["SubNetMask"] = subNetMask;
            eth3["Gateway"] = gateway;
            param3["ETH"] = eth3;
            bool result3 = ETHBService.UpdateETH(param3);
            if (result3)
            {
                success = true;
            }

            log.Debug("修改完成");

            return success;
        }

    }
}
