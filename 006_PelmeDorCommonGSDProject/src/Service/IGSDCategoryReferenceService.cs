/*
 * Declares adding category references from a JToken, deleting a list by string, and looking one up
 * by category.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDCategoryReferenceService
    {
        string AddReference(JToken param);
        void DeleteReferenceList(string param);
        JToken GetReferenceByCategory(JToken param);
    }
}
