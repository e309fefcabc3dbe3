/*
 * Handles the UpdateVariableList request on the Modbus slave controller path by passing its JSON
 * parameter, unchanged, to an injected variable actuator.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/Slave/Modbus")]
    public class UpdateModbusSlaveVariableListActuateController
    {
        /// <summary>
        /// Set by injection from the resource named in the attribute.
        /// </summary>
        [AppResource("UpdateModbusSlaveVariableActuator")]
        public IUpdateModbusSlaveVariableActuator DeviceService;

        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JToken param)
        {
            this.DeviceService.UpdateVariableList(param);
        }

    }
}
