/*
 * Contract with one void method that takes a single JSON token parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkDXChannelGroupBService
    {
        void DeleteGroup(JToken param);
    }
}
