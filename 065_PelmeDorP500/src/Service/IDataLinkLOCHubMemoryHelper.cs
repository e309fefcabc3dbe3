/*
 * Hub memory allocation operations: allocate memory, look up the CD, free-pointer and group ids,
 * and allocate a pointer, an IM block and a QM block.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCHubMemoryHelper
    {
        void AllocMemory(string param);
        string GetCDId();
        string GetFreePointerId(JToken param);
        string GetGroupId(JToken param);
        void AllocPointer(JToken param);
        void AllocIMBlock(JToken param);
        void AllocQMBlock(JToken param);
    }
}
