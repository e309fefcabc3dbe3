/*
 * Deletes every PROFINET interface submodule returned by a view query for the given parameter
 * string. Each returned entry is passed in turn to the injected module service's DeleteModule. If
 * the query fails or its reply is not a non-empty array, nothing is deleted and only the log
 * records it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetInterfaceSubModuleDService", Type = typeof(IDataLinkProfiNetInterfaceSubModuleDService))]
    public class DataLinkProfiNetInterfaceSubModuleDServiceImpl : IDataLinkProfiNetInterfaceSubModuleDService
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource(Name = "DataLinkProfiNetInterfaceSubModuleBService")]
        public IDataLinkProfiNetInterfaceSubModuleBService ModuleService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void DeleteModuleList(string param)
        {
            log.Debug("删除PROFINET接口子模块列表...");

            //获取需要删除的GSD列表
            log.Debug("调用数据库模块获取需要删除的PROFINET接口子模块列表");
            // Starts as null, so a failed request or a reply that is not a JArray leaves it null
            // and the delete loop is skipped.
            JArray moduleJArray = null;
            ServerClient
                .CreateRequest("/View/ProfiNet/Interface/Sub/GetModuleList", param)
                .Success((moduleListObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的PROFINET接口子模块列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的PROFINET接口子模块列表");
                })
                .Request();
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                foreach (JToken moduleJToken in moduleJArray)
                {
                    // Each entry is passed on exactly as the query returned it, so it has to carry
                    // whatever fields DeleteModule reads.
                    ModuleService.DeleteModule(moduleJToken);
                }
            }

            log.Debug("删除完成");
        }
    }
}
