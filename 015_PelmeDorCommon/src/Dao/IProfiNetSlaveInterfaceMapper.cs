/*
 * Writes the name, pnId and description of a slave interface, addressed either by its own id or by
 * parent id.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET从站接口映射器
    /// </summary>
    public interface IProfiNetSlaveInterfaceMapper
    {
        int UpdateInterface(string interfaceId, string name, string pnId, string description);
        int UpdateInterfaceByParentId(string parentId, string name, string pnId, string description);
    }
}
