/*
 * Writes the rate, monitor and autonegotiation settings for the port given by portId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET-CPU-端口映射器
    /// </summary>
    public interface IProfiNetCPUPortMapper
    {
        int UpdatePort(string portId, string transmissionRate, bool monitor, bool enableAutonegotiation);
    }
}
