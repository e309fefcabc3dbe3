/*
 * Handles the AddDevice request on the CI510 slave controller path by passing its string
 * parameter, unchanged, to an injected actuator.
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
    public class AddCI510SlaveDeviceActuateController
    {
        /// <summary>
        /// Set by injection from the resource named in the attribute.
        /// </summary>
        [AppResource("AddCI510SlaveDeviceActuator")]
        public IAddCI510SlaveDeviceActuator DeviceRemoter;

        [AppUri("AddDevice")]
        public void AddDevice([AppParameter] string param)
        {
            this.DeviceRemoter.AddDevice(param);
        }
    }
}
