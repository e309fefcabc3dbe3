/*
 * Sets only the name on records matched by a parent id string.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET变量组枢纽观察者映射器
    /// </summary>
    public interface IProfiNetVariableGroupHubObserverMapper
    {
        int UpdateNameByParentId(string parentId, string name);
    }
}
