/*
 * Declares protocol add, update, delete and get calls, with delete and get each also offered by
 * parent id; add takes JSON and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISytavikMQTTProtocolService
    {
        string AddProtocol(JToken param);
        void UpdateProtocol(JToken param);
        void DeleteProtocol(string param);
        void DeleteProtocolByParentId(string param);
        JToken GetProtocol(string param);
        JToken GetProtocolByParentId(string param);

    }
}
