/*
 * Declares deletion of a channel list named by a string parameter.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelBService
    {
        void DeleteChannelList(string param);
    }
}
