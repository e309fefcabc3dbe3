/*
 * Declares fetching a preset as a JSON token from a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetDataLengthPresetAService
    {
        JToken GetPreset(string param);
    }
}
