/*
 * Declares a group lookup that maps one JSON token to another.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Builder
{
    public interface IChannelGroupBuilder
    {
        JToken GetGroup(JToken param);
    }
}
