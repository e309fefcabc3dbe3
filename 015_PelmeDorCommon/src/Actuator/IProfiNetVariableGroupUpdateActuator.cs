/*
 * Single-method contract that takes a JSON token and reports the outcome as a bool.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 修改PROFINET变量组执行器
    /// </summary>
    public interface IProfiNetVariableGroupUpdateActuator
    {
        bool UpdateGroup(JToken param);
    }
}
