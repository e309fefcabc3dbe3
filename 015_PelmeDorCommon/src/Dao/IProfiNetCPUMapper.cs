/*
 * Sets the pnName for the CPU identified by cpuId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET-CPU映射器
    /// </summary>
    public interface IProfiNetCPUMapper
    {
        int UpdateCPU(string cpuId, string pnName);
    }
}
