/*
 * Deletes a group described by a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkDefaultChannelGroupBService
    {
        void DeleteGroup(JToken param);
    }
}
