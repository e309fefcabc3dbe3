/*
 * Reads a single slave port view entity by parent id string.
 */
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET从站-网口视图映射器
    /// </summary>
    public interface IProfiNetSlaveETHPortViewMapper
    {
        ProfiNetSlaveETHPortViewEntity SelectPortByParentId(string param);
    }
}
