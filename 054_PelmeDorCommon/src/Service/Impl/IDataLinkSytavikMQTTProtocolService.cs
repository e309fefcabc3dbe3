/*
 * Declares protocol add, update, and delete and get by parent id; add takes request, item and
 * template JSON and returns a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    public interface IDataLinkSytavikMQTTProtocolService
    {
        JArray AddProtocol(JToken addProtocolParam, JToken protocolJToken, JToken protocolTemplateJToken);
        void UpdateProtocol(JToken param);
        void DeleteProtocolByParentId(string param);
        JToken GetProtocolByParentId(string param);
        
    }
}
