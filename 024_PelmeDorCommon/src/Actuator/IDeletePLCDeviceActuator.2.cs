/*
 * Declares one device delete that takes a string and returns nothing.
 */
namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_DELETEDEVICE命令的执行器接口
    /// </summary>
    public interface IDeletePLCDeviceActuator
    { 
        void DeleteDevice(string param);
    }
}
