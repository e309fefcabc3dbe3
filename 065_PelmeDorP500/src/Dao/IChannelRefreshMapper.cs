/*
 * Updates a channel's name and description by id and returns an integer.
 */
namespace PelmeDor.P500.Dao
{
    public interface IChannelRefreshMapper
    {
        int UpdateChannel(string channelId, string name, string description);
    }
}
