/*
 * Renames the system submodule hub under a given parent, then refreshes two groups of submodules
 * under that hub. UpdateHubByParentId fetches the hub by ParentId and sends the new name and
 * description. It then calls the interface submodule B service and the port submodule C service
 * with the hub id as the new parent, in that order. The do/while(false) block runs once; only a
 * missing hub breaks out early.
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
    /// 数据链路层PROFINET系统子模块集线器刷新服务
    /// </summary>
    [AppService(Name = "DataLinkProfiNetSystemSubModuleHubRefreshService", Type = typeof(IDataLinkProfiNetSystemSubModuleHubRefreshService))]
    public class DataLinkProfiNetSystemSubModuleHubRefreshServiceImpl : IDataLinkProfiNetSystemSubModuleHubRefreshService
    {
        /// <summary>
        /// Injected request client for the hub lookup and the hub update.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;     
        /// <summary>
        /// 接口子模块刷新B服务
        /// </summary>
        [AppResource("DataLinkProfiNetInterfaceSubModuleRefreshBService")]
        public IDataLinkProfiNetInterfaceSubModuleRefreshBService InterfaceSubModuleService;
        /// <summary>
        /// 端口子模块刷新C服务
        /// </summary>
        [AppResource("DataLinkProfiNetPortSubModuleRefreshCService")]
        public IDataLinkProfiNetPortSubModuleRefreshCService PortSubModuleService;

        /// <summary>
        /// 按父ID修改集线器
        /// </summary>
        /// <param name="param">{ParentId, Name, Description}</param>
        public void UpdateHubByParentId(JToken param)
        {
            log.Debug("修改PROFINET系统子模块集线器...");
            do
            {
                // Name and Description are used unchanged for the hub and passed on as the base
                // for both submodule groups.
                string parentId = param.Value<string>("ParentId");
                string name = param.Value<string>("Name");
                string description = param.Value<string>("Description");
                log.Debug("调用数据库模块获取需要修改的PROFINET系统子模块集线器");
                JToken hubJToken = null;
                // The parent id is sent as a plain string, not wrapped in a JObject.
                ServerClient.
                    CreateRequest("/ProfiNet/System/Sub/Module/GetHubByParentId", parentId).
                    Success((object hubObject) =>
                    {
                        log.Debug("数据库模块成功获取需要修改的PROFINET系统子模块集线器");
                        hubJToken = hubObject as JToken;
                    }).
                    Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET系统子模块集线器");
                    }).
                    Request();
                // Null covers a failed lookup and a non-JToken result; neither submodule group is
                // touched then.
                if (hubJToken == null)
                {
                    log.Error("无法获取需要修改的PROFINET系统子模块集线器");
                    break;
                }

                string hubId = hubJToken.Value<string>("Id");
                log.Debug("调用数据库模块修改PROFINET系统子模块集线器");
                JToken updateParam = new JObject();
                updateParam["HubId"] = hubId;
                updateParam["Name"] = name;
                updateParam["Description"] = description;
                // A failed update is only logged; both submodule refreshes below still run.
                ServerClient.
                    CreateRequest("/Refresh/ProfiNet/System/Sub/Module/UpdateHub", updateParam).
                    Success((object _) =>
                    {
                        log.Debug("数据库模块成功修改PROFINET系统子模块集线器");
                    }).
                    Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功修改PROFINET系统子模块集线器");
                    }).
                    Request();
                // The hub id becomes the ParentId, so both services list the submodules under this
                // hub; one token object is shared by both calls.
                JToken refreshModuleParam = new JObject();
                refreshModuleParam["ParentId"] = hubId;
                refreshModuleParam["Name"] = name;
                refreshModuleParam["Description"] = description;
                InterfaceSubModuleService.
                    UpdateModuleList(refreshModuleParam);
                // The port list runs second. Each port found there goes through its own update
                // path, and port submodule B skips virtual and fixed ports.
                PortSubModuleService.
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
