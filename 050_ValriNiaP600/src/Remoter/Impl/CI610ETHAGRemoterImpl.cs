/*
 * Builds the same six-key port description as the combined reader, but fetches each piece with its
 * own call. The port name comes from ETHIService, then the IP address, subnet mask and gateway
 * from ETHCService, ETHDService and ETHEService, and finally the MAC address from ETHAService. The
 * calls run strictly in that order. The first null result or Error = true stops the sequence and
 * leaves all later fields null. The class is marked Obsolete.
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
    public class CI610ETHAGRemoterImpl : ICI610ETHAGRemoter
    {
        //=========================================================================

        // 日志输出对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        //=========================================================================

        // 内部资源: 依赖服务: 接口A远程服务
        [AppResource("CI610ETHAARemoter")]
        public ICI610ETHAARemoter ETHAService;

        // 内部资源: 依赖服务: 接口C远程服务
        public ICI610ETHACRemoter ETHCService;
        // 内部资源: 依赖服务: 接口D远程服务
        public ICI610ETHADRemoter ETHDService;
        // 内部资源: 依赖服务: 接口E远程服务
        public ICI610ETHAERemoter ETHEService;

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
            // Remains true unless all five calls succeed.
            bool isError = true;
            String uName = null;
            String uIPAddress = null;
            String uSubNetMask = null;
            String uGateway = null;
            String uMACAddress = null;

            // 获取接口A数据
            JToken ethAObj = ETHIService.GetName(param);
            // A null result ends the sequence like an error would, and nothing further is
            // requested from the device.
            if (ethAObj == null)
            {
                goto Complete;
            }
            bool ethAError = ethAObj.Value<bool>("Error");
            if (ethAError)
            {
                goto Complete;
            }
            // Kept even if a later call fails, so partial results can appear next to Error = true.
            uName = ethAObj.Value<String>("Name");

            // 获取接口C数据
            JToken ethCObj = ETHCService.GetIPAddress(param);
            // The IP address step runs only after the name was read successfully.
            if (ethCObj == null)
            {
                goto Complete;
            }
            bool ethCError = ethCObj.Value<bool>("Error");
            if (ethCError)
            {
                goto Complete;
            }
            // Missing keys in a dependency's reply give null here rather than an error.
            uIPAddress = ethCObj.Value<String>("IPAddress");

            // 获取接口D数据
            JToken ethDObj = ETHDService.GetSubNetMask(param);
            // The subnet mask is requested only after the IP address step succeeded.
            if (ethDObj == null)
            {
                goto Complete;
            }
            bool ethDError = ethDObj.Value<bool>("Error");
            if (ethDError)
            {
                goto Complete;
            }
            uSubNetMask = ethDObj.Value<String>("SubNetMask");

            // 获取接口E数据
            JToken ethEObj = ETHEService.GetGateway(param);
            // The gateway step is reached only when the name, address and mask steps all
            // succeeded.
            if (ethEObj == null)
            {
                goto Complete;
            }
            bool ethEError = ethEObj.Value<bool>("Error");
            if (ethEError)
            {
                goto Complete;
            }
            uGateway = ethEObj.Value<String>("Gateway");

            // 获取接口F数据
            JToken ethFObj = ETHAService.GetMACAddress(param);
            // The last step, the MAC address read through ETHAService.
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
            // Read only after success is marked, so MACAddress is null whenever Error is true.
            uMACAddress = ethFObj.Value<String>("MACAddress");
        Complete:
            // 打包返回值       
            JToken result = new JObject();
            // All six keys are always written, and values for steps not reached are JSON null.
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
