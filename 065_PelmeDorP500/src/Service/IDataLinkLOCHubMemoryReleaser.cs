/*
 * Hub release operations: look up the CD, pointer and group ids, free or clear a group, free a
 * pointer, and free IM and QM blocks.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCHubMemoryReleaser
    {
        void FreeGroup(string param);
        string GetCDId();
        string GetPointerId(JToken param);
        string GetGroupId(JToken param);
        void FreePointer(string param);
        void ClearGroup(string param);
        void FreeIMBlock(JToken param);
        void FreeQMBlock(JToken param);
    }
}
