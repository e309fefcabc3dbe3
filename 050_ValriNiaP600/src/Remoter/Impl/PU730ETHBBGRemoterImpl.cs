/*
 * Applies an Ethernet port change in three separate steps, each through its own service: gateway
 * first, then subnet mask, then IP address. Each step gets a new object holding the top-level
 * "IPAddress" and just one ETH field. A step runs only if the one before it returned true, and the
 * method returns true only when all three succeed. A later failure leaves the earlier steps
 * applied. The three service fields carry no injection attribute, so they must be assigned before
 * UpdateETH is called.
 */
#pragma warning disable 612
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace ValriNia.P600.Remoter.Impl
{
    /**
     * <summary> 
     * PU730ETH波形板基础编辑页B型-G远程接口实现-过时类 
     * </summary> 
     */
    [Obsolete]
    public class PU730ETHBBGRemoterImpl : IPU730ETHBBGRemoter
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        public IPU730ETHBBCRemoter ETHCService;

        public IPU730ETHBBDRemoter ETHDService;

        public IPU730ETHBBERemoter ETHEService;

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

            /**
             * 网关
             */
            JToken param3 = new JObject();
            param3["IPAddress"] = macAddress;
            JToken eth3 = new JObject();
            eth3["Gateway"] = gateway;
            param3["ETH"] = eth3;
            // The gateway goes first; if it fails, the mask and address are never attempted.
            bool result3 = ETHEService.UpdateGateway(param3);
            if (result3)
            {
                /**
                 * 子网掩码
                 */
                JToken param2 = new JObject();
                param2["IPAddress"] = macAddress;
                JToken eth2 = new JObject();
                eth2["SubNetMask"] = subNetMask;
                param2["ETH"] = eth2;
                bool result2 = ETHDService.UpdateSubNetMask(param2);
                if (result2)
                {
                    /**
                     * IP地址
                     */
                    JToken param1 = new JObject();
                    param1["IPAddress"] = macAddress;
                    JToken eth1 = new JObject();
                    eth1["IPAddress"] = ipAddress;
                    param1["ETH"] = eth1;
                    // The IP address is changed last, only after the gateway and mask have both
                    // been accepted.
                    bool result1 = ETHCService.UpdateIPAddress(param1);
                    if (result1)
                    {
                        success = true;
                    }
                }
            }

            log.Debug("修改完成");

            return success;
        }

    }
}
