/*
 * Two contracts, business and service, each exposing the same lookup of a protocol by parent id.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationOneNetMQTTProtocolBusinessService
    {
        JToken GetProtocolByParentId(string param);
    }

    public interface IPresentationOneNetMQTTProtocolService
    {
        JToken GetProtocolByParentId(string param);
    }
}
