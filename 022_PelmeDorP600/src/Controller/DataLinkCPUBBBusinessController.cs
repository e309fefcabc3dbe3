/*
 * Maps DeleteDevice under /Business/CPU to DataLinkCPUBBBusinessService and passes the string
 * parameter on; nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/Business/CPU")]
    public class DataLinkCPUBBBusinessController
    {

        [AppResource("DataLinkCPUBBBusinessService")]
        public IDataLinkCPUBBBusinessService CPUService;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] string param)
        {
            CPUService.DeleteDevice(param);
        }

    }

}
