/*
 * Declares a group update that writes only the name for a data id.
 */
namespace PelmeDor.Common.CALVOMEX.Dao
{
    public interface IGlobalGroupObserverMapper
    {
        int UpdateGroup(string dataId, string name);
    }
}
