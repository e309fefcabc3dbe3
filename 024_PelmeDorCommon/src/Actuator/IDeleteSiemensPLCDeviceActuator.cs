/*
 * Declares one device delete taking a string; DeleteSiemensPLCDeviceActuatorImpl implements it.
 */
namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_DELETEDEVICE命令的执行器接口
    /// </summary>
    public interface IDeleteSiemensPLCDeviceActuator
    { 
        void DeleteDevice(string param);
    }
}
