/*
 * Updates the name and description of the module keyed by moduleId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET模块刷新映射器
    /// </summary>
    public interface IProfiNetModuleRefreshMapper
    {
        int UpdateModule(string moduleId, string name, string desc);
    }
}
