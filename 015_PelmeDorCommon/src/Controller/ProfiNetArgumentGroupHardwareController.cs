/*
 * Exposes one list endpoint under "/Hardware/ProfiNet/Argument". GetGroupList passes its string
 * parameter to the injected group service and returns the JArray it gives back, with no validation
 * or reshaping.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/Hardware/ProfiNet/Argument")]
    public class ProfiNetArgumentGroupHardwareController
    {
        [AppResource("ProfiNetArgumentGroupHardwareService")]
        public IProfiNetArgumentGroupHardwareService GroupService;

        [AppUriAttribute("GetGroupList")]
        public JArray GetGroupList([AppParameterAttribute] string param)
        {
            return GroupService.GetGroupList(param);
        }
    }
}
