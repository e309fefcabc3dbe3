/*
 * Contract returning ModBus COM ports as a list or single token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Builder
{
    public interface IModBusCOMPortBuilder
    {
        JArray GetPortList(string param);

        JToken GetPort(JToken param);
    }
}
