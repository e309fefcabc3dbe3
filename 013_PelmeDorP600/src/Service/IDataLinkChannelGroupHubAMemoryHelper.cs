/*
 * Declares adding a pointer from a JSON token, returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupHubAMemoryHelper
    {
        string AddPointer(JToken param);
    }
}
