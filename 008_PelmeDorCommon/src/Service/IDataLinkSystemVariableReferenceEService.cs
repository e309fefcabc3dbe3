/*
 * Joins the ReferenceA interface's AddReference with the ReferenceC interface's two-id
 * DeleteReferenceByDataId in one contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableReferenceEService
    {
        string AddReference(string parentId, string dataId);

        void DeleteReferenceByDataId(string parentId, string dataId);
    }
}
