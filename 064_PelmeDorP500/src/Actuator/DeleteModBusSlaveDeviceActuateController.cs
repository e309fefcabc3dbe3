/*
 * Handles the DeleteDevice request on the ModBus slave controller path by passing its string
 * parameter, unchanged, to an injected delete actuator.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/Slave/ModBus")]
    public class DeleteModBusSlaveDeviceActuateController
    {
        /// <summary>
        /// Set by injection from the resource named in the attribute.
        /// </summary>
        [AppResource("DeleteModBusSlaveDeviceActuator")]
        public IDeleteModBusSlaveDeviceActuator DeviceRemoter;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] string param)
        {
            this.DeviceRemoter.DeleteDevice(param);
        }
    }
}
