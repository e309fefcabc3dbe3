/*
 * Data access contract for Ethernet ports that changes IP address, enable flag and description,
 * either together or one at a time, with one variant keyed by parent id instead of port id. Every
 * method returns an int.
 */
using System;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface IETHPortMapper
    {
        int UpdatePort(String portId, String ipAddress, bool enable,String desc);

        int UpdateIPAddress(String portId, string ipAddress);

        int UpdateEnable(String portId, bool enable);

        int UpdateIPAddressByParentId(String parentId, string ipAddress);
    }
}
