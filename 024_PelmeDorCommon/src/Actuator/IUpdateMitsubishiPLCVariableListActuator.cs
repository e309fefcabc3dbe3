/*
 * Declares one list update that takes a JSON array and returns nothing to the caller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_UPDATEVARIABLELIST命令的执行器接口
    /// </summary>
    public interface IUpdateMitsubishiPLCVariableListActuator
    { 
        void UpdateVariableList(JArray param);
    }
}
