/*
 * Declares a group update by id, name and description, returning an int.
 */
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    public interface IChannelGroupMapper
    {
        int UpdateGroup(string groupId, string name, string desc);
    }
}
