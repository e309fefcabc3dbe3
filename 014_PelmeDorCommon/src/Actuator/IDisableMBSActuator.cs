/*
 * Contract for disabling an MBS from a string request parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 禁用MBS
    /// </summary>
    public interface IDisableMBSActuator
    {
        void DisableMBS(string param);
    }
}
