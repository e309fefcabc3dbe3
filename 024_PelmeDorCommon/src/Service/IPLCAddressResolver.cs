/*
 * Declares Check, which takes a string, and GetPLCAddress, which takes a JToken; both return a
 * JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCAddressResolver
    {
        JToken Check(string param);
        JToken GetPLCAddress(JToken param);
    }
}
