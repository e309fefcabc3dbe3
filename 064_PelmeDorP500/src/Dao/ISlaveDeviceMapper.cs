/*
 * Data-access contract for slave devices mixing an entity update with id-keyed writes.
 */
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao
{
    public interface ISlaveDeviceMapper
    {
        int Update(SlaveDeviceEntity param);
        void DeleteDevice(string param);
        /// <summary>
        /// Takes two address strings in one call alongside the device id.
        /// </summary>
        void UpdateIPAddress(string deviceId, string ipAddress, string ipAddress2);
    }
}
