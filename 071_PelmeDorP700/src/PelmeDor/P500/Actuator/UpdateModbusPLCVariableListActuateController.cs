/*
 * Maps the URI UpdateVariableList under /Actuator/PLC/Modbus to the update actuator and passes the
 * JSON parameter through unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/PLC/Modbus")]
    public class UpdateModbusPLCVariableListActuateController
    {
        [AppResource("UpdateModbusPLCVariableActuator")]
        public IUpdateModbusPLCVariableActuator DeviceService;

        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter]JToken param)
        {
            this.DeviceService.UpdateVariableList(param);
        }
    }
}
