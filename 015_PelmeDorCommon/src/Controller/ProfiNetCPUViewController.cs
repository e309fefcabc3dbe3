/*
 * Read-only view endpoint GetCPU under "/View/ProfiNet", a path shared with the module view
 * controller. It relays its string parameter to the injected service and returns the service's
 * JToken as is.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/View/ProfiNet")]
    public class ProfiNetCPUViewController
    {
        [AppResource("ProfiNetCPUViewService")]
        public IProfiNetCPUViewService CPUService;

        [AppUriAttribute("GetCPU")]
        public JToken GetCPU([AppParameterAttribute] string param)
        {
            return CPUService.GetCPU(param);
        }
    }
}
