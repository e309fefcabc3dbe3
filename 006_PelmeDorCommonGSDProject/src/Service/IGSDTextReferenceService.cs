/*
 * Declares adding text references, deleting them by a string parent argument, and looking one up
 * by category.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDTextReferenceService
    {
        string AddReference(JToken param);
        void DeleteReferenceByParentId(string param);
        JToken GetReferenceByCategory(JToken param);
    }
}
