/*
 * Updates pnName, name and description for the device keyed by deviceId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET从站设备映射器
    /// </summary>
    public interface IProfiNetSlaveDeviceMapper
    {
        int UpdateDevice(string deviceId, string pnName, string name, string desc);
    }
}
