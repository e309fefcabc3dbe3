/*
 * Adds numbered pointer slots to device CPU1's M3 area, takes the lowest free one for a data id,
 * looks it up by that id and gives it back. Each call passes the same parent, area and pointer
 * type, which together with OrderNumber or DataId pick the slot.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 066 PelmeDor.Common.Memory.Pointer: numbered pointer slots of a device, taken in order and
    /// given back.
    /// </summary>
    public class MemoryPointerTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp();

        [Fact]
        public void PointerSlotsAreTakenInOrderAndFreed()
        {
            JObject slot = new JObject { ["ParentId"] = "CPU1", ["StorageArea"] = "M3", ["PointerType"] = "ChannelGroup" };
            // Slots are added 2 first, then 1, so the test shows the free slot is chosen by lowest
            // order number and not by order of adding.
            foreach (int order in new[] { 2, 1 })
            {
                JObject add = (JObject)slot.DeepClone();
                add["OrderNumber"] = order;
                App.Call("/TMMM/AddPointer", add);
            }
            JToken first = (JToken)App.Call("/TMMM/GetFreePointer", slot);
            Assert.Equal(1, (int)first["OrderNumber"]);

            App.Call("/TMMM/AllocPointer", new JObject { ["PointerId"] = first["Id"], ["DataId"] = "Group1" });
            Assert.Equal(2, (int)((JToken)App.Call("/TMMM/GetFreePointer", slot))["OrderNumber"]);
            // The lookup key is the slot's parent, area and type plus the data id it was given to.
            JObject key = (JObject)slot.DeepClone();
            key["DataId"] = "Group1";
            Assert.Equal((string)first["Id"], (string)((JToken)App.Call("/TMMM/GetPointerByDataId", key))["Id"]);

            App.Call("/TMMM/FreePointer", (string)first["Id"]);
            // Once freed, slot 1 is the lowest free slot again, and the data id no longer finds
            // it.
            Assert.Equal(1, (int)((JToken)App.Call("/TMMM/GetFreePointer", slot))["OrderNumber"]);
            Assert.Null(App.Call("/TMMM/GetPointerByDataId", key));
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
