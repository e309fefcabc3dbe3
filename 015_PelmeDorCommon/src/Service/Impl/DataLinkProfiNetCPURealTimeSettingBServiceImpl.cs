/*
 * Asks the database module to remove the time synchronization setting for a parent by passing the
 * caller's string unchanged to "/ProfiNet/CPU/Real/Time/DeleteSettingByParentId".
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
    /// ProfiNet控制器设备时间同步设置数据关联B服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetCPURealTimeSettingBService", Type = typeof(IDataLinkProfiNetCPURealTimeSettingBService))]
    public class DataLinkProfiNetCPURealTimeSettingBServiceImpl : IDataLinkProfiNetCPURealTimeSettingBService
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
        /// 通过父标识删除设置
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteSettingByParentId(string param)
        {
            log.Debug("删除PROFINET控制器设备时间同步设置...");
            log.Debug("调用数据库模块删除PROFINET控制器设备时间同步设置");
            // Errors are only logged by the Error handler, and the method returns nothing that
            // shows whether the delete happened.
            ServerClient.CreateRequest("/ProfiNet/CPU/Real/Time/DeleteSettingByParentId", param)
                .Success(_ => log.Debug("数据库模块成功删除PROFINET控制器设备时间同步设置"))
                .Error(ex => log.Error(ex, "数据库模块未能成功删除PROFINET控制器设备时间同步设置"))
                .Request();
            log.Debug("删除完成");
        }
    }
}
