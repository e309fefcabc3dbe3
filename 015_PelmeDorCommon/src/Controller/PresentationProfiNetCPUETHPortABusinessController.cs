/*
 * Exposes a GetPort endpoint under the /Business/ProfiNet/CPU/ETH route and returns whatever JSON
 * the injected port service produces, with nothing changed in between.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/CPU/ETH")]
    public class PresentationProfiNetCPUETHPortABusinessController
    {
        [AppResource("PresentationProfiNetCPUETHPortABusinessService")]
        public IPresentationProfiNetCPUETHPortABusinessService PortService;

        [AppUri("GetPort")]
        public JToken GetPort()
        {
            return this.PortService.GetPort();
        }
    }
}
