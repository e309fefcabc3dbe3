using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using PelmeDor.P600;
using PelmeDor.P600.GUI;
using Program.Tests.DeviceManager;
using SYRITIALib;
using Xunit;

namespace Program.Tests.P600
{
    /// <summary>
    /// The demo project's Resource1 (processor type P600) in the add-in started in the stand-in host, opened through
    /// the P600 plug-in (022, with 013, 082 and the shared assemblies it scans) from Sytavik\Factory.
    /// </summary>
    public class P600Tests : IDisposable
    {
        private readonly AddInHost Host = new AddInHost("P600");
        private P600TR TR => (P600TR)Host.TR;

        [Fact]
        public void AModuleIsNotAddedAtTheLocalLOCsPosition0()
        {
            string cpuId = null, groupId = "none";
            JToken loc = null;
            TR.ServerClient.CreateRequest("/Business/CPU/AddDeviceByName", "PU620").Success(o => cpuId = o as string).Request();
            TR.ServerClient.CreateRequest("/LOC/GetLOCByParentId", cpuId).Success(o => loc = o as JToken).Request();
            JToken add = new JObject { ["ParentId"] = loc.Value<string>("Id"), ["Name"] = "DI610", ["PositionName"] = "0" };
            TR.ServerClient.CreateRequest("/Business/Channel/AddGroupByName", add).Success(o => groupId = o as string).Request();
            Assert.Null(groupId);
        }

        /// <summary>
        /// A DI610 beside the CPU's own DX610: each module's channel variables stand in the host under names of their own.
        /// </summary>
        [Fact]
        public void ADI610BesideTheDX610KeepsItsOwnChannelVariables()
        {
            JToken loc = Host.Request<JToken>("/LOC/GetLOCByParentId", Host.Request<string>("/Business/CPU/AddDeviceByName", "PU620"));
            Host.Request("/Business/Channel/AddGroupByName", new JObject { ["ParentId"] = loc["Id"], ["Name"] = "DI610", ["PositionName"] = "1" });
            var groups = ((global::Host.HostVariableGroups)Host.Resource.Variables.Groups).List.Cast<global::Host.HostVariableGroup>();
            Assert.Equal(new[] { 16, 8 }, groups.Where(g => g.Name.Contains("610")).Select(g => ((global::Host.HostVariables)g.Variables).List.Count));
        }

        /// <summary>
        /// The MBS node's Enable (its menu's first item) enables the CPU's Modbus slave in the project.
        /// </summary>
        [Fact]
        public void TheMBSNodesEnableEnablesTheModbusSlave()
        {
            string cpuId = null;
            JToken mbs = null;
            TR.ServerClient.CreateRequest("/Business/CPU/AddDeviceByName", "PU620").Success(o => cpuId = o as string).Request();
            P600MBSTreeNode node = TR.AppSession.GetAppBean("P600MBSTreeNode").GetValue<P600MBSTreeNode>();
            // The add-in's explorer, the GUI thread's root control, is on screen in the host.
            IntPtr shown = node.GUIStack.RootGUI.Handle;
            node.Tag = new JObject { ["Id"] = cpuId };
            node.RenderUI();
            var enable = node.ContextMenuStrip.Items[0];
            string text = enable.Text;
            enable.PerformClick();
            // The menu item turns to Disable once the enabling task has ended.
            for (int i = 0; i < 500 && enable.Text == text; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }
            TR.ServerClient.CreateRequest("/MBS/GetMBSByParentId", cpuId).Success(o => mbs = o as JToken).Request();
            Assert.True(mbs.Value<bool>("Enable"));
        }

