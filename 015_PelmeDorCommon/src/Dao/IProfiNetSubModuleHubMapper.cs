/*
 * Updates the name and description of the hub keyed by hubId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET子模块枢纽映射器
    /// </summary>
    public interface IProfiNetSubModuleHubMapper
    {
        int UpdateHub(string hubId, string name, string desc);
    }
}
