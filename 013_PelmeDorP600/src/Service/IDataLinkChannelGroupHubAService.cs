/*
 * Declares adding a hub from a JSON token, returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupHubAService
    {
        string AddHub(JToken param);
    }
}
