/*
 * Deletes the network port that belongs to a given PROFINET controller by sending the controller
 * id to the database module. The outcome is only logged and nothing is returned.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUETHPortBService", Type = typeof(IDataLinkProfiNetCPUETHPortBService))]
    public class DataLinkProfiNetCPUETHPortBServiceImpl : IDataLinkProfiNetCPUETHPortBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// param is the parent controller's Id, not a port Id. The controller delete service calls
        /// this after removing the ports and before removing the interfaces and the controller
        /// itself.
        /// </summary>
        public void DeletePortByParentId(string param)
        {
            log.Debug("删除PROFINET控制器设备网络端口...");

            log.Debug("调用数据库模块删除PROFINET控制器设备网络端口");
            this.ServerClient.CreateRequest("/ProfiNet/CPU/ETH/DeletePortByParentId", param).
                Success
                ((_) =>
                {
                    log.Debug("数据库模块成功删除PROFINET控制器设备网络端口");
                }).
                Error
                ((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET控制器设备网络端口");
                }).Request();

            log.Debug("删除完成");
        }
    }
}
