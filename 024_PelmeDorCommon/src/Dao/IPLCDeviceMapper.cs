/*
 * Declares two update operations on device records that take plain strings, each returning an int
 * result.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PLC_MITSUBISHI_DEVICE表的访问接口
    /// </summary>
    public interface IPLCDeviceMapper
    {
        int UpdateDevice(string deviceId, string name, string slaveId, string timeout, string description);
        int UpdateDeviceType(string parentId, string deviceType);
    }
}
