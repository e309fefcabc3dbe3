/*
 * Serves GetCPUTemplate under /Config/CPU/Custom, taking no parameter and returning the template
 * token produced by the CustomCPUConfigService resource.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Controller
{
    [AppController("/Config/CPU/Custom")]
    public class CustomCPUConfigController
    {
        [AppResource("CustomCPUConfigService")]
        public ICustomCPUConfigService CPUService;

        [AppUri("GetCPUTemplate")]
        public JToken GetCPUTemplate()
        {
            return this.CPUService.GetCPUTemplate();
        }
    }
}
