/*
 * Declares CheckPLCAddress, which takes a string, and GetPLCAdderss, which takes a JToken; both
 * return a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISiemensPLCAddressResolver
    {
        JToken CheckPLCAddress(string param);
        JToken GetPLCAdderss(JToken param);
    }
}
