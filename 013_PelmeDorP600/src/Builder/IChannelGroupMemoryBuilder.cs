/*
 * Declares an address lookup that maps a JSON token to an int.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Builder
{
    public interface IChannelGroupMemoryBuilder
    {
        int GetAddress(JToken param);
    }
}
