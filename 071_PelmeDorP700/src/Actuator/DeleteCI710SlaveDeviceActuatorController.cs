/*
 * Routes DeleteDevice under /Actuator/Slave/CI710 to the injected delete actuator, passing its
 * string parameter unchanged. The update controller uses the same path with another URI name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P700.Actuator
{
    [AppController("/Actuator/Slave/CI710")]
    public class DeleteCI710SlaveDeviceActuatorController
    {
        [AppResource("DeleteCI710SlaveDeviceActuator")]
        public IDeleteCI710SlaveDeviceActuator DeviceRemoter;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter]string param)
        {
            this.DeviceRemoter.DeleteDevice(param);
        }
    }
}
