/*
 * Manages controller devices under the /CPU controller path by forwarding each action, without
 * checks or changes, to the service bound as CPUService.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Controller
{
    [AppController("/CPU")]
    public class CPUController
    {
        [AppResource("CPUService")]
        public ICPUService CPUService;
        /// <summary>
        /// Passes the whole JToken through and returns whatever string the service gives back.
        /// </summary>
        [AppUri("AddCPU")]
        public string AddCPU([AppParameter]JToken param)
        {
            return CPUService.AddCPU(param);
        }

        [AppUri("UpdateCPU")]
        public void UpdateCPU([AppParameter]JToken param)
        {
            CPUService.UpdateCPU(param);
        }

        /// <summary>
        /// Routed apart from UpdateCPU and handed to a different service method, UpdateIPAddress.
        /// </summary>
        [AppUri("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameter]JToken param)
        {
            CPUService.UpdateIPAddress(param);
        }

        [AppUri("DeleteCPU")]
        public void DeleteCPU([AppParameter]string param)
        {
            CPUService.DeleteCPU(param);
        }

        [AppUri("GetCPU")]
        public JToken GetCPU([AppParameter]string param)
        {
            return CPUService.GetCPU(param);
        }
    }
}
