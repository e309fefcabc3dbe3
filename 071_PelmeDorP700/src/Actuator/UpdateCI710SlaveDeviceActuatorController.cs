/*
 * Routes UpdateDevice under /Actuator/Slave/CI710 to the injected update actuator, passing the
 * JSON token parameter through as is rather than a string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    [AppController("/Actuator/Slave/CI710")]
    public class UpdateCI710SlaveDeviceActuatorController
    {
        [AppResource("UpdateCI710SlaveDeviceActuator")]
        public IUpdateCI710SlaveDeviceActuator DeviceRemoter;

        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter]JToken param)
        {
            this.DeviceRemoter.UpdateDevice(param);
        }
    }
}
