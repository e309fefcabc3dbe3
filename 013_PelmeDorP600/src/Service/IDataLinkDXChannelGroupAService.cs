/*
 * Contract whose one method takes a parameter token and a group token and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkDXChannelGroupAService
    {
        string AddGroup(JToken addGroupParam, JToken groupJToken);
    }
}
