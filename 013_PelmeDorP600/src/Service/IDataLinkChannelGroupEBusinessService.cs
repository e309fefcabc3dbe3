/*
 * Declares adding a group by name from a JSON token, returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupEBusinessService
    {
        string AddGroupByName(JToken param);
    }
}
