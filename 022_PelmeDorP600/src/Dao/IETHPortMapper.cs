/*
 * Declares Ethernet port persistence with typed arguments instead of JSON. It updates a whole
 * port, its IP address, or its enable flag by port id, or the IP address by parent id. Each call
 * returns an int.
 */
namespace PelmeDor.P600.Dao
{
    public interface IETHPortMapper
    {
        int UpdatePort(string portId, string ipAddress, bool active, string desc);

        int UpdateIPAddress(string portId, string ipAddress);

        int UpdateEnable(string portId, bool enable);

        int UpdateIPAddressByParentId(string parentId, string ipAddress);
    }
}
