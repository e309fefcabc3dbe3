/*
 * Contract mapping a token to a string, taking a string in a void method, and mapping a string to
 * a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface ILOCETHProtocolService
    {
        string AddProtocol(JToken param);

        void DeleteProtocolList(string param);

        JArray GetProtocolList(string param);
    }
}
