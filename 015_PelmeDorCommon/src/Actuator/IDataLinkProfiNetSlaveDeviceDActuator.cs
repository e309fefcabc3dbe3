/*
 * Implemented by DataLinkProfiNetSlaveDeviceDActuatorImpl. It takes a string parameter and returns
 * nothing.
 */
namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 删除PROFINET从站设备执行器
    /// </summary>
    public interface IDataLinkProfiNetSlaveDeviceDActuator
    {
        void DeleteDevice(string param);
    }
}
