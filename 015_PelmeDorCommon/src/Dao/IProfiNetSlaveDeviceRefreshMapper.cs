/*
 * Updates only the name and description for the device keyed by deviceId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET从站设备刷新映射器
    /// </summary>
    public interface IProfiNetSlaveDeviceRefreshMapper
    {
        int UpdateDevice(string deviceId, string name, string desc);
    }
}
