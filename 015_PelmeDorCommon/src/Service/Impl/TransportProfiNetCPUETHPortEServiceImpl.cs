/*
 * Sets the IP address of the current ProfiNet controller's network port. UpdateIPAddress gets the
 * controller from the helper and sends its Id as ParentId, together with the given string as
 * IPAddress, to "/ProfiNet/CPU/ETH/UpdateIPAddressByParentId".
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet控制器设备端口传输服务实现
    /// </summary>
    [AppService(Name = "TransportProfiNetCPUETHPortEService", Type = typeof(ITransportProfiNetCPUETHPortEService))]
    public class TransportProfiNetCPUETHPortEServiceImpl : ITransportProfiNetCPUETHPortEService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 控制器数据辅助服务
        /// </summary>
        [AppResource("DataLinkProfiNetCPUAHelper")]
        public IDataLinkProfiNetCPUAHelper CPUHelper;

        /// <summary>
        /// 修改IP地址
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateIPAddress(string param)
        {
            log.Debug("修改PROFINET控制器设备网络端口的IP地址...");

            // The whole parameter string is the new IP address; nothing here checks its format
            // before it is sent.
            JToken cpuJToken = CPUHelper.GetCPU();
            // With no controller no request is sent and no error is logged, yet the completion
            // message below is still written.
            if (!(cpuJToken is null))
            {
                string cpuId = cpuJToken.Value<string>("Id");

                log.Debug("调用数据库模块修改PROFINET控制器设备网络端口的IP地址");
                JToken param2 = new JObject();
                param2["ParentId"] = cpuId;
                param2["IPAddress"] = param;
                // The Error handler only logs, so a failed update gives the void caller no signal.
                ServerClient.CreateRequest("/ProfiNet/CPU/ETH/UpdateIPAddressByParentId", param2)
                    .Success(_ => log.Debug("数据库模块成功修改PROFINET控制器设备网络端口的IP地址"))
                    .Error(ex => log.Error(ex, "数据库模块未能成功修改PROFINET控制器设备网络端口的IP地址"))
                    .Request();
            }

            log.Debug("修改完成");
        }
    }
}
