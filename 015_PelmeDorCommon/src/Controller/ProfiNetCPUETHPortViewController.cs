/*
 * Read-only view endpoint under "/View/ProfiNet/CPU/ETH". GetPortByParentId forwards its string
 * parameter to the injected port view service and returns the resulting JToken without changing
 * it.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/View/ProfiNet/CPU/ETH")]
    public class ProfiNetCPUETHPortViewController
    {
        [AppResource("ProfiNetCPUETHPortViewService")]
        public IProfiNetCPUETHPortViewService PortService;

        [AppUriAttribute("GetPortByParentId")]
        public JToken GetPortByParentId([AppParameterAttribute] string param)
        {
            return PortService.GetPortByParentId(param);
        }
    }
}
