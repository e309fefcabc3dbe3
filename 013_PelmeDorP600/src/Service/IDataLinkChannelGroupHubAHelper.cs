/*
 * Declares a hub lookup by parent id, returning a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupHubAHelper
    {
        JToken GetHubByParentId(string param);
    }
}
