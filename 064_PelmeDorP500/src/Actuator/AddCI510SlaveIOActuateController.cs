/*
 * Handles the AddIO request on the CI510 slave controller path by passing its JSON parameter,
 * unchanged, to an injected actuator.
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
    public class AddCI510SlaveIOActuateController
    {
        /// <summary>
        /// Set by injection from the resource named in the attribute.
        /// </summary>
        [AppResource("AddCI510SlaveIOActuator")]
        public IAddCI510SlaveIOActuator IORemoter;

        [AppUri("AddIO")]
        public void AddIO([AppParameter] JToken param)
        {
            this.IORemoter.AddIO(param);
        }
    }
}
