/*
 * Updates the name and description of the group keyed by groupId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET变量组刷新映射器
    /// </summary>
    public interface IProfiNetVariableGroupRefreshMapper
    {
        int UpdateGroup(string groupId, string name, string desc);
    }
}
