/*
 * Routes DeleteDevice under /Actuator/Slave/CM710 to the injected delete actuator, passing its
 * string parameter unchanged. The update controller uses the same path with another URI name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P700.Actuator
{
    [AppController("/Actuator/Slave/CM710")]
    public class DeleteCM710SlaveDeviceActuatorController
    {
        [AppResource("DeleteCM710SlaveDeviceActuator")]
        public IDeleteCM710SlaveDeviceActuator DeviceRemoter;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter]string param)
        {
            this.DeviceRemoter.DeleteDevice(param);
        }
    }
}
