/*
 * Declares a channel update by id, name and description, returning an int.
 */
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    public interface IChannelRefreshMapper
    {
        int UpdateChannel(string channelId, string name, string desc);
    }
}
