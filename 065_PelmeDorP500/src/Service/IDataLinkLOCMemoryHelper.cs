/*
 * LOC memory allocation: allocate a group (string result), find a free pointer id, allocate a
 * pointer, and get a group id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCMemoryHelper
    {
        string AllocGroup(JToken param);
        string GetFreePointerId(JToken param);
        void AllocPointer(JToken param);
        string GetGroupId(JToken param);
    }
}
