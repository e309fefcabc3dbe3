/*
 * Fetches every submodule under a parent and passes each one, with the caller's param, to the
 * submodule A service, which picks the virtual or physical path per module. The submodule hub
 * service calls it with the hub id as ParentId. The do/while(false) block runs once. A failed
 * request, a non-array result or an empty list ends it with nothing updated.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 数据链路层PROFINET子模块刷新C服务
    /// </summary>
    [AppService(Name = "DataLinkProfiNetSubModuleRefreshCService", Type = typeof(IDataLinkProfiNetSubModuleRefreshCService))]
    public class DataLinkProfiNetSubModuleRefreshCServiceImpl : IDataLinkProfiNetSubModuleRefreshCService
    {
        /// <summary>
        /// Injected request client used for "/ProfiNet/Sub/GetModuleList".
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;     
        /// <summary>
        /// PROFINET子模块刷新服务
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleRefreshAService")]
        public IDataLinkProfiNetSubModuleRefreshAService ModuleService;

        /// <summary>
        /// 修改模块列表
        /// </summary>
        /// <param name="param">{ParentId}</param>
        public void UpdateModuleList(JToken param)
        {
            log.Debug("修改PROFINET子模块列表...");
            do
            {
                string parentId = param.Value<string>("ParentId");
                log.Debug("调用数据库模块获取需要修改的PROFINET子模块列表");
                // Only ParentId goes into the request; param keeps Name and Description for the
                // per-module calls.
                JToken updateParam = new JObject();
                updateParam["ParentId"] = parentId;
                JArray moduleJArray = null;
                ServerClient.
                    CreateRequest("/ProfiNet/Sub/GetModuleList", updateParam).
                    Success((object moduleListObject) =>
                    {
                        log.Debug("数据库模块成功获取需要修改的PROFINET子模块列表");
                        moduleJArray = moduleListObject as JArray;
                    }).
                    Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET子模块列表");
                    }).
                    Request();
                // Null covers both a failed request and a result that is not a JArray.
                if (moduleJArray == null)
                {
                    break;
                }

                if (moduleJArray.Count < 1)
                {
                    break;
                }

                // Modules are updated in list order with the same param. A physical module whose
                // position lookup fails returns early in its own service, and the loop carries on
                // with the next one.
                foreach (JToken moduleJToken in moduleJArray)
                {
                    ModuleService.
                        UpdateModule(param, moduleJToken);
                }

            } while (false);
            log.Debug("修改完成");
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
