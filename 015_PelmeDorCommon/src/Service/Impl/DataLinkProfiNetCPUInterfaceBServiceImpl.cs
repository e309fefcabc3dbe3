/*
 * Asks the database module to delete a ProfiNet controller's interface list by sending the
 * caller's string unchanged to "/ProfiNet/CPU/DeleteInterfaceList" through the event server
 * client.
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
    /// ProfiNet控制器设备接口数据关联B服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetCPUInterfaceBService", Type = typeof(IDataLinkProfiNetCPUInterfaceBService))]
    public class DataLinkProfiNetCPUInterfaceBServiceImpl : IDataLinkProfiNetCPUInterfaceBService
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
        /// 删除接口列表
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteInterfaceList(string param)
        {
            log.Debug("删除PROFINET控制器设备接口列表...");
            log.Debug("调用数据库模块删除PROFINET控制器设备接口列表");
            // The Error handler only logs and the method returns void, so a caller has no way to
            // tell from this call whether the deletion succeeded.
            ServerClient.CreateRequest("/ProfiNet/CPU/DeleteInterfaceList", param)
                .Success(_ => log.Debug("数据库模块成功删除PROFINET控制器设备接口列表"))
                .Error(ex => log.Error(ex, "数据库模块未能成功删除PROFINET控制器设备接口列表"))
                .Request();
            log.Debug("删除完成");
        }
    }
}
