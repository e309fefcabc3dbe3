/*
 * Declares a single delete operation that takes a string and returns nothing.
 */
namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_DELETEDEVICE命令的执行器接口
    /// </summary>
    public interface IDeleteMitsubishiPLCDeviceActuator
    { 
        void DeleteDevice(string param);
    }
}
