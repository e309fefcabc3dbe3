/*
 * Renames the submodule hub under a given parent, then renames every submodule under that hub.
 * UpdateHubByParentId fetches the hub by ParentId and sends its new name and description. It then
 * hands the hub id to the submodule C service, which lists the submodules and updates each one
 * through the virtual or physical path. The do/while(false) block runs once; only a missing hub
 * breaks out early.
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
    /// 数据链路层PROFINET子模块集线器刷新服务
    /// </summary>
    [AppService(Name = "DataLinkProfiNetSubModuleHubRefreshService", Type = typeof(IDataLinkProfiNetSubModuleHubRefreshService))]
    public class DataLinkProfiNetSubModuleHubRefreshServiceImpl : IDataLinkProfiNetSubModuleHubRefreshService
    {
        /// <summary>
        /// Injected request client for the hub lookup and the hub update.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 模块刷新C服务
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleRefreshCService")]
        public IDataLinkProfiNetSubModuleRefreshCService ModuleService;

        /// <summary>
        /// 按父ID修改集线器
        /// </summary>
        /// <param name="param">{ParentId, Name, Description}</param>
        public void UpdateHubByParentId(JToken param)
        {
            log.Debug("修改PROFINET子模块集线器...");
            do
            {
                // Name and Description are used unchanged for the hub and again as the base for
                // its submodules.
                string parentId = param.Value<string>("ParentId");
                string name = param.Value<string>("Name");
                string description = param.Value<string>("Description");
                log.Debug("调用数据库模块获取需要修改的PROFINET子模块集线器");
                JToken hubJToken = null;
                // The parent id is sent as a plain string, not wrapped in a JObject.
                ServerClient.
                    CreateRequest("/ProfiNet/Sub/Module/GetHubByParentId", parentId).
                    Success((object hubObject) =>
                    {
                        log.Debug("数据库模块成功获取需要修改的PROFINET子模块集线器");
                        hubJToken = hubObject as JToken;
                    }).
                    Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET子模块集线器");
                    }).
                    Request();
                // Null covers a failed lookup and a non-JToken result; either way neither the hub
                // nor its submodules are renamed.
                if (hubJToken == null)
                {
                    log.Error("无法获取需要修改的PROFINET子模块集线器");
                    break;
                }

                string hubId = hubJToken.Value<string>("Id");
                log.Debug("调用数据库模块修改PROFINET子模块集线器");
                JToken updateParam = new JObject();
                updateParam["HubId"] = hubId;
                updateParam["Name"] = name;
                updateParam["Description"] = description;
                // A failed update is only logged; the submodule refresh below still runs.
                ServerClient.
                    CreateRequest("/ProfiNet/Sub/Module/UpdateHub", updateParam).
                    Success((object _) =>
                    {
                        log.Debug("数据库模块成功修改PROFINET子模块集线器");
                    }).
                    Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功修改PROFINET子模块集线器");
                    }).
                    Request();
                // The hub id becomes the ParentId, so the submodule list is taken from under this
                // hub, not from under the original parent.
                JToken refreshModuleParam = new JObject();
                refreshModuleParam["ParentId"] = hubId;
                refreshModuleParam["Name"] = name;
                refreshModuleParam["Description"] = description;
                ModuleService.
                    UpdateModuleList(refreshModuleParam);
            } while (false);
            log.Debug("修改完成");
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
