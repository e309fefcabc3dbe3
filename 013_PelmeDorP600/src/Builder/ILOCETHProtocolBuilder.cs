/*
 * Declares a protocol list query returning a JArray for a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Builder
{
    public interface ILOCETHProtocolBuilder
    {
        JArray GetProtocolList(string param);
    }
}
