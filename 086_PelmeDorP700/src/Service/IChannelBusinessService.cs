/*
 * Declares one void call that updates channels from a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    public interface IChannelBusinessService
    {
        void UpdateChannelList(JArray param);
    }
}
