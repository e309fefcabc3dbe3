/*
 * Updates a channel's name, OPC flag and description by id and returns an integer.
 */
namespace PelmeDor.P500.Dao
{
    public interface IChannelObserverMapper
    {
        int UpdateChannel(string channelId, string name, bool opc, string description);
    }
}
