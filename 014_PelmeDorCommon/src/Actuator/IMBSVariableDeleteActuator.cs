/*
 * Contract for deleting one MBS variable identified by a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// MBS变量删除
    /// </summary>
    public interface IMBSVariableDeleteActuator
    {
        void DeleteVariable(string param);
    }
}
