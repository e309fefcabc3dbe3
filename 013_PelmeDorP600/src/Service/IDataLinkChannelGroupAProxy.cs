/*
 * Declares a group add from two JSON tokens, returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupAProxy
    {
        string AddGroup(JToken addGroupParam, JToken groupJToken);
    }
}
