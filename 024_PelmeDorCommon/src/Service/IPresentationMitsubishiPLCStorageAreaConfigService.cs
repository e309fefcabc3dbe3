/*
 * Declares storage-area config lookups: a parameterless JArray list, and one JToken chosen by a
 * JToken argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationMitsubishiPLCStorageAreaConfigService
    {
        JArray GetAreaList();
        JToken GetAreaByDataType(JToken param);
    }
}
