/*
 * Declares create, read and delete operations for references; single lookups go by string, by a
 * GSD id token or by an offset token, and deletion works singly or by list.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDReferenceService
    {
        string AddReference(JToken param);

        JArray GetReferenceList(string param);

        JToken GetReference(string param);

        JToken GetReferenceByGSDId(JToken param);

        JToken GetReferenceByOffset(JToken param);

        void DeleteReference(string param);

        void DeleteReferenceList(string param);
    }
}
