/*
 * Renames an interface IO module and changes its description, keyed by moduleId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET从站接口IO模块刷新映射器
    /// </summary>
    public interface IProfiNetInterfaceSubModuleRefreshMapper
    {
        int UpdateModule(string moduleId, string name, string desc);
    }
}
