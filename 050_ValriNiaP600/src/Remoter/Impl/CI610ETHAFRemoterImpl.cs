/*
 * Builds a full description of one network port on a remote device by calling three injected
 * remoter services in turn. ETHIService supplies the port name, ETHBService the IP address, subnet
 * mask and gateway, and ETHAService the MAC address. Each JSON result is checked for null and for
 * its Error flag, and the first failure stops the sequence. The class is exposed as the AppService
 * named CI610ETHAFRemoter.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using ValriNia.P600.Remoter;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "CI610ETHAFRemoter", Type = typeof(ICI610ETHAFRemoter))]
    public class CI610ETHAFRemoterImpl : ICI610ETHAFRemoter
    {
        //=========================================================================

        // 日志输出对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        //=========================================================================

        // 内部资源: 依赖服务: 接口A远程服务
        [AppResource("CI610ETHAARemoter")]
        public ICI610ETHAARemoter ETHAService;

        // 内部资源: 依赖服务: 接口B远程服务
        [AppResource("CI610ETHABRemoter")]
        public ICI610ETHABRemoter ETHBService;

        // 内部资源: 依赖服务: 接口I远程服务
        [AppResource("CI610ETHAIRemoter")]
        public ICI610ETHAIRemoter ETHIService;

        //=========================================================================

        // 内部业务: 应用工具: 获取网络端口
        /* 输入参数: String param
         *     IP地址
         * 返回参数: Json JToken
         *     获得标识 = true: 失败 / = false: 成功
         *     网口名称
         *     IP地址
         *     子网掩码
         *     网关
         *     MAC地址
         */
        public JToken GetETH(String param)
        {
            log.Debug("获取网络端口...");
            // Stays true unless all three dependency calls succeed.
            bool isError = true;
            String uName = null;
            String uIPAddress = null;
            String uSubNetMask = null;
            String uGateway = null;
            String uMACAddress = null;

            // 获取接口A数据
            JToken ethAObj = ETHIService.GetName(param);
            // A null result from a dependency is treated the same as a reported error.
            if (ethAObj == null)
            {
                goto Complete;
            }
            bool ethAError = ethAObj.Value<bool>("Error");
            if (ethAError)
            {
                goto Complete;
            }
            // Values read before a later failure are kept. A result can therefore carry Error =
            // true together with a Name, and after the second call also the address fields.
            uName = ethAObj.Value<String>("Name");

            // 获取接口B数据
            JToken ethBObj = ETHBService.GetETH(param);
            if (ethBObj == null)
            {
                goto Complete;
            }
            bool ethBError = ethBObj.Value<bool>("Error");
            if (ethBError)
            {
                goto Complete;
            }
            // A key missing from the dependency's JSON gives null for that field without failing
            // the call.
            uIPAddress = ethBObj.Value<String>("IPAddress");
            uSubNetMask = ethBObj.Value<String>("SubNetMask");
            uGateway = ethBObj.Value<String>("Gateway");

            // 获取接口F数据
            JToken ethFObj = ETHAService.GetMACAddress(param);
            if (ethFObj == null)
            {
                goto Complete;
            }
            bool ethFError = ethFObj.Value<bool>("Error");
            if (ethFError)
            {
                goto Complete;
            }

            // 获取操作完全完成
            isError = false;
            // MACAddress is read only after success is marked, so it stays null on any failure.
            uMACAddress = ethFObj.Value<String>("MACAddress");
        Complete:
            // 打包返回值       
            JToken result = new JObject();
            result["Error"] = isError;
            result["Name"] = uName;
            result["IPAddress"] = uIPAddress;
            result["SubNetMask"] = uSubNetMask;
            result["Gateway"] = uGateway;
            result["MACAddress"] = uMACAddress;

            log.Debug("获取完成");

            return result;
        }
    }
}
