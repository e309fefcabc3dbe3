/*
 * Returns the JSON token that the injected service's GetCPU produces for the given string. The
 * /Business/CPU path is shared with other controllers that use different URI names.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/CPU")]
    public class PresentationCPUABusinessController
    {

        [AppResource("PresentationCPUABusinessService")]
        public IPresentationCPUABusinessService CPUService;

        [AppUri("GetCPU")]
        public JToken GetCPU([AppParameter] String param)
        {
            return CPUService.GetCPU(param);
        }

    }

}
