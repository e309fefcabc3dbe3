/*
 * Enriches a submodule token with its groups. GetModule deep-copies the input, reads its Id, and
 * asks the variable-group and argument-group services for lists keyed by that Id. Each list is
 * attached only when it has at least one entry, so a missing key means that service found no
 * groups.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModuleAHardwareService", Type = typeof(IDataLinkProfiNetSubModuleAHardwareService))]
    public class DataLinkProfiNetSubModuleAHardwareServiceImpl : IDataLinkProfiNetSubModuleAHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ProfiNetVariableGroupHardwareService")]
        public IProfiNetVariableGroupHardwareService VariableGroupService;
        [AppResource("ProfiNetArgumentGroupHardwareService")]
        public IProfiNetArgumentGroupHardwareService ArgumentGroupService;

        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET子模块...");
            JToken moduleJToken2 = param.DeepClone();
            // Id is read from the original token. A missing Id gives a null string, which is
            // passed to both group services as it is.
            string idStr = param.Value<string>("Id");

            JArray variableGroupJArray = VariableGroupService.GetGroupList(idStr);
            if (variableGroupJArray != null && variableGroupJArray.Count > 0)
            {
                moduleJToken2["VariableGroupList"] = variableGroupJArray;
            }

            JArray argumentGroupJArray = ArgumentGroupService.GetGroupList(idStr);
            if (argumentGroupJArray != null && argumentGroupJArray.Count > 0)
            {
                moduleJToken2["ArgumentGroupList"] = argumentGroupJArray;
            }

            log.Debug("获取完成");
            return moduleJToken2;
        }
    }
}
