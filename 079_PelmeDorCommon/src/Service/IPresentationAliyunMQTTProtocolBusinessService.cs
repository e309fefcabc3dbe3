/*
 * Declares one operation that maps a string parameter to a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationAliyunMQTTProtocolBusinessService
    {
        JToken GetProtocolByParentId(string param);
    }
}
