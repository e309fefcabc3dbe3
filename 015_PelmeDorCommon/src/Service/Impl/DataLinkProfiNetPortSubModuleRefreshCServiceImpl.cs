/*
 * Fetches every port submodule under a parent and passes each one, together with the caller's
 * param, to the port submodule A service. The do/while(false) block runs once. A failed request, a
 * result that is not a JArray or an empty list breaks out with nothing updated.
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
    /// 数据链路层PROFINET端口子模块刷新C服务
    /// </summary>
    [AppService(Name = "DataLinkProfiNetPortSubModuleRefreshCService", Type = typeof(IDataLinkProfiNetPortSubModuleRefreshCService))]
    public class DataLinkProfiNetPortSubModuleRefreshCServiceImpl : IDataLinkProfiNetPortSubModuleRefreshCService
    {
        /// <summary>
        /// Injected request client used for "/ProfiNet/Port/Sub/GetModuleList".
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;   
        /// <summary>
        /// 端口子模块刷新A服务
        /// </summary>
        [AppResource("DataLinkProfiNetPortSubModuleRefreshAService")]
        public IDataLinkProfiNetPortSubModuleRefreshAService ModuleService;

        /// <summary>
        /// 修改模块列表
        /// </summary>
        /// <param name="param">{ParentId}</param>
        public void UpdateModuleList(JToken param)
        {
            log.Debug("修改PROFINET端口子模块列表...");
            do
            {
                string parentId = param.Value<string>("ParentId");
                log.Debug("调用数据库模块获取需要修改的PROFINET端口子模块列表");
                // Only ParentId goes into the request; Name and Description stay in param for the
                // per-module calls.
                JToken updateParam = new JObject();
                updateParam["ParentId"] = parentId;
                JArray moduleJArray = null;
                ServerClient.
                    CreateRequest("/ProfiNet/Port/Sub/GetModuleList", updateParam).
                    Success((object moduleListObject) =>
                    {
                        log.Debug("数据库模块成功获取需要修改的PROFINET端口子模块列表");
                        moduleJArray = moduleListObject as JArray;
                    }).
                    Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET端口子模块列表");
                    }).
                    Request();
                // Null covers both a failed request and a result that is not a JArray.
                if (moduleJArray == null)
                {
                    break;
                }

                // An empty list also ends here, so the loop only runs when at least one module
                // came back.
                if (moduleJArray.Count < 1)
                {
                    break;
                }

                // Modules are updated in list order with the same param object, so all of them
                // share one base name and description.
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
