/*
 * Updates a group's name and description by id and returns an integer.
 */
namespace PelmeDor.P500.Dao
{
    public interface IChannelGroupRefreshMapper
    {
        int UpdateGroup(string groupId, string name, string desc);
    }
}
