/*
 * Exercises the Position routes through a CommonApp: two slots are registered under one parent,
 * the free one is looked up, allocated to a data id, found again by that id and then freed. Each
 * test class owns its own CommonApp and disposes it, so no state carries over between classes.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 033 PelmeDor.Common.Position: slot positions of a device, allocated and freed.
    /// </summary>
    public class PositionTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp();

        [Fact]
        public void PositionsAreAllocatedAndFreed()
        {
            // The slots are added as 2 then 1, so the expected Slot1 shows the free-slot lookup
            // does not simply return the first slot added.
            foreach (int slot in new[] { 2, 1 })
            {
                App.Call("/Position/AddResource", new JObject { ["ParentId"] = "CPU1", ["Category"] = "Slot", ["Name"] = "Slot" + slot, ["OrderNumber"] = slot });
            }
            JObject slots = new JObject { ["ParentId"] = "CPU1", ["Category"] = "Slot" };
            JToken first = (JToken)App.Call("/Position/GetFreeResource", slots);
            Assert.Equal("Slot1", first.Value<string>("Name"));

            // After this, Slot1 is taken, so the next free lookup must move on to Slot2 and the
            // lookup by DataId must return Slot1's id.
            App.Call("/Position/AllocResource", new JObject { ["ResourceId"] = first["Id"], ["DataId"] = "Module'1" });
            Assert.Equal("Slot2", ((JToken)App.Call("/Position/GetFreeResource", slots)).Value<string>("Name"));
            JToken taken = (JToken)App.Call("/Position/GetResourceByDataId", new JObject { ["ParentId"] = "CPU1", ["DataId"] = "Module'1" });
            Assert.Equal(first["Id"], taken["Id"]);

            // FreeResource takes the id as a bare string, not a JObject. Once Slot1 is freed, both
            // slots are free again, which gives the count of 2.
            App.Call("/Position/FreeResource", first.Value<string>("Id"));
            Assert.Equal(2, ((JArray)App.Call("/Position/GetFreeResourceList", slots)).Count);
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
