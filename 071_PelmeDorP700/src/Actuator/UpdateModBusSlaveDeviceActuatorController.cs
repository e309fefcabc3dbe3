/*
 * Routes an update request under the ModBus slave controller path to the actuator injected by
 * name. It passes the JSON token through unchanged and returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    [AppController("/Actuator/Slave/ModBus")]
    public class UpdateModBusSlaveDeviceActuatorController
    {
        [AppResource("UpdateModBusSlaveDeviceActuator")]
        public IUpdateModBusSlaveDeviceActuator DeviceRemoter;

        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            DeviceRemoter.UpdateDevice(param);
        }
    }
}
