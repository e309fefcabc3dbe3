/*
 * Joins the ReferenceA interface's AddReference with the ReferenceB interface's string-based
 * DeleteReferenceList in one contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableReferenceDService
    {
        string AddReference(string parentId, string dataId);
        void DeleteReferenceList(string param);
    }
}
