/*
 * Declares a single operation that updates a protocol from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportZallanexMQTTProtocolBusinessService
    {
        void UpdateProtocol(JToken param);
    }
}
