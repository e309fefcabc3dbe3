/*
 * Contract in the P500 namespace for updating a Modbus PLC variable list.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    public interface IUpdateModbusPLCVariableActuator
    {
        void UpdateVariableList(JToken param);
    }
}
