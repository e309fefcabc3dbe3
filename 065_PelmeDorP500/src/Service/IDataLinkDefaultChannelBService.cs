/*
 * Deletes a default channel list identified by a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkDefaultChannelBService
    {
        void DeleteChannelList(string param);
    }
}
