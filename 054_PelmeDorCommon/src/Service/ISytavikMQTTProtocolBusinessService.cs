/*
 * Declares an update that takes a JToken and a lookup by a parent id string that returns a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISytavikMQTTProtocolBusinessService
    {
        void UpdateProtocol(JToken param);
        JToken GetProtocolByParentId(string param);
    }
}
