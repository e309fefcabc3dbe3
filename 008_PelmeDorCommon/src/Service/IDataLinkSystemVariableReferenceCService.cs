/*
 * Declares deleting a reference that is identified by both a parent id and a data id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableReferenceCService
    {
        void DeleteReferenceByDataId(string parentId,string dataId);
    }
}
