/*
 * Data-access contract with three write methods for a port, each keyed by portId.
 */
using System;

namespace PelmeDor.P500.Dao
{
    public interface IETHPortMapper
    {
        /// <summary>
        /// The two update variants take disjoint argument sets: address and check flag versus time,
        /// interval and probes.
        /// </summary>
        int UpdatePort1(string portId, string ipAddress, Boolean check, string description);
        int UpdatePort2(string portId, string time, string intvl, string probes, string description);
        int UpdateEnable(string portId, bool enable);
    }
}
