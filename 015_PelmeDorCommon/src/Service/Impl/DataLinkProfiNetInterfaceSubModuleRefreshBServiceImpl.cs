/*
 * Refreshes every PROFINET interface sub-module under one parent. UpdateModuleList reads ParentId
 * from the parameter and fetches that parent's sub-module list. It then hands each entry, together
 * with the unchanged parameter, to the single sub-module refresh service, which reads ParentId,
 * Name and Description from that parameter.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>  
    /// PROFINET接口子模块的标签列表的刷新实现
    /// </summary>  
    [AppService(Name = "DataLinkProfiNetInterfaceSubModuleRefreshBService", Type = typeof(IDataLinkProfiNetInterfaceSubModuleRefreshBService))]
    public class DataLinkProfiNetInterfaceSubModuleRefreshBServiceImpl : IDataLinkProfiNetInterfaceSubModuleRefreshBService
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
        /// PROFINET接口子模块刷新服务
        /// </summary>
        [AppResource("DataLinkProfiNetInterfaceSubModuleRefreshAService")]
        public IDataLinkProfiNetInterfaceSubModuleRefreshAService ModuleService;

        /// <summary>
        /// 修改PROFINET接口子模块列表
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateModuleList(JToken param)
        {
            log.Debug("修改PROFINET接口子模块列表...");

            // 获取父级ID
            string parentId = param.Value<string>("ParentId");
            // 调用数据库模块获取需要修改的PROFINET接口子模块列表
            log.Debug("调用数据库模块获取需要修改的PROFINET接口子模块列表");
            JArray moduleJArray = null;
            // Only the ParentId string is sent, not the whole parameter.
            ServerClient.CreateRequest("/ProfiNet/Interface/Sub/GetModuleList", parentId)
                .Success((moduleListObject) =>
                {
                    log.Debug("数据库模块成功获取需要修改的PROFINET接口子模块列表");
                    // A reply that is not a JArray leaves moduleJArray null, and the check below
                    // treats that the same as a failed request.
                    moduleJArray = moduleListObject as JArray;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET接口子模块列表");
                }).Request();
            // 向用户详细展示获取PROFINET接口子模块列表或获取PROFINET接口子模块导向头列表失败原因的情况
            if (moduleJArray == null)
            {
                // A failed fetch ends the refresh at Debug level only, because the Error callback
                // has already logged the cause.
                log.Debug("修改完成");
                return;
            }

            // 如果PROFINET接口子模块列表为空的情况
            if (moduleJArray.Count < 1)
            {
                log.Debug("修改完成");
                return;
            }

            // 遍历PROFINET接口子模块列表
            foreach (JToken moduleJToken in moduleJArray)
            {
                // Each sub-module is refreshed on its own. One that has no position is skipped
                // inside the called service without stopping the loop.
                ModuleService.UpdateModule(param, moduleJToken);
            }

            log.Debug("修改完成");
        }
    }
}
