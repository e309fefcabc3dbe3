/*
 * Default group link: adding from parameters and JSON returns a string, and deleting takes JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkDefaultChannelGroupService
    {
        string AddGroup(JToken addGroupParam, JToken groupJToken);
        void DeleteGroup(JToken param);
    }
}
