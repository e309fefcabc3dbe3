/*
 * Implemented by ProfiNetSubModuleUpdateActuatorImpl, which passes the JSON token straight to the
 * business module.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 修改PROFINET子模块（IO模块）执行器
    /// </summary>
    public interface IProfiNetSubModuleUpdateActuator
    {
        void UpdateModule(JToken param);
    }
}
