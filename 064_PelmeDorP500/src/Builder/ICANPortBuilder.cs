/*
 * Contract that maps a string argument to a Json.NET JArray port list.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface ICANPortBuilder
    {
        JArray GetPortList(string param);
    }
}
