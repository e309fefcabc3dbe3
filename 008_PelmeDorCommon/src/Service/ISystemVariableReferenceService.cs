/*
 * Declares reference add, delete, single lookup, list and count operations; single-item deletes
 * and reads come keyed either by a string or by a JSON data-id token, list operations take a
 * string, and the count is an int.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISystemVariableReferenceService
    {
        string AddReference(JToken param);

        void DeleteReference(string param);

        void DeleteReferenceByDataId(JToken param);

        void DeleteReferenceList(string param);

        JToken GetReference(string param);

        JToken GetReferenceByDataId(JToken param);

        JArray GetReferenceList(string param);

        int GetReferenceCount(string param);
    }
}
