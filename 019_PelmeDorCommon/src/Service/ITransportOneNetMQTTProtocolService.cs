/*
 * Two contracts, business and service, each exposing the same update of a protocol from JSON.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportOneNetMQTTProtocolBusinessService
    {
        void UpdateProtocol(JToken param);
    }

    public interface ITransportOneNetMQTTProtocolService
    {
        void UpdateProtocol(JToken param);
    }
}
