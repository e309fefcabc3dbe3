/*
 * Maps the AddDeviceByName URI under /Actuator/CPU to the injected actuator service, passing the
 * string parameter through and returning that service's string result unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P600.Actuator
{
    [AppController("/Actuator/CPU")]
    public class DataLinkCPUABActuatorController
    {
        /// <summary>
        /// The resource name matches the Name in DataLinkCPUABActuatorImpl's AppService attribute.
        /// </summary>
        [AppResource("DataLinkCPUABActuator")]
        public IDataLinkCPUABActuator CPUService;

        [AppUri("AddDeviceByName")]
        public string AddDeviceByName([AppParameter] string param)
        {
            return CPUService.AddDeviceByName(param);
        }
    }
}
