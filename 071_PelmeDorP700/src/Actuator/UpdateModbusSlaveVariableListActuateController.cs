using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    /// <summary>
    /// Three Modbus controllers share this route prefix; each URI name must stay unique within it.
    /// </summary>
    [AppController("/Actuator/Slave/ModBus")]
    public class UpdateModbusSlaveVariableListActuateController
    {
        [AppResource("UpdateModbusSlaveVariableActuator")]
        public IUpdateModbusSlaveVariableActuator DeviceService;

        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JToken param)
        {
            // The variable list arrives as one JSON token and is passed on unchanged.
            DeviceService.UpdateVariableList(param);
        }
    }
}
