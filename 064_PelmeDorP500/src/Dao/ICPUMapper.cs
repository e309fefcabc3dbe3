/*
 * Data-access contract whose two CPU write methods are keyed by cpuId and return int.
 */
using System;

namespace PelmeDor.P500.Dao
{
    public interface ICPUMapper
    {
        /// <summary>
        /// Takes the name, OPC UA flag and description as separate arguments rather than an entity.
        /// </summary>
        int UpdateCPU(string cpuId, string name, Boolean opcUAEnable, string description);
        int UpdateIPAddress(string cpuId, string ipAddress);
    }
}
