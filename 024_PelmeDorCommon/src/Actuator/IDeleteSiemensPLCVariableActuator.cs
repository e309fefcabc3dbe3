/*
 * Declares one variable delete taking a string; DeleteSiemensPLCVariableActuatorImpl implements
 * it.
 */
namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_DELETEVARIABLE命令的执行器接口
    /// </summary>
    public interface IDeleteSiemensPLCVariableActuator
    { 
        void DeleteVariable(string param);
    }
}
