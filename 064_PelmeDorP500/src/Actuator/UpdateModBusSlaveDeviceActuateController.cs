/*
 * Handles the UpdateDevice request on the ModBus slave controller path by passing its JSON
 * parameter, unchanged, to an injected update actuator.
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
    public class UpdateModBusSlaveDeviceActuateController
    {
        /// <summary>
        /// Set by injection from the resource named in the attribute.
        /// </summary>
        [AppResource("UpdateModBusSlaveDeviceActuator")]
        public IUpdateModBusSlaveDeviceActuator DeviceRemoter;

        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            this.DeviceRemoter.UpdateDevice(param);
        }

    }
}
