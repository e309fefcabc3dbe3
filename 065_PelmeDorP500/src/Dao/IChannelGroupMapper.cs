/*
 * Updates a group's description by id and returns an integer result.
 */
namespace PelmeDor.P500.Dao
{
    public interface IChannelGroupMapper
    {
        int UpdateGroup(string groupId, string description);
    }
}
