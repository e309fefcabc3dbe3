using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    /// <summary>
    /// Uses the "Modbus" spelling that the variable list form sends, unlike the "ModBus" prefix of the
    /// other slave controllers.
    /// </summary>
    [AppController("/Actuator/Slave/Modbus")]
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
