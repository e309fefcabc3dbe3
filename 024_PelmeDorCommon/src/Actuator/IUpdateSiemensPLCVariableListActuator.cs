/*
 * Declares one list update taking a JSON array; UpdateSiemensPLCVariableListActuatorImpl
 * implements it.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_UPDATEVARIABLELIST命令的执行器接口
    /// </summary>
    public interface IUpdateSiemensPLCVariableListActuator
    { 
        void UpdateVariableList(JArray param);
    }
}
