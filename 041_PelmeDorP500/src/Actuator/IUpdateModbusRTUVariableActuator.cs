/*
 * Contract for the action that replaces a Modbus RTU device's variable list from a JSON parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    /// <summary>
    /// 修改ModbusRTU设备的变量列表的动作 (UpdateModbusRTUVariableListActuateController)
    /// </summary>
    public interface IUpdateModbusRTUVariableActuator
    {
        void UpdateVariableList(JToken param);
    }
}
