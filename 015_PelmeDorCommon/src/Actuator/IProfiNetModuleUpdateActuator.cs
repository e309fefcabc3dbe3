/*
 * Implemented by ProfiNetModuleUpdateActuatorImpl, which forwards the JSON token to the business
 * module's update request.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 修改PROFINET模块（IO控制器）执行器
    /// </summary>
    public interface IProfiNetModuleUpdateActuator
    {
        void UpdateModule(JToken param);
    }
}
