/*
 * Declares adding file references, deleting them by list or by data argument, and counting
 * references as an integer.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDFileReferenceService
    {
        string AddReference(JToken param);

        void DeleteReferenceList(string param);

        void DeleteReferenceByDataId(string param);

        int GetReferenceCount(string param);
    }
}