        [Fact]
        public void TheCatalogueCPUsLOCTakesAnAIModuleWhoseChosenRangeAndModbusSlaveCompile()
        {
            string cpuId = null, groupId = null;
            JToken loc = null;
            JArray channels = null;
            TR.ServerClient.CreateRequest("/Business/CPU/AddDeviceByName", "PU620").Success(o => cpuId = o as string).Request();
            TR.ServerClient.CreateRequest("/LOC/GetLOCByParentId", cpuId).Success(o => loc = o as JToken).Request();
            JToken add = new JObject();
            add["ParentId"] = loc.Value<string>("Id");
            add["Name"] = "AI610";
            add["PositionName"] = "1";
            TR.ServerClient.CreateRequest("/Business/Channel/AddGroupByName", add).Success(o => groupId = o as string).Request();
            TR.ServerClient.CreateRequest("/View/Channel/GetChannelList", groupId).Success(o => channels = o as JArray).Request();
            Assert.Equal(4, channels.Count);
            // Its Edit channels page shows each channel's range by name; channel 1's list left by a click elsewhere keeps its
            // range, channel 0 takes 0-10 V. The channel list form, as its browse page opens it: channel 3's list left
            // likewise, channel 2 takes 0-20 mA.
            JToken group = Host.Request<JArray>("/View/Channel/GetGroupList", loc.Value<string>("Id")).Single(g => g.Value<string>("Id") == groupId);
            var page = Host.Bean<ChannelList2UpdatePageControl>("ChannelList2UpdatePageControl");
            page.Tag = group;
            page.RenderUI();
            new Form { Controls = { page } }.Show();
            DataGridView grid = page.Controls.OfType<DataGridView>().Single();
            Assert.Equal("4-20 mA", grid.Rows[1].Cells[2].FormattedValue);
            Pick(grid, 1, -1);
            Pick(grid, 0, 2);
            // The add-in's explorer, the GUI thread's root control, is on screen in the host.
            _ = page.GUIStack.RootGUI.Handle;
            page.UpdateChannelList();
            var form = Host.Bean<DXChannelList2UpdatePageForm>("DXChannelList2UpdatePageForm");
            form.Tag = group;
            form.Show();
            grid = (DataGridView)form.Controls.Find("dataGridView", true).Single();
            Pick(grid, 3, -1);
            Pick(grid, 2, 0);
            ((Button)form.Controls.Find("saveBtn", true).Single()).PerformClick();
            for (int i = 0; i < 500 && !form.IsDisposed; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }
            // The MBS page's byte order, saved in the Modbus slave's properties, is what the compile writes.
            string mbsId = Host.Request<JToken>("/MBS/GetMBSByParentId", cpuId).Value<string>("Id");
            Host.Request("/MBS/UpdatePropertyByParentId", new JObject { ["ParentId"] = mbsId, ["Byte16Order"] = "0", ["Byte32Order"] = "2", ["Byte64Order"] = "1", ["StringOrder"] = "0", ["StringEncode"] = "1" });

            bool errors = false;
            TR.GetDevice().CompileObserver.OnCompile(Host.Project, SyritiaCompileType.syritiaCtMake, ref errors);
            XElement truboot = XElement.Load(Path.Combine(TR.AppSession.GetAppBean("ResourcePath").GetValue<string>(), "truboot.xml"));
            Assert.Equal(new[] { "3", "2", "1", "2" }, truboot.Descendants("AI").Single().Elements("channel").Select(c => c.Attribute("type").Value));
            // The Modbus slave sits on the CPU's own serial port.
            Assert.Equal("ttymxc1", truboot.Element("MB_SLAVE").Element("COM").Attribute("path").Value);
            Assert.Equal("2", truboot.Element("MB_SLAVE").Element("GROUP").Attribute("byte32_order").Value);
            // Each network port is written under its name, which the decompile reads back.
            Assert.Equal(Host.Request<JArray>("/ETH/GetPortList", cpuId).Select(p => p.Value<string>("Name")), truboot.Elements("ETH").Select(e => (string)e.Attribute("name")));
        }

        /// <summary>
        /// A channel's type is text in the project (its column and the channel pages'): a type that is no number is listed as it is.
        /// </summary>
        [Fact]
        public void AChannelTypeThatIsNoNumberIsListedAsItIs()
        {
            JToken loc = Host.Request<JToken>("/LOC/GetLOCByParentId", Host.Request<string>("/Business/CPU/AddDeviceByName", "PU620"));
            string groupId = Host.Request<string>("/Business/Channel/AddGroupByName", new JObject { ["ParentId"] = loc["Id"], ["Name"] = "AI610", ["PositionName"] = "1" });
            string channelId = Host.Request<JArray>("/View/Channel/GetChannelList", groupId)[0].Value<string>("Id");
            Host.Request("/Business/Channel/UpdateChannelList", new JArray { new JObject { ["ChannelId"] = channelId, ["ChannelType"] = "Demo", ["OPC"] = false } });
            Assert.Equal("Demo", Host.Request<JArray>("/View/Channel/GetChannelList", groupId)[0].Value<string>("ChannelType"));
        }

