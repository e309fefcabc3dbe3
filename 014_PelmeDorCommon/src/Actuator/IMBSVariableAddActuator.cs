/*
 * Contract for adding one MBS variable from JSON, returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// MBS变量添加
    /// </summary>
    public interface IMBSVariableAddActuator
    {
        string AddVariable(JToken param);
    }
}
