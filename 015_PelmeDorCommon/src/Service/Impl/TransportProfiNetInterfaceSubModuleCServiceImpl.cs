/*
 * Loads one stored PROFINET interface submodule by the given parameter. If it is found, it is
 * passed to the injected service's GetModule, which adds position and GSD details. A failed
 * request or a reply that is not a JToken is logged as an error and yields null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetInterfaceSubModuleCService", Type = typeof(ITransportProfiNetInterfaceSubModuleCService))]
    public class TransportProfiNetInterfaceSubModuleCServiceImpl : ITransportProfiNetInterfaceSubModuleCService
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource(Name = "TransportProfiNetInterfaceSubModuleAService")]
        public ITransportProfiNetInterfaceSubModuleAService ModuleService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetModule(string param)
        {
            log.Debug("获取PROFINET接口子模块...");

            // Stays null unless the record is found, so null is the not-found result.
            JToken moduleJToken = null;
            //调用数据库模块获取子模块
            log.Debug("调用数据库模块获取PROFINET接口子模块");
            JToken itemJToken = null;
            ServerClient
                .CreateRequest("/ProfiNet/Interface/Sub/GetModule", param)
                .Success((itemObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET接口子模块");
                    itemJToken = itemObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET接口子模块");
                })
                .Request();
            if (itemJToken == null)
            {
                log.Error("无法获取PROFINET接口子模块");
            }
            else
            {
                // The stored record itself is handed on, and whatever that service returns becomes
                // the result.
                moduleJToken = ModuleService.GetModule(itemJToken);
            }

            log.Debug("获取完成");
            return moduleJToken;
        }
    }
}
