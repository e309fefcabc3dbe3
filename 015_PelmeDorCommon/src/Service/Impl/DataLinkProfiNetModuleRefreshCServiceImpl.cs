/*
 * Refreshes every PROFINET module under one parent. UpdateModuleList fetches the module list for
 * the parameter's ParentId. It passes each module to the module refresh service, with the
 * unchanged parameter as the source of ParentId, Name and Description, and that service also
 * renames each module's sub-modules.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>  
    /// PROFINET模块列表的刷新实现
    /// </summary>  
    [AppService(Name = "DataLinkProfiNetModuleRefreshCService", Type = typeof(IDataLinkProfiNetModuleRefreshCService))]
    public class DataLinkProfiNetModuleRefreshCServiceImpl : IDataLinkProfiNetModuleRefreshCService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// PROFINET模块刷新服务
        /// </summary>
        [AppResource("DataLinkProfiNetModuleRefreshAService")]
        public IDataLinkProfiNetModuleRefreshAService ModuleService;

        /// <summary>
        /// 修改PROFINET模块列表
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateModuleList(JToken param)
        {
            log.Debug("修改PROFINET模块列表...");

            // 获取父级ID
            string parentId = param.Value<string>("ParentId");
            // 调用数据库模块获取需要修改的PROFINET模块列表
            log.Debug("调用数据库模块获取需要修改的PROFINET模块列表");
            JArray moduleJArray = null;
            // Only ParentId is sent to the list endpoint.
            ServerClient.CreateRequest("/ProfiNet/GetModuleList", parentId)
                .Success((moduleListObject) =>
                {
                    log.Debug("数据库模块成功获取需要修改的PROFINET模块列表");
                    // A reply that is not a JArray becomes null and ends the refresh like a failed
                    // request.
                    moduleJArray = moduleListObject as JArray;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET模块列表");
                }).Request();
            // 向用户详细展示获取PROFINET模块列表或获取PROFINET模块导向头列表失败原因的情况
            if (moduleJArray == null)
            {
                log.Debug("修改完成");
                return;
            }

            // 如果PROFINET模块列表为空的情况
            if (moduleJArray.Count < 1)
            {
                // An empty list ends the refresh without any update and without an error log.
                log.Debug("修改完成");
                return;
            }

            // 遍历PROFINET模块列表
            foreach (JToken moduleJToken in moduleJArray)
            {
                // Modules are updated one by one. A module without a position is skipped inside
                // the called service, and the loop continues.
                ModuleService.UpdateModule(param, moduleJToken);
            }

            log.Debug("修改完成");
        }
    }
}
