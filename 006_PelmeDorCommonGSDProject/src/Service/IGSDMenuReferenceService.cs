/*
 * Declares adding menu references from a JToken, listing them as a JArray, and deleting a list.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDMenuReferenceService
    {
        string AddReference(JToken param);

        JArray GetReferenceList(string param);

        void DeleteReferenceList(string param);
    }
}
