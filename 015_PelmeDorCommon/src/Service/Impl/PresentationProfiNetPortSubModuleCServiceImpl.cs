/*
 * Returns the display form of a single PROFINET port submodule. GetModule fetches the view row for
 * the given string key from the database module and hands it to
 * PresentationProfiNetPortSubModuleAService, which adds the GSD entry details. Null comes back if
 * either the row or its GSD entry cannot be fetched.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetPortSubModuleCService", Type = typeof(IPresentationProfiNetPortSubModuleCService))]
    public class PresentationProfiNetPortSubModuleCServiceImpl : IPresentationProfiNetPortSubModuleCService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("PresentationProfiNetPortSubModuleAService")]
        public IPresentationProfiNetPortSubModuleAService ModuleService;

        public JToken GetModule(string param)
        {
            log.Debug("获取PROFINET端口子模块...");
            JToken presentationModuleJToken = null;
            {
                log.Debug("调用数据库模块获取PROFINET端口子模块");
                JToken moduleJToken = null;
                ServerClient
                .CreateRequest("/View/ProfiNet/Port/Sub/GetModule", param)
                .Success(moduleObject =>
                {
                    log.Debug("数据库模块成功获取PROFINET端口子模块");
                    moduleJToken = moduleObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET端口子模块");
                })
                .Request();
                
                // The row stays null on an error reply or a reply that is not a JToken, and the
                // step that adds the GSD details is skipped.
                if (null == moduleJToken)
                {
                    log.Error("无法获取PROFINET端口子模块");
                    goto End;
                }

                // The A service returns null when the row's TGSDId entry is not found, and that
                // null is passed back unchanged.
                presentationModuleJToken = ModuleService.GetModule(moduleJToken);
            }
            End:
            log.Debug("获取完成");
            return presentationModuleJToken;
        }
    }
}
