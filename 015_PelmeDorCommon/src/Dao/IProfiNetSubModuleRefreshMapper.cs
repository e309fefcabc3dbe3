/*
 * Updates the name and description of the sub-module keyed by moduleId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET子模块刷新映射器
    /// </summary>
    public interface IProfiNetSubModuleRefreshMapper
    {
        int UpdateModule(string moduleId, string name, string desc);
    }
}
