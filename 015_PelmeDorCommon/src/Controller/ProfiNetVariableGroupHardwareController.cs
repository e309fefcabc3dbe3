/*
 * Exposes GetGroupList under "/Hardware/ProfiNet/Variable". It forwards the string parameter to
 * the injected variable group service and returns its JArray with no checks or changes.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/Hardware/ProfiNet/Variable")]
    public class ProfiNetVariableGroupHardwareController
    {
        [AppResource("ProfiNetVariableGroupHardwareService")]
        public IProfiNetVariableGroupHardwareService GroupService;

        [AppUriAttribute("GetGroupList")]
        public JArray GetGroupList([AppParameterAttribute] string param)
        {
            return GroupService.GetGroupList(param);
        }
    }
}
