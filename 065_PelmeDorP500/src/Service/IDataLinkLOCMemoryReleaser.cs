/*
 * LOC memory release: free a group, look up pointer and group ids, free a pointer, and clear a
 * group by string id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCMemoryReleaser
    {
        void FreeGroup(JToken param);
        string GetPointerId(JToken param);
        void FreePointer(string param);
        string GetGroupId(JToken param);
        void ClearGroup(string param);
    }
}
