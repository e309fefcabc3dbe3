/*
 * Adds a group from parameters and group JSON and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkDefaultChannelGroupAService
    {
        string AddGroup(JToken addGroupParam, JToken groupJToken);
    }
}
