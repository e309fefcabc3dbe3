/*
 * Declares storage-area config lookups: a JArray list for a string, and one JToken for a JToken
 * argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCStorageAreaConfigService
    {
        JArray GetAreaList(string param);
        JToken GetAreaByName(JToken param);
    }
}
