/*
 * Forwards the JSON token of an AddCPU request to the injected service. Other controllers shown
 * also use the /Business/CPU path, each with a different URI name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/CPU")]
    public class DataLinkCPUABusinessController
    {

        [AppResource("DataLinkCPUABusinessService")]
        public IDataLinkCPUABusinessService CPUService;

        [AppUri("AddCPU")]
        public void AddCPU([AppParameter] JToken param)
        {
            CPUService.AddCPU(param);
        }

    }

}
