/*
 * Declares a position name lookup that maps a JSON token to a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Builder
{
    public interface IChannelGroupPositionBuilder
    {
        string GetPositionName(JToken param);
    }
}
