/*
 * Applies new gateway, subnet mask and IP address settings to a remote device's port through three
 * separate update services. Each service gets its own small JSON request, addressed to the device
 * IP given in the input. The updates run in the fixed order gateway, mask, address, and the first
 * one that returns false ends the method with false. Updates already applied are not undone when a
 * later one fails. The class is marked Obsolete.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using ValriNia.P600.Remoter;

namespace ValriNia.P600.Remoter.Impl
{
    [Obsolete]
    public class CI610ETHBGRemoterImpl : ICI610ETHBGRemoter
    {
        //=========================================================================

        // 日志输出对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        //=========================================================================

        // 内部资源: 依赖服务: 接口C远程服务
        public ICI610ETHBCRemoter ETHCService;
        // 内部资源: 依赖服务: 接口D远程服务
        public ICI610ETHBDRemoter ETHDService;
        // 内部资源: 依赖服务: 接口E远程服务
        public ICI610ETHBERemoter ETHEService;

        //=========================================================================

        // 内部业务: 应用工具: 修改网络端口
        /* 输入参数: Json JToken param
         *     IP地址
         *     ETH
         *         IP地址
         *         掩码
         *         网关
         * 返回参数: bool
         *     修改标识 = true: 成功 / = false: 失败
         */
        public bool UpdateETH(JToken param)
        {
            log.Debug("修改网络端口...");
            bool isUpdate = false;
            // This is the device address used to reach it, and each of the three requests carries
            // this same value.
            String uIPAddress = param.Value<String>("IPAddress");
            String uEthIPAddress = null;
            String uEthSubNetMask = null;
            String uEthGateway = null;

            // A missing ETH object leaves all three settings null, and they are still sent.
            JToken ethJson = param["ETH"];
            if (ethJson != null)
            {
                uEthIPAddress = ethJson.Value<String>("IPAddress");
                uEthSubNetMask = ethJson.Value<String>("SubNetMask");
                uEthGateway = ethJson.Value<String>("Gateway");
            }

            // 修改网关
            JToken ethEJson = new JObject();
            ethEJson["IPAddress"] = uIPAddress;
            // 创建ETH属性集
            JToken ethE = new JObject();
            ethE["Gateway"] = uEthGateway;
            ethEJson["ETH"] = ethE;
            // 修改接口E网关
            bool isEthEUpdate = ETHEService.UpdateGateway(ethEJson);
            // If the gateway update fails, the mask and address are never requested.
            if (!isEthEUpdate)
            {
                goto Complete;
            }

            // 修改子网掩码
            JToken ethDJson = new JObject();
            ethDJson["IPAddress"] = uIPAddress;
            // 创建ETH属性集
            JToken ethD = new JObject();
            ethD["SubNetMask"] = uEthSubNetMask;
            ethDJson["ETH"] = ethD;
            // 修改接口D子网掩码
            bool isEthDUpdate = ETHDService.UpdateSubNetMask(ethDJson);
            // A failure here leaves the gateway change already applied.
            if (!isEthDUpdate)
            {
                goto Complete;
            }

            // 修改IP地址
            JToken ethCJson = new JObject();
            // The address change comes last. The earlier requests are sent to the address in
            // IPAddress, which this step asks the device to change.
            ethCJson["IPAddress"] = uIPAddress;
            // 创建ETH属性集
            JToken ethC = new JObject();
            ethC["IPAddress"] = uEthIPAddress;
            ethCJson["ETH"] = ethC;
            // 修改接口C IP地址
            bool isEthCUpdate = ETHCService.UpdateIPAddress(ethCJson);
            // Success is reported only when all three updates returned true.
            if (!isEthCUpdate)
            {
                goto Complete;
            }

            // 修改操作完全完成
            isUpdate = true;

        Complete:
            log.Debug("修改完成");

            return isUpdate;
        }
    }
}
