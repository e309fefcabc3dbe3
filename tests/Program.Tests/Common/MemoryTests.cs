/*
 * Builds controller CPU1's M3 storage area as a 64-bit root block with two 16-bit groups, A at bit
 * 0 and empty, and B at bit 16 holding the 8-bit variable V1. The tests grow a group and follow
 * the blocks after it and the global variable tied to them, refuse growth past the area, look
 * groups up in several ways, and show the blocks in the debug browser. CreateArea is also used by
 * MemoryBTests, and all addresses and sizes are counted in bits.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.GUI;
using TorvoLin;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 061 PelmeDor.Common.Memory: a controller's storage area (a root block of fixed size) holding
    /// groups, which hold variables; absolute addresses in bits.
    /// </summary>
    public class MemoryTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp();
        private readonly string Root, A, B, V1;

        public MemoryTests()
        {
            // The root must exist before groups can name it as their parent.
            Root = CreateArea(App);
            A = (string)App.Call("/TMMM/AppendGroup", new JObject { ["DataId"] = "A", ["ParentId"] = Root, ["StorageArea"] = "M3", ["Category"] = "Channel", ["Size"] = 16 });
            B = (string)App.Call("/TMMM/AppendGroup", new JObject { ["DataId"] = "B", ["ParentId"] = Root, ["StorageArea"] = "M3", ["Category"] = "Channel", ["Size"] = 16 });
            V1 = (string)App.Call("/TMMM/AppendVariable", new JObject { ["DataId"] = "V1", ["ParentId"] = B, ["Size"] = 8 });
        }

        /// <summary>
        /// The controller "CPU1"'s M3 area of 64 bits.
        /// </summary>
        public static string CreateArea(CommonApp app)
        {
            return (string)app.Call("/TMMM/CreateGroup", new JObject { ["DataId"] = "CPU1", ["StorageArea"] = "M3", ["Category"] = "M3", ["Size"] = 64, ["MinSize"] = 64 });
        }

        private JToken Block(string id) => (JToken)App.Call("/Memory/GetBlockById", id);

        [Fact]
        public void AGroupGrowsAndTheGroupsAfterItMoveWithTheirGlobalVariables()
        {
            App.Call("/CALVOMEX/AddGroup", new JObject { ["DataId"] = "G1", ["Name"] = "Channels" });
            // V1 sits at bit 16, which GenerateAddress turns into byte 2 for the global INT.
            JToken address = (JToken)App.Call("/CALVOMEX/GenerateAddress", (int)App.Call("/TMMM/Variable/GetAbsoluteAddress", V1));
            GlobalTests.AddVariable(App, "V1", "Level", "INT", "M3", (int)address["AddrOffset"], 0);
            Assert.Equal(16, App.Call("/TMMM/Group/GetAbsoluteAddress", B));

            // A grows from 16 to 24 bits to hold V2, so B and V1 move up from 16 to 24 and root
            // use becomes 24 + 16 = 40.
            App.Call("/TMMM/AppendVariable", new JObject { ["DataId"] = "V2", ["ParentId"] = A, ["Size"] = 24 });

            Assert.Equal(new[] { 24, 24 }, new[] { (int)Block(A)["Size"], (int)Block(A)["UsedSize"] });
            Assert.Equal(40, (int)Block(Root)["UsedSize"]);
            Assert.Equal(24, App.Call("/TMMM/Group/GetAbsoluteAddress", B));
            Assert.Equal(24, App.Call("/TMMM/Variable/GetAbsoluteAddress", V1));
            // The global variable follows the move: bit 24 is byte 24 / 8 = 3.
            Assert.Equal(3, (int)((JToken)App.Call("/Global/GetVariableByDataId", "V1"))["AddrOffset"]);
        }

        [Fact]
        public void NothingOutgrowsTheStorageArea()
        {
            // V2 would make A 56 bits, and 56 + 16 for B is 72, past 64, so nothing is added.
            Assert.Null(App.Call("/TMMM/AppendVariable", new JObject { ["DataId"] = "V2", ["ParentId"] = A, ["Size"] = 56 }));
            // 40 more bits on top of the 32 in use would also reach 72.
            Assert.Null(App.Call("/TMMM/AppendGroup", new JObject { ["DataId"] = "C", ["ParentId"] = Root, ["Size"] = 40 }));

            Assert.Equal(new[] { 16, 0 }, new[] { (int)Block(A)["Size"], (int)Block(A)["UsedSize"] });
            Assert.Equal(new[] { 64, 32 }, new[] { (int)Block(Root)["Size"], (int)Block(Root)["UsedSize"] });
            Assert.Equal(16, App.Call("/TMMM/Group/GetAbsoluteAddress", B));
            // Free space is 64 - 32 = 32, unchanged by the refused calls.
            Assert.Equal(32, App.Call("/Memory/Block/Count/GetTotalFreeSize", Root));
        }

        [Fact]
        public void GroupsAreFoundByKeyParentAndDataId()
        {
            // A variable in A is given the DataId "B", so the lookups below have to tell groups
            // from variables.
            App.Call("/TMMM/AppendVariable", new JObject { ["DataId"] = "B", ["ParentId"] = A, ["Size"] = 8 });

            Assert.Equal(B, (string)((JToken)App.Call("/TMMM/GetGroupByKey", new JObject { ["DataId"] = "B", ["StorageArea"] = "M3" }))["Id"]);
            Assert.Null(App.Call("/TMMM/GetGroupByKey", new JObject { ["DataId"] = "B", ["StorageArea"] = "I" }));
            Assert.Equal(B, (string)((JToken)App.Call("/TMMM/GetGroupByDataId", "B"))["Id"]);
            Assert.Equal(new[] { A, B }, ((JArray)App.Call("/TMMM/GetGroupListByParentId", Root)).Select(g => (string)g["Id"]));
            // A holds no groups, which gives null rather than an empty array.
            Assert.Null(App.Call("/TMMM/GetGroupListByParentId", A));
            // Only group B is listed for "B": the variable with that DataId is not.
            Assert.Equal(new[] { B }, ((JArray)App.Call("/TMMM/GetGroupListByDataId", "B")).Select(g => (string)g["Id"]));
        }

        [Fact]
        public void TheDebugBrowserShowsTheControllersBlocks()
        {
            // The add-in's explorer, the GUI thread's root control, is on screen in the host.
            System.IntPtr shown = TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI.Handle;
            MemoryDebugBrowserForm browser = App.Bean<MemoryDebugBrowserForm>("MemoryDebugBrowserForm");
            browser.Tag = new JObject { ["Id"] = "CPU1" };
            browser.Show();
            TreeView tree = (TreeView)browser.Controls.Find("treeView", true)[0];
            // The tree fills on another thread, so the loop pumps messages for at most 200 * 10 ms
            // = 2 s until the root node has both groups.
            for (int i = 0; i < 200 && (tree.Nodes.Count == 0 || tree.Nodes[0].Nodes.Count < 2); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            // Each group node is labelled with the block's Id.
            Assert.Equal(new[] { A, B }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            tree.SelectedNode = tree.Nodes[0];
            // The root's used size is A's 16 plus B's 16.
            Assert.Equal("32", browser.Controls.Find("usedSizeTB", true)[0].Text);
            Assert.Single(browser.Controls.Find("usedTP", true)[0].Controls.OfType<MemoryUsedPageControl>());
            browser.Close();

            // Closed while its tree is still loading: the loading thread must not end the program.
            browser = App.Bean<MemoryDebugBrowserForm>("MemoryDebugBrowserForm");
            browser.Tag = new JObject { ["Id"] = "CPU1" };
            browser.Show();
            browser.Close();
            // Pumps messages for about 500 ms, so the loading thread's work runs out while this
            // test is still alive.
            for (int i = 0; i < 50; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
