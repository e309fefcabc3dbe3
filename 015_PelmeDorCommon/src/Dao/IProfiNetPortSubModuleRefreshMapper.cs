/*
 * Updates the name and description of the port IO module keyed by moduleId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET从站端口IO模块刷新映射器
    /// </summary>
    public interface IProfiNetPortSubModuleRefreshMapper
    {
        int UpdateModule(string moduleId, string name, string desc);
    }
}
