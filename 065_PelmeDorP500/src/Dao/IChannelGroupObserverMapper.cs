/*
 * Updates a group's name by group id and returns an integer result.
 */
namespace PelmeDor.P500.Dao
{
    public interface IChannelGroupObserverMapper
    {
        int UpdateName(string groupId, string name);
    }
}
