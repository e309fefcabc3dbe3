/*
 * Declares the protocol record operations the controller routes to: add (which returns the new
 * id), update, delete by id or by parent id, and the two lookups.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IAzureMQTTProtocolService
    {
        string AddProtocol(JToken param);
        void UpdateProtocol(JToken param);
        void DeleteProtocol(string param);
        void DeleteProtocolByParentId(string param);
        JToken GetProtocol(string param);
        JToken GetProtocolByParentId(string param);
    }
}
