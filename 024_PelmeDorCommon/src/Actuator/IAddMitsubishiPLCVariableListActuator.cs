/*
 * Declares one operation that takes a JSON token and returns a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_ADDVARIABLELIST命令的执行器接口
    /// </summary>
    public interface IAddMitsubishiPLCVariableListActuator
    {
        JArray AddVariableList(JToken param);
    }
}
