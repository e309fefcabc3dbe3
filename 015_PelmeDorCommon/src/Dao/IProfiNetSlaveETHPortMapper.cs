/*
 * Updates slave port IP address and subnet mask, or the IP address alone, selecting records by
 * port id or by parent id; unlike the CPU port mapper it has no gateway or sync flag.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET从站-网口映射器
    /// </summary>
    public interface IProfiNetSlaveETHPortMapper
    {
        int UpdatePort(string portId, string ipAddress, string subNetMask);
        int UpdatePortByParentId(string parentId, string ipAddress, string subNetMask);
        int UpdateIPAddress(string portId, string ipAddress);
        int UpdateIPAddressByParentId(string parentId, string ipAddress);
    }
}
