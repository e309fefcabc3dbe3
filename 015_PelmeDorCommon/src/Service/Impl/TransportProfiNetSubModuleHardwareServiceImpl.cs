/*
 * Loads one GSD submodule for a string parameter from the /Project/GSD/Sub/GetModule request and
 * turns it into a non-virtual, non-fixed submodule. The copy gets TGSDId from the reply's Id. It
 * also gets the variable and argument groups looked up by that Id, when those lists have entries.
 * If the request fails or its reply is not a JToken, an error is logged and null is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetSubModuleHardwareService", Type = typeof(ITransportProfiNetSubModuleHardwareService))]
    public class TransportProfiNetSubModuleHardwareServiceImpl : ITransportProfiNetSubModuleHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ProfiNetVariableGroupHardwareService")]
        public IProfiNetVariableGroupHardwareService VariableGroupService;
        [AppResource("ProfiNetArgumentGroupHardwareService")]
        public IProfiNetArgumentGroupHardwareService ArgumentGroupService;

        public JToken GetModule(string param)
        {
            log.Debug("获取PROFINET子模块...");
            JToken moduleJToken2 = null;
            log.Debug("调用数据库模块获取项目的GSD子模块");
            JToken moduleJToken = null;
            ServerClient.CreateRequest("/Project/GSD/Sub/GetModule", param)
                .Success((object moduleObject) =>
                {
                    log.Debug("数据库模块成功获取项目的GSD子模块");
                    moduleJToken = moduleObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD子模块");
                })
                .Request();
            // Both the Error callback and a reply that fails the as cast leave moduleJToken null,
            // which lands in this branch.
            if (moduleJToken == null)
            {
                log.Error("无法获取项目的GSD子模块");
            }
            else
            {
                string idStr = moduleJToken.Value<string>("Id");

                // Editing a clone keeps the reply object itself unchanged. The flags written here
                // overwrite any values the reply carried.
                moduleJToken2 = moduleJToken.DeepClone();
                moduleJToken2["TGSDId"] = idStr;
                moduleJToken2["IsVirtual"] = false;
                moduleJToken2["IsFixed"] = false;

                JArray variableGroupJArray = VariableGroupService.GetGroupList(idStr);
                if (variableGroupJArray != null && variableGroupJArray.Count > 0)
                {
                    moduleJToken2["VariableGroupList"] = variableGroupJArray;
                }

                // Both group lookups use the same Id. An empty list leaves its key out rather than
                // storing an empty array.
                JArray argumentGroupJArray = ArgumentGroupService.GetGroupList(idStr);
                if (argumentGroupJArray != null && argumentGroupJArray.Count > 0)
                {
                    moduleJToken2["ArgumentGroupList"] = argumentGroupJArray;
                }
            }

            log.Debug("获取完成");
            return moduleJToken2;
        }
    }
}
