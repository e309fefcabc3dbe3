/*
 * Routes a delete request under the CM720 slave controller path to the actuator injected by name.
 * It hands over the string parameter unchanged and returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P700.Actuator
{
    [AppController("/Actuator/Slave/CM720")]
    public class DeleteCM720SlaveDeviceActuatorController
    {
        [AppResource("DeleteCM720SlaveDeviceActuator")]
        public IDeleteCM720SlaveDeviceActuator DeviceRemoter;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] string param)
        {
            DeviceRemoter.DeleteDevice(param);
        }
    }
}
