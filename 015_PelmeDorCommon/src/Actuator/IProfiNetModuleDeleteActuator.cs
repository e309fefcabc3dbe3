/*
 * Single-method contract that takes a string parameter and returns no value.
 */
namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 删除PROFINET模块（IO控制器）执行器
    /// </summary>
    public interface IProfiNetModuleDeleteActuator
    {
        void DeleteModule(string param);
    }
}
