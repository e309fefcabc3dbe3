/*
 * Builds LOC JSON: a list from a string, or one entry from JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface ILOCBuilder
    {
        JArray GetLOCList(string param);
        JToken GetLOC(JToken param);
    }
}
