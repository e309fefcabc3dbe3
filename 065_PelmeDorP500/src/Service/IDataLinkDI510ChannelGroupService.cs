/*
 * DI510 group link: adding from parameters and group JSON returns a string, and deleting takes
 * JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkDI510ChannelGroupService
    {
        string AddGroup(JToken addGroupParam, JToken groupJToken);
        void DeleteGroup(JToken param);
    }
}
