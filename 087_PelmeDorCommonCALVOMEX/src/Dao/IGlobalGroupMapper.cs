/*
 * Declares the group update that writes a name and description for a data id.
 */
namespace PelmeDor.Common.CALVOMEX.Dao
{
    public interface IGlobalGroupMapper
    {
        int UpdateGroup(string dataId, string name, string desc);
    }
}
