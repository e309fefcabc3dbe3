/*
 * Declares a single variable delete that takes a string and returns nothing.
 */
namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_DELETEVARIABLE命令的执行器接口
    /// </summary>
    public interface IDeleteMitsubishiPLCVariableActuator
    { 
        void DeleteVariable(string param);
    }
}
