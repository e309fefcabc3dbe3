/*
 * Declares fetching a preset JSON token by a reference string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetDataLengthPresetBService
    {
        JToken GetPresetByReference(string param);
    }
}
