/*
 * Contract whose one void method takes a parameter token and a group token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkDXChannelGroupRefreshService
    {
        void UpdateGroup(JToken updateGroupParam, JToken groupJToken);
    }
}
