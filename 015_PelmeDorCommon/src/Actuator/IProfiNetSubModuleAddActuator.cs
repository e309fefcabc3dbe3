/*
 * Implemented by ProfiNetSubModuleAddActuatorImpl, whose AddModule returns the new module id
 * string or null.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 添加PROFINET子模块（IO模块）执行器
    /// </summary>
    public interface IProfiNetSubModuleAddActuator
    {
        string AddModule(JToken param);
    }
}
