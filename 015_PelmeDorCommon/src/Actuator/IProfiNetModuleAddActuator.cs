/*
 * Single-method contract that takes a JSON token and hands back a string result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 添加PROFINET模块（IO控制器）执行器
    /// </summary>
    public interface IProfiNetModuleAddActuator
    {
        string AddModule(JToken param);
    }
}