        /// <summary>
        /// A module (the CPU's DX610, and an AI610) moved to a position that can't be found keeps the one it holds.
        /// </summary>
        [Fact]
        public void AModuleMovedToAPositionThatIsNotFoundKeepsItsOwn()
        {
            string locId = Host.Request<JToken>("/LOC/GetLOCByParentId", Host.Request<string>("/Business/CPU/AddDeviceByName", "PU620")).Value<string>("Id");
            Host.Request("/Business/Channel/AddGroupByName", new JObject { ["ParentId"] = locId, ["Name"] = "AI610", ["PositionName"] = "1" });
            JArray groups = Host.Request<JArray>("/View/Channel/GetGroupList", locId);
            foreach (JToken group in groups)
                Host.Request("/Business/Channel/UpdateGroup", new JObject { ["GroupId"] = group["Id"], ["PositionId"] = "none", ["PositionName"] = "" });
            Assert.Equal(groups.Select(g => g.Value<string>("PositionId")), Host.Request<JArray>("/View/Channel/GetGroupList", locId).Select(g => g.Value<string>("PositionId")));
        }

        /// <summary>
        /// The CPU's DX610 moved to another slot: its input and output channels are renamed after the group's new name.
        /// </summary>
        [Fact]
        public void ADXModuleMovedToAnotherSlotRenamesItsChannels()
        {
            string locId = Host.Request<JToken>("/LOC/GetLOCByParentId", Host.Request<string>("/Business/CPU/AddDeviceByName", "PU620")).Value<string>("Id");
            JToken dx = Host.Request<JArray>("/View/Channel/GetGroupList", locId).Single();
            JToken slot = Host.Request<JArray>("/Config/Channel/Group/GetPositionList", locId).First(p => p.Value<string>("Id") != dx.Value<string>("PositionId"));
            Host.Request("/Business/Channel/UpdateGroup", new JObject { ["GroupId"] = dx["Id"], ["PositionId"] = slot["Id"], ["PositionName"] = "" });
            string name = Host.Request<JArray>("/View/Channel/GetGroupList", locId).Single().Value<string>("Name");
            Assert.All(Host.Request<JArray>("/View/Channel/GetChannelList", dx.Value<string>("Id")), c => Assert.StartsWith(name + "_CH", c.Value<string>("Name")));
        }

        /// <summary>
        /// The CPU's Serial ports page: a first edit on the fresh page, its list left without a pick, keeps the data bits.
        /// </summary>
        [Fact]
        public void TheSerialPortsPageKeepsTheDataBitsThroughAFirstEdit()
        {
            Host.Request("/Business/CPU/AddDeviceByName", "PU620");
            var form = Host.Bean<COMPortUpdatePageForm>("COMPortUpdatePageForm");
            form.Tag = Host.Request<JToken>("/CPU/GetDevice");
            form.Show();
            var grid = (DataGridView)form.Controls.Find("dataGridView", true).Single();
            grid.CurrentCell = grid.Rows[0].Cells[3];
            grid.BeginEdit(false);
            grid.CurrentCell = grid.Rows[0].Cells[0];
            Assert.Equal("8", grid.Rows[0].Cells[3].Value);
        }

        [Fact]
        public void ADeviceScannedOnTheChosenCardIsAddedAsTheResourcesCPU()
        {
            using (var device = new StandInDevice("PU620:press-left"))
            {
                JArray cards = null, scanned = null;
                TR.ServerClient.CreateRequest("/TDCP/NetworkCard/GetCardList", null).Success(o => cards = o as JArray).Request();
                JToken scan = new JObject();
                scan["NetworkCardId"] = cards.Single(c => c.Value<string>("Name") == device.Card)["NetworkCardId"];
                scan["ShowUI"] = false;
                TR.ServerClient.CreateRequest("/Remoter/ScanDevice", scan).Request();
                for (int wait = 0; wait < 50 && (scanned == null || scanned.Count == 0); wait++)
                {
                    Thread.Sleep(100);
                    TR.ServerClient.CreateRequest("/Remoter/DeviceScanner/GetCPUList", null).Success(o => scanned = o as JArray).Request();
                }
                Assert.Equal(device.Addresses[0], scanned.Single().Value<string>("IPAddress"));
                TR.ServerClient.CreateRequest("/Business/CPU/AddRemoteDevice", scanned.Single()).Request();
                JToken cpu = null;
                TR.ServerClient.CreateRequest("/CPU/GetDevice", null).Success(o => cpu = o as JToken).Request();
                Assert.Equal("press-left", cpu.Value<string>("Name"));
            }
        }

