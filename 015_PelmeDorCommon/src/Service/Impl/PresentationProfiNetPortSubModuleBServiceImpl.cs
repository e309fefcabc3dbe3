/*
 * Returns the display list of PROFINET port submodules for one key. GetModuleList fetches the view
 * rows from the database module by the given string. It runs each row through GetModule, which
 * delegates to PresentationProfiNetPortSubModuleAService, and keeps only the rows that were filled
 * in successfully. An empty result is returned as null rather than as an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetPortSubModuleBService", Type = typeof(IPresentationProfiNetPortSubModuleBService))]
    public class PresentationProfiNetPortSubModuleBServiceImpl : IPresentationProfiNetPortSubModuleBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("PresentationProfiNetPortSubModuleAService")]
        public IPresentationProfiNetPortSubModuleAService ModuleService;

        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET端口子模块列表...");
            JArray presentationModuleJArray = null;
            {
                log.Debug("调用数据库模块获取PROFINET端口子模块列表");
                JArray moduleJArray = null;
                ServerClient
                .CreateRequest("/View/ProfiNet/Port/Sub/GetModuleList", param)
                .Success(moduleListObject =>
                {
                    log.Debug("数据库模块成功获取PROFINET端口子模块列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET端口子模块列表");
                })
                .Request();

                // A failed request, a non-array reply and an empty array all end here with the
                // result still null.
                if (null == moduleJArray)
                {
                    goto End;
                }

                if (0 >= moduleJArray.Count)
                {
                    goto End;
                }

                presentationModuleJArray = new JArray();
                foreach (JToken moduleJToken in moduleJArray)
                {
                    JToken presentationModuleJToken = GetModule(moduleJToken);
                    // Rows whose GSD entry cannot be fetched are dropped, so three rows with one
                    // failed lookup give a list of two.
                    if (null != presentationModuleJToken)
                    {
                        presentationModuleJArray.Add(presentationModuleJToken);
                    }
                }
            }
            End:
            log.Debug("获取完成");
            // If every row was dropped, the empty array becomes null, so callers never receive an
            // empty JArray.
            return null != presentationModuleJArray && 0 < presentationModuleJArray.Count ? presentationModuleJArray : null;
        }

        /// <summary>
        /// Passes the row straight to the A service, which clones it rather than changing it.
        /// </summary>
        public JToken GetModule(JToken param)
        {
            return ModuleService.GetModule(param);
        }
    }
}
