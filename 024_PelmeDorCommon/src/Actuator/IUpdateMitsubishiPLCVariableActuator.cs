/*
 * Declares one variable update that takes a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_UPDATEVARIABLE命令的执行器接口
    /// </summary>
    public interface IUpdateMitsubishiPLCVariableActuator
    { 
        void UpdateVariable(JToken param);
    }
}
