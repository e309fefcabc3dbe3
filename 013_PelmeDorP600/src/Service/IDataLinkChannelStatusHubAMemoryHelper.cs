/*
 * Contract whose one method takes a JSON token and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelStatusHubAMemoryHelper
    {
        string AddGroup(JToken param);
    }
}
