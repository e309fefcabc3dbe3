/*
 * Deletes the PROFINET slave network ports under a parent by sending the parent Id as it is to the
 * "/ProfiNet/Slave/ETH/DeletePortByParentId" request. Success and failure are only logged, so the
 * void method gives the caller no sign of whether the delete happened.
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
    [AppService(Name = @"DataLinkProfiNetSlaveETHPortBService", Type = typeof(IDataLinkProfiNetSlaveETHPortBService))]
    public class DataLinkProfiNetSlaveETHPortBServiceImpl : IDataLinkProfiNetSlaveETHPortBService
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通过父级Id删除端口
        /// </summary>
        /// <param name="param">父级Id</param>
        public void DeletePortByParentId(string param)
        {
            log.Debug("删除PROFINET从站网络端口...");

            log.Debug("调用数据库模块删除PROFINET从站网络端口");
            // The parent Id goes out as a bare string, not wrapped in a JSON object as AddPort
            // does.
            ServerClient.CreateRequest("/ProfiNet/Slave/ETH/DeletePortByParentId", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除PROFINET从站网络端口");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET从站网络端口");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
