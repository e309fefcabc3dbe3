/*
 * Declares a group add from a JSON token that returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkAIChannelHubAMemoryHelper
    {
        string AddGroup(JToken param);
    }
}
