/*
 * Contract for enabling an MBS from a string request parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 启用MBS
    /// </summary>
    public interface IEnableMBSActuator
    {
        void EnableMBS(string param);
    }
}
