/*
 * Declares two paired conversions: Resolve turns an address string into a JToken, and Merge turns
 * a JToken back into a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSAddressResolver
    {
        JToken Resolve(string param);

        string Merge(JToken param);
    }
}
