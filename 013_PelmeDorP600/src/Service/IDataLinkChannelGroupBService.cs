/*
 * Declares a group deletion described by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupBService
    {
        void DeleteGroup(JToken param);
    }
}
