/*
 * Declares one operation that takes a JSON token and returns a string result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_ADDVARIABLE命令的执行器接口
    /// </summary>
    public interface IAddMitsubishiPLCVariableActuator
    {
        string AddVariable(JToken param);
    }
}
