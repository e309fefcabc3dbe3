/*
 * Declares a single list delete that takes a JSON array and has no return value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_DELETEVARIABLELIST命令的执行器接口
    /// </summary>
    public interface IDeleteMitsubishiPLCVariableListActuator
    { 
        void DeleteVariableList(JArray param);
    }
}
