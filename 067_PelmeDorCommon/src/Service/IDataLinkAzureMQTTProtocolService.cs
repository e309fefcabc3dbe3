/*
 * Declares client-side calls that add or remove a parent's Azure MQTT protocol over the event bus.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkAzureMQTTProtocolService
    {
        void AddProtocol(JToken addProtocolParam, JToken protocolJToken);

        void DeleteProtocolByParentId(string param);
    }
}
