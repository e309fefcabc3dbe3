/*
 * Declares the pointer operations the controller forwards to; JSON parameters carry fields named
 * like the entity properties, such as ParentId and DataId.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryBlockPointerService
    {
        string AddPointer(JToken param);

        void AllocPointer(JToken param);

        void FreePointer(string param);

        JToken GetPointerByDataId(JToken param);

        JToken GetFreePointer(JToken param);

        void DeletePointerList(string param);

        void ClearPointerList();
    }
}
