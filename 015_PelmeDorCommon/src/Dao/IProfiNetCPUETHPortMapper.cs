/*
 * Updates CPU port address fields by port id or by parent id, in full variants or IP-only
 * variants, each returning an int.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET-CPU-端口映射器
    /// </summary>
    public interface IProfiNetCPUETHPortMapper
    {
        int UpdatePort(string portId, bool syncNetCardAddr, string ipAddress, string subNetMask, string gateway);
        /// <summary>
        /// Takes the same fields as UpdatePort, but the records are selected by parent id.
        /// </summary>
        int UpdatePortByParentId(string parentId, bool syncNetCardAddr, string ipAddress, string subNetMask, string gateway);
        int UpdateIPAddress(string portId, string ipAddress);
        int UpdateIPAddressByParentId(string parentId, string ipAddress);
    }
}
