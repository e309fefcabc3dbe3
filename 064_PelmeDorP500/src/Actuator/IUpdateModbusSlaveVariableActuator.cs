/*
 * Contract whose single method takes a JToken and returns no value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    public interface IUpdateModbusSlaveVariableActuator
    {
        void UpdateVariableList(JToken param);
    }
}
