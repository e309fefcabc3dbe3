/*
 * Declares AddReference, which takes a parent id and a data id and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableReferenceAService
    {
        string AddReference(string parentId,string dataId);
    }
}
