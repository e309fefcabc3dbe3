/*
 * Handles the UpdateDevice request on the CI510 slave controller path by passing its JSON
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
    [AppController("/Actuator/Slave/CI510")]
    public class UpdateCI510SlaveDeviceActuateController
    {
        /// <summary>
        /// Set by injection from the resource named in the attribute.
        /// </summary>
        [AppResource("UpdateCI510SlaveDeviceActuator")]
        public IUpdateCI510SlaveDeviceActuator DeviceRemoter;

        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            this.DeviceRemoter.UpdateDevice(param);
        }

    }
}