        [Fact]
        public void TheChosenHardwareVersionIsTheCatalogueTheCPUsAreListedFrom()
        {
            JArray cpus = null;
            TR.ServerClient.CreateRequest("/Hardware/SelectVersion", "V9").Request();
            TR.ServerClient.CreateRequest("/Hardware/CPU/GetDeviceList", null).Success(o => cpus = o as JArray).Request();
            Assert.Null(cpus);
            TR.ServerClient.CreateRequest("/Hardware/SelectVersion", "V1").Request();
            TR.ServerClient.CreateRequest("/Hardware/CPU/GetDeviceList", null).Success(o => cpus = o as JArray).Request();
            Assert.Contains("PU620", cpus.Values<string>());
        }

        [Fact]
        public void AnUnknownCatalogueEntryIsRefused()
        {
            object id = null;
            TR.ServerClient.CreateRequest("/Business/CPU/AddDeviceByName", "PU999").Success(o => id = o).Error(ex => { }).Request();
            Assert.True(string.IsNullOrEmpty(id as string));
            Assert.Null(TR.GetDevice());
        }

        public void Dispose()
        {
            Host.Dispose();
        }

        /// <summary>
        /// Opens a row's channel type list and picks an item (-1: none), then clicks elsewhere.
        /// </summary>
        private static void Pick(DataGridView grid, int row, int item)
        {
            grid.CurrentCell = grid.Rows[row].Cells[2];
            grid.BeginEdit(true);
            if (item >= 0) ((ComboBox)grid.EditingControl).SelectedIndex = item;
            grid.CurrentCell = grid.Rows[row].Cells[0];
        }

        /// <summary>
        /// The project's P600 database when a newer template is installed over it.
        /// </summary>
        public class DataSource
        {
            [Fact]
            public void AProjectDatabaseThatCannotBeBackedUpIsNotOverwritten()
            {
                string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                string template = Path.Combine(dir, "Data", "Projects", "P600"), project = Path.Combine(dir, "Resource", "Sytavik", "P600");
                Directory.CreateDirectory(Path.Combine(template, "2"));
                Directory.CreateDirectory(Path.Combine(project, "2"));
                File.WriteAllText(Path.Combine(template, "Version.ini"), "[Version]\nVersion=2\n");
                File.WriteAllText(Path.Combine(template, "2", "P600.db"), "template");
                File.WriteAllText(Path.Combine(project, "2", "P600.db"), "project");
                // A file stands where the BackUp folder would be made.
                File.WriteAllText(Path.Combine(project, "BackUp"), "");
                try
                {
                    new P600DataSourceFactoryImpl { StaticDataPath = Path.Combine(dir, "Data"), ResourcePath = Path.Combine(dir, "Resource") }.Initialization();
                    Assert.Equal("project", File.ReadAllText(Path.Combine(project, "2", "P600.db")));
                }
                finally
                {
                    Directory.Delete(dir, true);
                }
            }
        }

        /// <summary>
        /// The host's express edition, whose add-in is told of a new variable (of its first resource, Resource1).
        /// </summary>
        public class Express
        {
            [Fact]
            public void AVariablePastedUnderANameTheAddInHoldsIsRefused()
            {
                using (var host = new AddInHost("P600", isExpress: true))
                {
                    AddInHost.Request(((P600TR)host.TR).ServerClient, "/Business/CPU/AddDeviceByName", "PU620");
                    var copied = (Host.HostVariable)host.Resource.Variables.Item("A00_DX610_00_CHI01");
                    var group = (Host.HostVariableGroup)copied.Group;
                    Assert.Single(Common.SystemVariablesTests.AnswerMessageBoxes(() => Assert.Null(host.Application.AddVariable(group, "A00_DX610_00_CHQ00", "BOOL", "%IX0.9", copied))));
                    Assert.NotNull(host.Application.AddVariable(group, "Spare", "BOOL", "%MX3.0", copied));
                }
            }
        }
    }
}
