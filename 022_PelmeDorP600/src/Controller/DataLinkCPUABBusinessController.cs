/*
 * Maps the AddDeviceByName URI under /Business/CPU to the DataLinkCPUABBusinessService resource
 * and returns the string that service produces for the given name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/Business/CPU")]
    public class DataLinkCPUABBusinessController
    {

        [AppResource("DataLinkCPUABBusinessService")]
        public IDataLinkCPUABBusinessService CPUService;

        [AppUri("AddDeviceByName")]
        public string AddDeviceByName([AppParameter] string param)
        {
            return CPUService.AddDeviceByName(param);
        }

    }

}
