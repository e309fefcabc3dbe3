/*
 * Maps GetDevice under /Business/CPU to PresentationCPUABusinessService, passing the string
 * parameter on and returning the JSON token that the service builds for it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P600.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Controller
{
    [AppController("/Business/CPU")]
    public class PresentationCPUABusinessController
    {

        [AppResource("PresentationCPUABusinessService")]
        public IPresentationCPUABusinessService CPUService;

        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter] string param)
        {
            return CPUService.GetDevice(param);
        }

    }

}
