/*
 * Fetches the project's GSD port submodule list for a query string from the event server in a
 * single request. The raw reply is returned when it is a non-empty JArray. A failed request, a
 * non-array reply or an empty array all give null, so callers need only a null check.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET虚拟端口子模块C硬件服务-Impl
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVirtualPortSubModuleCHardwareService", Type = typeof(IDataLinkProfiNetVirtualPortSubModuleCHardwareService))]
    public class DataLinkProfiNetVirtualPortSubModuleCHardwareServiceImpl : IDataLinkProfiNetVirtualPortSubModuleCHardwareService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET虚拟端口子模块
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>PROFINET虚拟端口子模块，没有则返回null</returns>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET虚拟端口子模块列表...");

            JArray moduleJArray = null;

            log.Debug("调用数据库模块获取项目的GSD端口子模块列表");
            // Unlike the D-level submodule services, this does no per-reference expansion; the
            // string param goes straight to the port list endpoint.
            ServerClient.CreateRequest("/Project/GSD/Port/Sub/GetModuleList", param)
                .Success((moduleListObject) =>
                {
                    log.Debug("数据库模块成功获取项目的GSD端口子模块列表");
                    // Assignment happens only in Success. If Error runs instead, only the log is
                    // written and moduleJArray stays null.
                    moduleJArray = moduleListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD端口子模块列表");
                })
                .Request();

            log.Debug("获取完成");
            return moduleJArray != null && moduleJArray.Count > 0 ? moduleJArray : null;
        }
    }
}
