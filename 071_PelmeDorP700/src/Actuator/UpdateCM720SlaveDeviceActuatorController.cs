/*
 * Routes an update request under the CM720 slave controller path to the actuator injected by name.
 * It passes the JSON token through unchanged and returns nothing.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P700.Actuator
{
    [AppController("/Actuator/Slave/CM720")]
    public class UpdateCM720SlaveDeviceActuatorController
    {
        [AppResource("UpdateCM720SlaveDeviceActuator")]
        public IUpdateCM720SlaveDeviceActuator DeviceRemoter;

        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            DeviceRemoter.UpdateDevice(param);
        }
    }
}
