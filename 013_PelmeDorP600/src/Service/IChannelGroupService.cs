/*
 * Declares the channel group operations: add returning a string, update, delete, and single and
 * list lookups.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelGroupService
    {
        string AddGroup(JToken param);

        void UpdateGroup(JToken param);

        void DeleteGroup(string param);

        JToken GetGroup(string param);

        JArray GetGroupList(string param);
    }
}
