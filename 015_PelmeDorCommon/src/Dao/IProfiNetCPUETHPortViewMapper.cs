/*
 * Reads one CPU port view entity by parent id string.
 */
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET-CPU-端口视图映射器
    /// </summary>
    public interface IProfiNetCPUETHPortViewMapper
    {
        ProfiNetCPUETHPortViewEntity SelectPortByParentId(string param);
    }
}
