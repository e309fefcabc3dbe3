/*
 * Updates a hub's name and description, selecting the hub by its own id or by parent id.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET变量组枢纽映射器
    /// </summary>
    public interface IProfiNetVariableGroupHubMapper
    {
        int UpdateHub(string hubId, string name, string desc);
        int UpdateHubByParentId(string parentId, string name, string desc);
    }
}
