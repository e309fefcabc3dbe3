/*
 * Exposes one list endpoint under "/Hardware/ProfiNet/Interface/Sub". It forwards its string
 * parameter to the injected module service and returns that service's JArray unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/Hardware/ProfiNet/Interface/Sub")]
    public class DataLinkProfiNetInterfaceSubModuleBHardwareController
    {
        /// <summary>
        /// Nothing in this class assigns this field, so it must be set before GetModuleList runs.
        /// </summary>
        [AppResource("DataLinkProfiNetInterfaceSubModuleBHardwareService")]
        public IDataLinkProfiNetInterfaceSubModuleBHardwareService ModuleService;

        [AppUriAttribute("GetModuleList")]
        public JArray GetModuleList([AppParameterAttribute] string param)
        {
            return ModuleService.GetModuleList(param);
        }
    }
}
