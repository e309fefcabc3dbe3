/*
 * Handles the DeleteDevice request on the CI510 slave controller path by passing its string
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
    [AppController("/Actuator/Slave/CI510")]
    public class DeleteCI510SlaveDeviceActuateController
    {
        /// <summary>
        /// Set by injection from the resource named in the attribute.
        /// </summary>
        [AppResource("DeleteCI510SlaveDeviceActuator")]
        public IDeleteCI510SlaveDeviceActuator DeviceRemoter;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] string param)
        {
            this.DeviceRemoter.DeleteDevice(param);
        }
    }
}
