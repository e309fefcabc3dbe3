/*
 * Sends a network port update to the database module. param is expected to identify the port by
 * PortId, as the by-parent-id service builds it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetCPUETHPortAService", Type = typeof(ITransportProfiNetCPUETHPortAService))]
    public class TransportProfiNetCPUETHPortAServiceImpl : ITransportProfiNetCPUETHPortAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// The whole request token is passed through unchanged, so every key it holds reaches the
        /// database module.
        /// </summary>
        public void UpdatePort(JToken param)
        {
            log.Debug("修改PROFINET控制器设备网络端口...");

            log.Debug("调用数据库模块修改PROFINET控制器设备网络端口");
            // Failures are only logged, and the caller gets no sign of whether the port was
            // changed.
            this.ServerClient.CreateRequest("/ProfiNet/CPU/ETH/UpdatePort", param).
                Success
                ((_) =>
                {
                    log.Debug("数据库模块成功修改PROFINET控制器设备网络端口");
                }).
                Error
                ((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET控制器设备网络端口");
                }).Request();

            log.Debug("修改完成");
        }
    }
}
