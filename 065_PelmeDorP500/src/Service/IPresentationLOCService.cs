/*
 * Returns a LOC list or a single LOC for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IPresentationLOCService
    {
        JArray GetLOCList(string param);
        JToken GetLOC(string param);
    }
}
