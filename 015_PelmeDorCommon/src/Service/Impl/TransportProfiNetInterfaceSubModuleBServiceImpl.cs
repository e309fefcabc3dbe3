/*
 * Fetches the stored interface submodules for the given parameter and turns each one into a
 * display record through the injected service's GetModule. Only non-null results are kept. It
 * returns null rather than an empty array when the fetch fails, yields no entries, or every
 * conversion returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetInterfaceSubModuleBService", Type = typeof(ITransportProfiNetInterfaceSubModuleBService))]
    public class TransportProfiNetInterfaceSubModuleBServiceImpl : ITransportProfiNetInterfaceSubModuleBService
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource(Name = "TransportProfiNetInterfaceSubModuleAService")]
        public ITransportProfiNetInterfaceSubModuleAService ModuleService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET接口子模块列表...");

            // Stays null unless the fetched list has entries, so the final check covers both the
            // failed-fetch case and the empty case.
            JArray tModuleJArray = null;
            //调用数据库模块获取PROFINET接口子模块列表
            log.Debug("调用数据库模块获取PROFINET接口子模块列表");
            JArray moduleJArray = null;
            ServerClient
                .CreateRequest("/ProfiNet/Interface/Sub/GetModuleList", param)
                .Success((moduleListObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET接口子模块列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET接口子模块列表");
                })
                .Request();
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                tModuleJArray = new JArray();
                foreach (JToken moduleJToken in moduleJArray)
                {
                    JToken tModuleJToken = ModuleService.GetModule(moduleJToken);
                    // Null results are dropped, so the output can be shorter than the input, and
                    // the remaining entries keep their order.
                    if (tModuleJToken != null)
                    {
                        tModuleJArray.Add(tModuleJToken);
                    }
                }
            }

            log.Debug("获取完成");
            // Callers must handle null here. For example, two fetched entries that both convert to
            // null give null, not an empty array.
            return tModuleJArray != null && tModuleJArray.Count > 0 ? tModuleJArray : null;
        }
    }
}
