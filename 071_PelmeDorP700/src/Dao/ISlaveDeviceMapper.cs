/*
 * Data access contract for deleting a slave device and setting its IP address.
 */
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface ISlaveDeviceMapper
    {
        void DeleteDevice(string param);

        void UpdateIPAddress(string deviceId, string ipAddress);
    }
}
