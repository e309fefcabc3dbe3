/*
 * Declares one list delete taking a JSON array; DeleteSiemensPLCVariableListActuatorImpl
 * implements it.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_DELETEVARIABLELIST命令的执行器接口
    /// </summary>
    public interface IDeleteSiemensPLCVariableListActuator
    { 
        void DeleteVariableList(JArray param);
    }
}
