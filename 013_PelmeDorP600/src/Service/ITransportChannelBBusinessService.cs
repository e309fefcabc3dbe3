/*
 * Contract with one void method that takes a JSON array rather than a single token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface ITransportChannelBBusinessService
    {
        void UpdateChannelList(JArray param);
    }
}
