/*
 * Declares a group add from a JSON token, returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupEProxy
    {
        string AddGroup(JToken param);
    }
}
