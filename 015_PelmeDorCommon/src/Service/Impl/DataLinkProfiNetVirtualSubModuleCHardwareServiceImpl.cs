/*
 * Fetches the project's GSD submodule list by sending the string parameter to the
 * /Project/GSD/Sub/GetModuleList request through the event server client.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualSubModuleCHardwareService", Type = typeof(IDataLinkProfiNetVirtualSubModuleCHardwareService))]
    public class DataLinkProfiNetVirtualSubModuleCHardwareServiceImpl : IDataLinkProfiNetVirtualSubModuleCHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET虚拟子模块列表...");
            JArray moduleJArray = null;
            log.Debug("调用数据库模块获取项目的GSD子模块列表");
            // The Success callback stores the reply. A reply that is not a JArray becomes null
            // through the as cast. On Error only a log entry is written, which leaves the local
            // null.
            ServerClient.CreateRequest("/Project/GSD/Sub/GetModuleList", param)
                .Success((object moduleListObject) =>
                {
                    log.Debug("数据库模块成功获取项目的GSD子模块列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD子模块列表");
                })
                .Request();
            log.Debug("获取完成");
            // A failed request, a non-array reply and an empty array all give null.
            if (moduleJArray != null && moduleJArray.Count > 0) return moduleJArray;
            return null;
        }
    }
}
