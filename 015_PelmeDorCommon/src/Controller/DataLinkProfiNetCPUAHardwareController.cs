/*
 * Exposes a single lookup under the "/Hardware/ProfiNet" path. The string parameter goes unchanged
 * to the injected CPU service, and its JToken result comes back as is, with no checks here.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/Hardware/ProfiNet")]
    public class DataLinkProfiNetCPUAHardwareController
    {
        [AppResource("DataLinkProfiNetCPUAHardwareServcie")]
        public IDataLinkProfiNetCPUAHardwareServcie CPUService;

        [AppUriAttribute("GetCPUByName")]
        public JToken GetCPUByName([AppParameterAttribute] string param)
        {
            return CPUService.GetCPUByName(param);
        }
    }
}
