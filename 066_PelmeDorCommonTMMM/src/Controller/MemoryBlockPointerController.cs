/*
 * Exposes pointer operations as URIs. Each method passes its request parameter unchanged to the
 * pointer service and returns that service's result. Through these calls, pointers are added,
 * bound to a data id, released, looked up by data id, found free, or deleted by parent or all at
 * once.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
    [AppController("/TMMM")]
    public class MemoryBlockPointerController
    {
        /// <summary>
        /// Never assigned in this class; it is filled from the resource named in the attribute,
        /// which is the name the service implementation registers under.
        /// </summary>
        [AppResource("MemoryBlockPointerService")]
        public IMemoryBlockPointerService PointerService;

        [AppUri("AddPointer")]
        public string AddPointer([AppParameter] JToken param)
        {
            return PointerService.AddPointer(param);
        }

        [AppUri("AllocPointer")]
        public void AllocPointer([AppParameter] JToken param)
        {
            PointerService.AllocPointer(param);
        }

        [AppUri("FreePointer")]
        public void FreePointer([AppParameter] string param)
        {
            PointerService.FreePointer(param);
        }

        [AppUri("GetPointerByDataId")]
        public JToken GetPointerByDataId([AppParameter] JToken param)
        {
            return PointerService.GetPointerByDataId(param);
        }

        [AppUri("GetFreePointer")]
        public JToken GetFreePointer([AppParameter] JToken param)
        {
            return PointerService.GetFreePointer(param);
        }

        [AppUri("DeletePointerList")]
        public void DeletePointerList([AppParameter] string param)
        {
            PointerService.DeletePointerList(param);
        }

        [AppUri("ClearPointerList")]
        public void ClearPointerList()
        {
            PointerService.ClearPointerList();
        }
    }
}
