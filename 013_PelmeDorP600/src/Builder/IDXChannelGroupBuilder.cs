/*
 * Declares a group lookup that maps one JSON token to another.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Builder
{
    public interface IDXChannelGroupBuilder
    {
        JToken GetGroup(JToken param);
    }
}
