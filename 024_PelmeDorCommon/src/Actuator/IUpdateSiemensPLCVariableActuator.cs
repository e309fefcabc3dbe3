/*
 * Declares one variable update taking a JSON token; UpdateSiemensPLCVariableActuatorImpl
 * implements it.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_UPDATEVARIABLE命令的执行器接口
    /// </summary>
    public interface IUpdateSiemensPLCVariableActuator
    { 
        void UpdateVariable(JToken param);
    }
}
