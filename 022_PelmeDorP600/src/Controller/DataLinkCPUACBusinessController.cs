/*
 * Maps AddRemoteDevice under /Business/CPU to DataLinkCPUACBusinessService. The parameter arrives
 * as a JSON token and is passed on as is, and the service's string result is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P600.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Controller
{
    [AppController("/Business/CPU")]
    public class DataLinkCPUACBusinessController
    {

        [AppResource("DataLinkCPUACBusinessService")]
        public IDataLinkCPUACBusinessService CPUService;

        [AppUri("AddRemoteDevice")]
        public string AddRemoteDevice([AppParameter] JToken param)
        {
            return CPUService.AddRemoteDevice(param);
        }

    }

}
