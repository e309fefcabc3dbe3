/*
 * Declares adding value references and reading or deleting them by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDValueReferenceService
    {
        string AddReference(JToken param);

        void DeleteReferenceByParentId(string param);

        JToken GetReferenceByParentId(string param);
    }
}
