/*
 * Data access contract for Ethernet protocols that sets the IP address alone or together with an
 * enable flag, both keyed by protocol id.
 */
using System;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface IETHProtocolMapper
    {

        void UpdateIPAddress(String protocolId, String ipAddress);

        void UpdateIPAddressAndEnable(String protocolId, string ipAddress, bool enableStatus);
    }
}
