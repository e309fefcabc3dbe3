/*
 * Contract for looking up a protocol's JSON record by its parent id.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IOneNetMQTTProtocolBuilder
    {
        JToken GetProtocolByParentId(string param);
    }
}
