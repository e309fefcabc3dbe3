/*
 * Refreshes a physical PROFINET sub-module using its hub's name and description. UpdateModule
 * fetches the sub-module by id from the server and stops if it is missing or virtual. It then
 * loads the hub named by the module's ParentId and passes the hub's Name and Description, together
 * with the module token, to the physical sub-module refresh service. Each failure case logs an
 * error and returns without changing anything.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 刷新PROFINET子模块服务B服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetSubModuleRefreshBService",
        Type = typeof(IDataLinkProfiNetSubModuleRefreshBService))]
    public class DataLinkProfiNetSubModuleRefreshBServiceImpl : IDataLinkProfiNetSubModuleRefreshBService
    {
        //a logger
        private static ILogger log = LogManager.GetCurrentClassLogger();

        //a server client
        [AppResource] public IEventServerClient ServerClient;

        //a hub helper
        [AppResource("DataLinkProfiNetSubModuleHubHelper")]
        public IDataLinkProfiNetSubModuleHubHelper HubHelper;

        //a module service
        [AppResource("DataLinkProfiNetPhysicalSubModuleRefreshAService")]
        public IDataLinkProfiNetPhysicalSubModuleRefreshAService ModuleService;

        /// <summary>
        /// 刷新PROFINET子模块
        /// </summary>
        /// <param name="param">参数，DataId(String)对应的子模块</param>
        /// <see cref="ProfiNetSubModule"/>
        public void UpdateModule(string param)
        {
            log.Debug("修改PROFINET子模块...");
            //获取子模块
            log.Debug("调用数据库模块获取需要修改的PROFINET子模块");
            // moduleJToken stays null unless the Success callback receives a JToken.
            JToken moduleJToken = null;
            ServerClient.
                CreateRequest("/ProfiNet/Sub/GetModule", param).
                Success(moduleObject =>
                {
                    log.Debug("数据库模块成功获取需要修改的PROFINET子模块");
                    moduleJToken = moduleObject as JToken;
                }).
                Error(ex => { log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET子模块"); }).
                Request();
            if (moduleJToken == null)
            {
                log.Error("无法获取需要修改的PROFINET子模块");
                log.Debug("修改完成");
                return;
            }

            var isVirtual = moduleJToken.Value<bool>("IsVirtual");
            // Only physical sub-modules are refreshed here; a module marked virtual is rejected
            // before the hub is read.
            if (isVirtual)
            {
                log.Error("不是物理PROFINET子模块，无法被修改");
                log.Debug("修改完成");
                return;
            }

            var parentId = moduleJToken.Value<string>("ParentId");

            // The module's ParentId identifies its hub; if no hub is found, nothing is updated.
            JToken hub = HubHelper.GetHub(parentId);
            if (hub == null)
            {
                log.Error("无法获取PROFINET子模块集线器");
                log.Debug("修改完成");
                return;
            }

            // The hub's Name and Description are forwarded as the slave device name and
            // description that the downstream refresh builds its names from.
            string slaveDeviceName = hub.Value<string>("Name");
            string slaveDeviceDescription = hub.Value<string>("Description");

            JToken updateModuleParam = new JObject();
            updateModuleParam["ParentId"] = parentId;
            updateModuleParam["Name"] = slaveDeviceName;
            updateModuleParam["Description"] = slaveDeviceDescription;

            // The parameter has the ParentId, Name and Description shape that the virtual
            // sub-module refresh also reads from its updateModuleParam.
            ModuleService.UpdateModule(updateModuleParam, moduleJToken);
            log.Debug("修改完成");
        }
    }
}
