/*
 * Refreshes one port submodule. It fetches the submodule, rejects virtual and fixed ports, and
 * hands the rest to the physical port service with the name and description of its system
 * submodule hub. The do/while(false) block runs once. Each break skips the remaining steps and
 * falls through to the final log, so a failed fetch or check leaves the module untouched.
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
    /// 数据链路层PROFINET端口子模块刷新B服务
    /// </summary>
    [AppService(Name = "DataLinkProfiNetPortSubModuleRefreshBService", Type = typeof(IDataLinkProfiNetPortSubModuleRefreshBService))]
    public class DataLinkProfiNetPortSubModuleRefreshBServiceImpl : IDataLinkProfiNetPortSubModuleRefreshBService
    {
        /// <summary>
        /// Injected request client used for the "/ProfiNet/Port/Sub/GetModule" lookup.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 获取系统子模块集线器
        /// </summary>
        [AppResource("DataLinkProfiNetSystemSubModuleHubHelper")]
        public IDataLinkProfiNetSystemSubModuleHubHelper HubHelper;
        /// <summary>
        /// 物理端口子模块刷新A服务
        /// </summary>
        [AppResource("DataLinkProfiNetPhysicalPortSubModuleRefreshAService")]
        public IDataLinkProfiNetPhysicalPortSubModuleRefreshAService ModuleService;

        /// <summary>
        /// 修改模块
        /// </summary>
        /// <param name="param">{ParentId}</param>
        public void UpdateModule(string param)
        {
            log.Debug("修改PROFINET端口子模块...");
            do
            {
                log.Debug("调用数据库模块获取需要修改的PROFINET端口子模块");
                // Stays null if the request fails or its result is not a JToken, and the check
                // below then ends the method.
                JToken moduleJToken = null;
                ServerClient.
                    CreateRequest("/ProfiNet/Port/Sub/GetModule", param).
                    Success((object moduleObject) =>
                    {
                        log.Debug("数据库模块成功获取需要修改的PROFINET端口子模块");
                        moduleJToken = moduleObject as JToken;
                    }).
                    Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET端口子模块");
                    }).
                    Request();
                if (moduleJToken == null)
                {
                    log.Error("无法获取需要修改的PROFINET端口子模块");
                    break;
                }

                // Value<bool> reads a missing or null key as false, so a module without IsVirtual
                // or IsFixed counts as physical and not fixed.
                bool isVirtual = moduleJToken.Value<bool>("IsVirtual");
                if (isVirtual)
                {
                    log.Error("不是物理PROFINET端口子模块，无法被修改");
                    break;
                }


                // Fixed ports are never renamed here, even when physical.
                bool isFixed = moduleJToken.Value<bool>("IsFixed");
                if (isFixed)
                {
                    log.Error("PROFINET固定端口子模块，无法被修改");
                    break;
                }

                // The hub is found through the fetched module's own ParentId, not through the raw
                // param string.
                string parentId = moduleJToken.Value<string>("ParentId");
                JToken hubJToken = HubHelper.GetHub(parentId);
                // A null hub ends the refresh before the port service is called.
                if (hubJToken == null)
                {
                    log.Error("无法获取PROFINET系统子模块集线器");
                    break;
                }

                // The hub's name and description become the base values that the physical port
                // service builds on for this module.
                string hubName = hubJToken.Value<string>("Name");
                string hubDescription = hubJToken.Value<string>("Description");
                // ParentId is passed on so the port service can use it as its parent reference.
                JToken updateModuleParam = new JObject();
                updateModuleParam["ParentId"] = parentId;
                updateModuleParam["Name"] = hubName;
                updateModuleParam["Description"] = hubDescription;
                // moduleJToken goes on exactly as fetched, so the called service sees its Id and
                // other fields as the lookup returned them.
                ModuleService.
                    UpdateModule(updateModuleParam, moduleJToken);

            } while (false);
            log.Debug("修改完成");
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
