/*
 * Data access contract for deleting a CPU and setting a device's IP address.
 */
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface ICPUMapper
    {
        void DeleteCPU(string param);

        void UpdateIPAddress(string deviceId, string ipAddress);
    }
}
