/*
 * Changes a remote device port's IP address, subnet mask and gateway by repackaging the request
 * and passing it to ETHBService.UpdateETH. The method returns that call's success flag. The class
 * is exposed as the AppService CI610ETHBFRemoter.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using ValriNia.P600.Remoter;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "CI610ETHBFRemoter", Type = typeof(ICI610ETHBFRemoter))]
    public class CI610ETHBFRemoterImpl : ICI610ETHBFRemoter
    {
        //=========================================================================
        
        // 日志输出对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        //=========================================================================

        // 内部资源: 依赖服务: 接口B远程服务
        [AppResource("CI610ETHBBRemoter")]
        public ICI610ETHBBRemoter ETHBService;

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
            // Starts false and becomes true only when the downstream update reports success.
            bool isUpdate = false;
            String uIPAddress = param.Value<String>("IPAddress");
            String uEthIPAddress = null;
            String uEthSubNetMask = null;
            String uEthGateway = null;

            // When ETH is absent, all three settings stay null and are still forwarded as JSON
            // nulls.
            JToken ethJson = param["ETH"];
            if (ethJson != null)
            {
                uEthIPAddress = ethJson.Value<String>("IPAddress");
                uEthSubNetMask = ethJson.Value<String>("SubNetMask");
                uEthGateway = ethJson.Value<String>("Gateway");
            }

            // 修改网络端口
            JToken ethBJson = new JObject();
            // A new object is built instead of passing param on. Only IPAddress and the three ETH
            // keys reach the downstream service; any other keys in param are dropped.
            ethBJson["IPAddress"] = uIPAddress;
            // 创建ETH属性集
            JToken ethB = new JObject();
            ethB["IPAddress"] = uEthIPAddress;
            ethB["SubNetMask"] = uEthSubNetMask;
            ethB["Gateway"] = uEthGateway;
            ethBJson["ETH"] = ethB;
            // 修改接口B网络端口
            bool isEthBUpdate = ETHBService.UpdateETH(ethBJson);
            // A false result ends the method with false and nothing is retried.
            if (!isEthBUpdate)
            {
                goto Complete;
            }

            // 修改操作完全完成
            isUpdate = true;

        // Both the success and failure paths log completion here.
        Complete:
            log.Debug("修改完成");

            return isUpdate;
        }
    }
}
