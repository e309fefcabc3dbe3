/*
 * Updates the network port under a parent by passing the caller's token unchanged to
 * "/ProfiNet/Slave/ETH/UpdatePortByParentId". UpdateDevice calls it with ParentId, IPAddress and
 * SubNetMask, and whatever fields the token holds are sent as they are. Success and failure are
 * only logged, and nothing is returned.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using NLog.Fluent;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = @"TransportProfiNetSlaveETHPortService", Type = typeof(ITransportProfiNetSlaveETHPortService))]
    public class TransportProfiNetSlaveETHPortServiceImpl : ITransportProfiNetSlaveETHPortService
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通过父级Id修改端口
        /// </summary>
        /// <param name="param">父级Id，IP地址，子网掩码</param>
        public void UpdatePortByParentId(JToken param)
        {
            log.Debug("修改PROFINET从站网络端口...");

            log.Debug("调用数据库模块修改PROFINET从站网络端口");
            // No field is read or checked here, so a null IPAddress in the token reaches the
            // request as null.
            ServerClient.CreateRequest("/ProfiNet/Slave/ETH/UpdatePortByParentId", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改PROFINET从站网络端口");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET从站网络端口");
                })
                .Request();

            log.Debug("修改完成");
        }
    }
}
