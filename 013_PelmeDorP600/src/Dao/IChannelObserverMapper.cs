/*
 * Declares a channel update by id, name, opc flag and description, returning an int.
 */
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    public interface IChannelObserverMapper
    {
        int UpdateChannel(string channelId, string name, bool opc, string desc);
    }
}
