/*
 * Maps the DeleteDevice URI under /Actuator/CPU to the injected actuator service, passing the
 * string parameter through; nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P600.Actuator
{
    [AppController("/Actuator/CPU")]
    public class DataLinkCPUBBActuatorController
    {
        [AppResource("DataLinkCPUBBActuator")]
        public IDataLinkCPUBBActuator CPUService;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] string param)
        {
            CPUService.DeleteDevice(param);
        }
    }
}
