/*
 * Implemented by ProfiNetSubModuleDeleteActuatorImpl, which sends the string parameter unchanged
 * as the request payload.
 */
namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 删除PROFINET子模块（IO模块）执行器
    /// </summary>
    public interface IProfiNetSubModuleDeleteActuator
    {
        void DeleteModule(string param);
    }
}
