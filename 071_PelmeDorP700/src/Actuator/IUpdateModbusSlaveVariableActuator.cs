/*
 * Contract for updating a Modbus slave variable list from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    public interface IUpdateModbusSlaveVariableActuator
    {
        void UpdateVariableList(JToken param);
    }
}
