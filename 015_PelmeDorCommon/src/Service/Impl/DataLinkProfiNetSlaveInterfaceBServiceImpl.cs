/*
 * Deletes the PROFINET slave interfaces under a parent by passing the parent Id straight to
 * "/ProfiNet/Slave/DeleteInterfaceByParentId". Errors are only logged and the method returns
 * nothing, so callers cannot tell a failed delete from a successful one.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using NLog.Fluent;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = @"DataLinkProfiNetSlaveInterfaceBService", Type = typeof(IDataLinkProfiNetSlaveInterfaceBService))]
    public class DataLinkProfiNetSlaveInterfaceBServiceImpl : IDataLinkProfiNetSlaveInterfaceBService
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通过父级Id删除接口
        /// </summary>
        /// <param name="param">父级Id</param>
        public void DeleteInterfaceByParentId(string param)
        {
            log.Debug("删除PROFINET从站接口...");

            log.Debug("调用数据库模块删除PROFINET从站接口");
            // Unlike the port delete, this path has no ETH segment; the parent Id goes out as a
            // bare string.
            ServerClient.CreateRequest("/ProfiNet/Slave/DeleteInterfaceByParentId", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除PROFINET从站接口");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET从站接口");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
