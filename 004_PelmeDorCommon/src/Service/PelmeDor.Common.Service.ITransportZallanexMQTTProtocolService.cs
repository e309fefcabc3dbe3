/*
 * Declares a separate contract that updates a protocol from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportZallanexMQTTProtocolService
    {
        void UpdateProtocol(JToken param);
    }
}
