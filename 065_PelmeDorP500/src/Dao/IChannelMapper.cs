/*
 * Updates a channel's type and OPC flag by id and returns an integer.
 */
namespace PelmeDor.P500.Dao
{
    public interface IChannelMapper
    {
        int UpdateChannel(string channelId, string channelType, bool opc);
    }
}
