/*
 * Declares the preset operations: an add that returns a string, separate updates of the input and
 * output length counts, deletion by string or parent id, and lookup by string or parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetDataLengthPresetService
    {
        string AddPreset(JToken param);
        void UpdateInputLengthCount(JToken param);
        void UpdateOutputLengthCount(JToken param);
        void DeletePreset(string param);
        void DeletePresetByParentId(string param);
        JToken GetPreset(string param);
        JToken GetPresetByParentId(string param);
    }
}
