/*
 * Serves AddCustomCPUByName under /Business/CPU, the same path and URI the CPU actuator requests,
 * and returns the service's string, which that actuator's success callback discards.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    [AppController("/Business/CPU")]
    public class DataLinkCustomCPUDBusinessController
    {
        [AppResource("DataLinkCustomCPUDBusinessService")]
        public IDataLinkCustomCPUDBusinessService CPUService;

        [AppUri("AddCustomCPUByName")]
        public string AddCustomCPUByName([AppParameter] string param)
        {
            return CPUService.AddCustomCPUByName(param);
        }
    }
}
