/*
 * Declares adding a reference, which returns a string, and deleting and fetching a reference by
 * parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetDataLengthReferenceService
    {
        string AddReference(JToken param);
        void DeleteReferenceByParentId(string param);
        JToken GetReferenceByParentId(string param);
    }
}
