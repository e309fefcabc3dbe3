/*
 * Pushes a new gateway, subnet mask and IP address to a remote device by calling three injected
 * update services in a fixed sequence, each with its own freshly built JSON request. Every request
 * carries the caller's top-level IPAddress unchanged and wraps one value from the caller's ETH
 * object under a new ETH key. A step runs only if the one before it returned true, and the method
 * reports true only when all three succeed.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Net;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// 设置网关-> 设置子网掩码 -> 设置IP地址
    /// 顺序不能修改
    /// </summary>
    [Obsolete]
    public class PU620ETHABGRemoterImpl : IPU620ETHABGRemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        // 子依赖
        public IPU620ETHABCRemoter ETHCService;

        /// <summary>
        /// None of the three service fields is assigned in this class, so all of them must be set
        /// before UpdateETH is called.
        /// </summary>
        public IPU620ETHABDRemoter ETHDService;

        public IPU620ETHABERemoter ETHEService;


        /// <summary>
        /// 修改网络端口
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool UpdateETH(JToken param)
        {
            log.Debug("修改网络端口...");
            bool reviseSuccess = false;

            // The top-level IPAddress is copied into every sub-request. If ETH is missing, the
            // three values below stay null and are still placed into the requests.
            string ipAddress = param.Value<string>("IPAddress");
            string oldIPAddress = null;
            string subNetMask = null;
            string gateway = null;

            JToken ETHParam = param["ETH"];
            if (ETHParam != null)
            {
                oldIPAddress = ETHParam.Value<string>("IPAddress");
                subNetMask = ETHParam.Value<string>("SubNetMask");
                gateway = ETHParam.Value<string>("Gateway");
            }


            ////////////////////////////
            // 设置网关
            ////////////////////////////
            JToken gatewayParam = new JObject();
            gatewayParam["IPAddress"] = ipAddress;
            JToken gatewayETHParam = new JObject();
            gatewayETHParam["Gateway"] = gateway;
            gatewayParam["ETH"] = gatewayETHParam;

            bool updateGatewayResult = ETHEService.UpdateGateway(gatewayParam);
            if (updateGatewayResult == false)
            {
                goto L;
            }


            ////////////////////////////
            // 设置子网掩码
            ////////////////////////////
            JToken subNetMaskParam = new JObject();
            subNetMaskParam["IPAddress"] = ipAddress;
            JToken subNetMaskETHParam = new JObject();
            subNetMaskETHParam["SubNetMask"] = subNetMask;
            subNetMaskParam["ETH"] = subNetMaskETHParam;

            bool updateSubNetMaskResult = ETHDService.UpdateSubNetMask(subNetMaskParam);
            if (updateSubNetMaskResult == false)
            {
                goto L;
            }


            ////////////////////////////
            // 设置IP地址
            ////////////////////////////
            JToken ipAddressParam = new JObject();
            ipAddressParam["IPAddress"] = ipAddress;
            JToken ipAddressETHParam = new JObject();
            // The value read from ETH.IPAddress goes into the ETH slot here, while the top-level
            // IPAddress sits beside it as in the two earlier requests.
            ipAddressETHParam["IPAddress"] = oldIPAddress;
            ipAddressParam["ETH"] = ipAddressETHParam;

            bool updateIPAddressResult = ETHCService.UpdateIPAddress(ipAddressParam);
            if (updateIPAddressResult == false)
            {
                goto L;
            }


            reviseSuccess = true;
        // Every failed step jumps here with reviseSuccess still false. Only falling through past
        // the last check sets it to true.
        L:
            log.Debug("修改完成");
            return reviseSuccess;
        }
    }
}
