/*
 * Declares adding data length references, deleting them by a string data argument, and looking
 * them up singly or by category.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDDataLengthReferenceService
    {
        string AddReference(JToken param);
        void DeleteReferenceByDataId(string param);
        JArray GetReferenceListByCategory(JToken param);
        JToken GetReferenceByDataId(JToken param);
    }
}
