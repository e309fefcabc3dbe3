/*
 * Allocates groups in the free space of the 64-bit area from MemoryTests.CreateArea, frees one and
 * moves another into the space left behind. Starting layout: A at bit 0 and B at bit 16, 16 bits
 * each, with an 8-bit variable V1 inside B; the test traces how frees, moves and allocations
 * change the absolute addresses.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 060 PelmeDor.Common.Memory.B: groups allocated in the free space of an area, freed and
    /// moved.
    /// </summary>
    public class MemoryBTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp();

        private string Alloc(string root, string dataId, int size) => (string)App.Call("/TMMM/AllocGroup", new JObject { ["DataId"] = dataId, ["ParentId"] = root, ["StorageArea"] = "M3", ["Category"] = "Channel", ["Size"] = size });

        [Fact]
        public void GroupsAreAllocatedFreedAndMovedIntoTheFreedSpace()
        {
            string root = MemoryTests.CreateArea(App);
            string a = Alloc(root, "A", 16);
            string b = Alloc(root, "B", 16);
            string v1 = (string)App.Call("/TMMM/AppendVariable", new JObject { ["DataId"] = "V1", ["ParentId"] = b, ["Size"] = 8 });
            Assert.Equal(16, App.Call("/TMMM/Group/GetAbsoluteAddress", b));

            App.Call("/TMMM/FreeGroup", a);
            Assert.Null(App.Call("/TMMM/GetGroupByDataId", "A"));
            // Freeing A leaves only B's 16 bits used: 64 - 16 = 48 free.
            Assert.Equal(48, App.Call("/Memory/Block/Count/GetTotalFreeSize", root));
            // Past the end of the area: the append of the target space finds the area full.
            App.Call("/TMMM/Group/Move", new JObject { ["BlockId"] = b, ["StartIndex"] = 56 });
            // A start of 56 would end at 72, past 64, so B stays at 16.
            Assert.Equal(16, App.Call("/TMMM/Group/GetAbsoluteAddress", b));
            Assert.True((bool)App.Call("/TMMM/Group/IsMovable", new JObject { ["BlockId"] = b, ["StartIndex"] = 0 }));

            App.Call("/TMMM/Group/Move", new JObject { ["BlockId"] = b, ["StartIndex"] = 0 });

            // B moved into A's old place at 0, and V1, first in B, moves with it.
            Assert.Equal(0, App.Call("/TMMM/Group/GetAbsoluteAddress", b));
            Assert.Equal(0, App.Call("/TMMM/Variable/GetAbsoluteAddress", v1));
            // C takes the 16 bits B left behind, starting at 16.
            Assert.Equal(16, App.Call("/TMMM/Group/GetAbsoluteAddress", Alloc(root, "C", 16)));
            // B and C use 32 of the 64 bits, so 40 does not fit and the allocation gives null.
            Assert.Null(Alloc(root, "D", 40));
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
