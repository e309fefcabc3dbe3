/*
 * Serves two reads under /Hardware/CPU/Custom: GetCPUList returns the whole array from the CPU
 * hardware service, and GetCPU returns the single token that service gives for the string
 * parameter.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Controller
{
    [AppController("/Hardware/CPU/Custom")]
    public class CustomCPUHardwareController
    {
        [AppResource("CustomCPUHardwareService")]
        public ICustomCPUHardwareService CPUService;

        [AppUri("GetCPUList")]
        public JArray GetCPUList()
        {
            return this.CPUService.GetCPUList();
        }

        [AppUri("GetCPU")]
        public JToken GetCPU([AppParameter] string param)
        {
            return this.CPUService.GetCPU(param);
        }
    }
}
