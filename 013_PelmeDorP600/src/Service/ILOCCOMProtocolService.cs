/*
 * Contract with two void methods, one taking a token and one a string, plus one method mapping a
 * string to a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface ILOCCOMProtocolService
    {
        void AddProtocol(JToken param);

        void DeleteProtocolList(string param);

        JArray GetProtocolList(string param);
    }
}
