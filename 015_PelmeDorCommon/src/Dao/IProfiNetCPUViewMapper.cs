/*
 * Reads a single CPU view entity for a string parameter.
 */
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET-CPU视图映射器
    /// </summary>
    public interface IProfiNetCPUViewMapper
    {
        ProfiNetCPUViewEntity SelectCPU(string param);
    }
}
