/*
 * Declares a lookup by a parent id and a data id that returns a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportSystemVariableReferenceAService
    {
        JToken GetReferenceByDataId(string parentId, string dataId);
    }
}
