/*
 * Routes a delete request under the ModBus slave controller path to the actuator injected by name.
 * It passes the string parameter through unchanged, with no checks.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P700.Actuator
{
    [AppController("/Actuator/Slave/ModBus")]
    public class DeleteModBusSlaveDeviceActuatorController
    {
        [AppResource("DeleteModBusSlaveDeviceActuator")]
        public IDeleteModBusSlaveDeviceActuator DeviceRemoter;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] string param)
        {
            DeviceRemoter.DeleteDevice(param);
        }
    }
}
