/*
 * Declares adding a reference from a JToken and deleting references by a parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSRTUReferenceService
    {
        void AddReference(JToken param);

        void DeleteReferenceByParentId(string param);
    }
}
