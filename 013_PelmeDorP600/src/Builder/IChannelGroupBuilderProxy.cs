/*
 * Declares a group list query returning a JArray for a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Builder
{
    public interface IChannelGroupBuilderProxy
    {
        JArray GetGroupList(string param);
    }
}
