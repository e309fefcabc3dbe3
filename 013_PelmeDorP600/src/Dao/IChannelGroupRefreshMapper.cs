/*
 * Declares the same group update signature separately, returning an int.
 */
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    public interface IChannelGroupRefreshMapper
    {
        int UpdateGroup(string groupId, string name, string desc);
    }
}
