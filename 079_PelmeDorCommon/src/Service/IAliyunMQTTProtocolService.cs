/*
 * Declares protocol operations: adding from a JSON token returns a string, updating and deleting
 * by a string return nothing, and lookups by a string return JSON tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IAliyunMQTTProtocolService
    {
        string AddProtocol(JToken param);
        
        void UpdateProtocol(JToken param);

        void DeleteProtocol(string param);

        void DeleteProtocolByParentId(string param);

        JToken GetProtocol(string param);

        JToken GetProtocolByParentId(string param);
    }
}
