/*
 * Declares adding from two JSON tokens and deleting by a string parameter; neither returns a
 * value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkAliyunMQTTProtocolService
    {
        void AddProtocol(JToken addProtocolParam,
                         JToken protocolJToken);

        void DeleteProtocolByParentId(string param);
    }
}
