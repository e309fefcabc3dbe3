/*
 * Declares one operation that maps a string parameter to a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IAliyunMQTTProtocolBuilder
    {
        JToken GetProtocolByParentId(string param);
    }
}
