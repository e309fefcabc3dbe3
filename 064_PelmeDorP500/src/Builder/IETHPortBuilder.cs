/*
 * Contract that maps a string argument to a JArray through GetPortList.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface IETHPortBuilder
    {
        JArray GetPortList(string param);
    }
}
