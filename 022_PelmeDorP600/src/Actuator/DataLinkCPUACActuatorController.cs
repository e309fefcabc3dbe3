/*
 * Maps the AddRemoteDevice URI under /Actuator/CPU to the injected actuator service, passing the
 * JSON parameter through untouched and returning the service's string result as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Actuator
{
    [AppController("/Actuator/CPU")]
    public class DataLinkCPUACActuatorController
    {
        /// <summary>
        /// The resource name matches the Name in DataLinkCPUACActuatorImpl's AppService attribute.
        /// </summary>
        [AppResource("DataLinkCPUACActuator")]
        public IDataLinkCPUACActuator CPUService;

        [AppUri("AddRemoteDevice")]
        public string AddRemoteDevice([AppParameter] JToken param)
        {
            return CPUService.AddRemoteDevice(param);
        }
    }
}
