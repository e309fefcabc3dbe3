/*
 * Contract for updating a single MBS variable described by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// MBS变量修改
    /// </summary>
    public interface IMBSVariableUpdateActuator
    {
        void UpdateVariable(JToken param);
    }
}
