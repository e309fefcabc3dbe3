/*
 * Updates the name and description of the system hub keyed by hubId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET系统子模块枢纽刷新映射器
    /// </summary>
    public interface IProfiNetSystemSubModuleHubRefreshMapper
    {
        int UpdateHub(string hubId, string name, string desc);
    }
}
