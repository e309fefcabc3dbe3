/*
 * Presentation reads: a LOC list or one LOC, each by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IPresentationLOCBusinessService
    {
        JArray GetLOCList(string param);
        JToken GetLOC(string param);
    }
}
