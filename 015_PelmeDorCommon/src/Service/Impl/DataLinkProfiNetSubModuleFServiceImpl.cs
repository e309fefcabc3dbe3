/*
 * Deletes every submodule under a parent. The list is read from the view module by parent ID in
 * one request, then each entry is passed on its own to ModuleBService.DeleteModule.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModuleFService", Type = typeof(IDataLinkProfiNetSubModuleFService))]
    public class DataLinkProfiNetSubModuleFServiceImpl : IDataLinkProfiNetSubModuleFService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据库模块 - PROFINET子模块 - 模块B服务
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleBService")]
        public IDataLinkProfiNetSubModuleBService ModuleBService;

        /// <summary>
        /// 删除PROFINET子模块列表
        /// </summary>
        /// <param name="param">父级ID</param>
        public void DeleteModuleList(string param)
        {
            log.Debug("删除PROFINET子模块列表...");

            log.Debug("调用数据库模块获取需要删除的PROFINET子模块列表");
            // Stays null when the lookup fails or the reply is not a JArray. No deletion is then
            // attempted, and only the log shows why.
            JArray moduleJArray = null;
            ServerClient
                    .CreateRequest("/View/ProfiNet/Sub/GetModuleList", param)
                    .Success(moduleListObject =>
                    {
                        log.Debug("数据库模块成功获取需要删除的PROFINET子模块列表");
                        moduleJArray = moduleListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的PROFINET子模块列表");
                    })
                    .Request();

            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                // Each module token is passed exactly as the view module returned it, so
                // DeleteModule gets whatever fields that reply carries. There is one call per
                // module, in list order.
                foreach (JToken module in moduleJArray)
                {
                    ModuleBService.DeleteModule(module);
                }
            }

            log.Debug("删除完成");
        }
    }
}
