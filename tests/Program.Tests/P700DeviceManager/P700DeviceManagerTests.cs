using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Program.Tests.DeviceManager;
using ValriNia.P700;
using Xunit;

namespace Program.Tests.P700DeviceManager
{
    /// <summary>
    /// Two stand-in PU710 devices and a CI710, then the UDP device manager started as ValriNia.exe starts it; requests go to the
    /// P700 plug-in's routes through the listed device's node, as its screens send them.
    /// </summary>
    public class P700Fixture : IDisposable
    {
        public readonly StandInDevice Device = new StandInDevice("PU710:pu710", "PU710:pu710-b", "CI710:ci710");
        public readonly DeviceManagerStart Start = new DeviceManagerStart(DeviceManagerStart.Udp);
        readonly IEventServerClient Client;
        /// <summary>The P700 plug-in's session, which its screens take their forms from.</summary>
        public readonly IAppSession Session;

        public P700Fixture()
        {
            var node = (PU710DeviceNode)Start.Node(Start.Device("pu710"));
            Client = node.ServerClient;
            Session = node.AppSession;
        }

        public JToken Request(string url, object param)
        {
            JToken result = null;
            Exception error = null;
            Client.CreateRequest(url, param).Success(o => result = o as JToken).Error(e => error = e).Request();
            if (error != null) throw error;
            return result;
        }

        public int WaitFor(Func<int, bool> done) { return Start.WaitFor(done); }

        /// <summary>The shown form of that type's name, once it is shown.</summary>
        public Form Shown(string type)
        {
            Form found = null;
            WaitFor(b => (found = Start.Invoke(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == type))) != null);
            Assert.NotNull(found);
            return found;
        }

        /// <summary>The device as the list shows it, which its screens are given.</summary>
        public JObject Device700(int n = 0) => (JObject)Start.Device(Names[n]).DeepClone();

        static readonly string[] Names = { "pu710", "pu710-b", "ci710" };

        /// <summary>A file the device was sent and keeps in its folder; null until it is there.</summary>
        public byte[] Received(string name, int n = 0)
        {
            string path = Path.Combine(Device.Folder(Names[n]), name);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public void Dispose()
        {
            Start.Dispose();
            Device.Dispose();
        }
    }

    [Collection("Windows Forms")]
    public class P700DeviceManagerTests : IClassFixture<P700Fixture>
    {
        private readonly P700Fixture F;

        public P700DeviceManagerTests(P700Fixture fixture)
        {
            F = fixture;
        }

        [Fact]
        public void RestartAndFactoryResetReachTheDevice()
        {
            int boxes = 0;
            foreach (var job in new[] { ("/Remote/RestartDevice", "restarted"), ("/Remote/ResetDevice", "factory settings") })
            {
                F.Request(job.Item1, F.Device700());
                string line = null;
                boxes += F.WaitFor(b => (line = F.Device.WaitFor(job.Item2, 100)) != null);
                Assert.NotNull(line);
            }
            Assert.Equal(0, boxes);
        }

        [Fact]
        public void SavingTheConfigurationFormStoresItClosesTheFormAndTheNextReadShowsIt()
        {
            // The device's node opens its information form, as a double click in the list does; its Configuration button
            // opens the configuration form (over it, modal), which shows the changed address and saves it.
            ((PU710DeviceNode)F.Start.Node(F.Start.Device("pu710-b"))).OnDoubleClick();
            Form info = F.Shown("PU710InformationForm");
            info.BeginInvoke((MethodInvoker)(() =>
            {
                ((JToken)info.Tag)["ETHList"][1]["IPAddress"] = "192.168.1.77";
                ((Button)info.Controls.Find("configButton", true).Single()).PerformClick();
            }));
            Form form = F.Shown("PU710ConfigurationForm");
            form.BeginInvoke((MethodInvoker)(() => ((Button)form.Controls.Find("saveBtn", true).Single()).PerformClick()));
            // The form, under the task's page while it ran, closes once the device has stored it.
            F.WaitFor(b => !form.Visible && F.Device.WaitFor("configuration stored", 100) != null);
            Assert.False(form.Visible, "the configuration form stays open");
            info.BeginInvoke((MethodInvoker)(() => info.Close()));
            Assert.Equal("192.168.1.77", (string)F.Request("/Remote/PU710/GetDevice", F.Device700(1))["ETHList"][1]["IPAddress"]);
        }

        [Fact]
        public void ACI710sSerialPortSetInItsConfigurationFormIsSavedAndReadBack()
        {
            // The CI710's information form, then its configuration form: its COM1 page shows the port, a parity of its list
            // is chosen and the form saved.
            ((CI710DeviceNode)F.Start.Node(F.Start.Device("ci710"))).OnDoubleClick();
            Form info = F.Shown("CI710InformationForm");
            info.BeginInvoke((MethodInvoker)(() => ((Button)info.Controls.Find("configButton", true).Single()).PerformClick()));
            Form form = F.Shown("CI710ConfigurationForm");
            form.BeginInvoke((MethodInvoker)(() =>
            {
                ((ComboBox)form.Controls.Find("comPagePanel1", true).Single().Controls.Find("checkbitCBB", true).Single()).SelectedItem = "Even";
                ((Button)form.Controls.Find("saveBtn", true).Single()).PerformClick();
            }));
            F.WaitFor(b => !form.Visible && F.Device.WaitFor("ci710 (CI710): configuration stored", 100) != null);
            Assert.False(form.Visible, "the configuration form stays open");
            info.BeginInvoke((MethodInvoker)(() => info.Close()));
            JToken com = F.Request("/Remote/CI710/GetDevice", F.Device700(2))["COMList"].Single();
            Assert.Equal(new[] { "RS485", "9600", "Even" }, new[] { (string)com["PortTypeName"], (string)com["BaudRate"], (string)com["CheckBit"] });
        }

        [Fact]
        public void CancelOnASavesWaitPageEndsItsTask()
        {
            // A save to an address where no device answers waits for it (six resends, 12 s apart) until Cancel.
            JToken device = F.Request("/Remote/PU710/GetDevice", F.Device700(1));
            device["IPAddress"] = F.Device.Subnet + ".99";
            F.Request("/Remote/PU710/UpdateDevice", device);
            Form page = F.Shown("UpdateChannelGroupRemoteTaskPage");
            F.Start.Cancel(page);
            Assert.False(page.Visible, "the task's page stays open after Cancel");
        }

        [Fact]
        public void ReadsTheDeviceLogIntoAFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "p700-test-device.log");
            File.Delete(path);
            JObject param = F.Device700();
            param["FilePath"] = path;
            F.Request("/Remote/GetDeviceLog", param);
            Assert.Equal(1, F.WaitFor(b => b > 0 && File.Exists(path)));
            Assert.Contains("started at " + F.Device.Addresses[0], File.ReadAllText(path));
        }

        private static string MakeFirmware(string name, int size, string config = "[Info]\nHARDWARE_VERSION={1.0,1.1}\nFIRMWARE_VERSION=\"2.4.0\"\n")
        {
            string path = Path.Combine(Path.GetTempPath(), name + ".tar.gz");
            string dir = Path.Combine(Path.GetTempPath(), name);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "app.bin"), Enumerable.Range(0, size).Select(i => (byte)(i * 7919 >> 3)).ToArray());
            File.WriteAllText(Path.Combine(dir, "config"), config);
            using (var tar = TarArchive.CreateOutputTarArchive(new GZipOutputStream(File.Create(path))))
            {
                tar.RootPath = Path.GetTempPath().TrimEnd('/');
                foreach (string f in Directory.GetFiles(dir)) tar.WriteEntry(TarEntry.CreateEntryFromFile(f), false);
            }
            Directory.Delete(dir, true);
            return path;
        }

        [Fact]
        public void UpgradesTheFirmwareWithAnArchiveInChunks()
        {
            string path = MakeFirmware("p700-fw-2.4.0", 9000);
            JToken info = F.Request("/UpgradeFirmwareFile/GetFileInfo", path);
            Assert.Equal("1.0;1.1", (string)info["HardwareVersion"]);
            JObject param = F.Device700();
            param["FilePath"] = path;
            F.Request("/Remote/UpgradeFirmware", param);
            Assert.Equal(1, F.WaitFor(b => b > 0 && File.ReadAllBytes(path).SequenceEqual(F.Received("firmware.tar.gz") ?? new byte[0])));
            Assert.Equal("2.4.0", (string)F.Request("/Remote/PU710/GetDevice", F.Device700())["SoftwareVersion"]);
        }

        [Fact]
        public void AnArchiveWhoseConfigLacksItsFirmwareVersionIsRefusedAndItsWaitingDialogCloses()
        {
            string path = MakeFirmware("p700-fw-unversioned", 100, "[Info]\nHARDWARE_VERSION={1.0}\n");
            Assert.ThrowsAny<Exception>(() => F.Request("/UpgradeFirmwareFile/GetFileInfo", path));
            Func<bool> shown = () => F.Start.Invoke(() => Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.GetType().Name == "UpgradeFirmwareFileTaskRunPage"));
            F.WaitFor(b => !shown());
            Assert.False(shown(), "the waiting dialog stays open");
        }

        [Fact]
        public void BatchUpgradeSendsTheArchiveToEachListedDeviceShowingTheirRowsAndTellsItsEnd()
        {
            // The task of a test before ends on its timer's next tick (a second): the batch starts after it.
            string path = MakeFirmware("p700-fw-batch", 300000);
            Thread.Sleep(1500);
            F.Request("/Remote/BetchUpgradeFirmware", new JObject { ["FilePath"] = path, ["DeviceList"] = new JArray(F.Device700(0), F.Device700(1)) });
            // The page shows a row for each device, its texts within the row.
            Form page = F.Shown("CM720BetchUpgradeFirmwareRemoteTaskPage");
            foreach (string device in new[] { "pu710", "pu710-b" })
            {
                Label name = F.Start.Invoke(() => Descendants(page).OfType<Label>().First(l => l.Text == device));
                Assert.True(F.Start.Invoke(() => name.Bottom <= name.Parent.Parent.Height), "the device name lies below its row");
            }
            // The end is told by a message over the page.
            byte[] sent = File.ReadAllBytes(path);
            Assert.Equal(1, F.WaitFor(b => b > 0 && sent.SequenceEqual(F.Received("firmware.tar.gz", 0) ?? new byte[0]) && sent.SequenceEqual(F.Received("firmware.tar.gz", 1) ?? new byte[0])));
            // The batch's task ends, and its page closes, on its timer's next tick.
            F.WaitFor(b => !page.Visible);
            Assert.False(page.Visible, "the batch's page stays open");
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Descendants(k)));

        [Fact]
        public void ACM720ArchiveWithoutItsFileNameCouldNotBeRead()
        {
            // The archive's [Info] names its versions but no FILE_NAME.
            JObject param = F.Device700();
            param["FilePath"] = MakeFirmware("cm720-no-file-name", 100);
            // The request returns once its box is answered: it runs on a thread of its own.
            Exception error = null;
            var request = new Thread(() => { try { F.Request("/Remote/CM720/UpgradeFirmware", param); } catch (Exception e) { error = e; } });
            request.Start();
            // The upgrade tells it as an unreadable file (its error box) and ends.
            Assert.Equal(1, F.WaitFor(b => b > 0 && !request.IsAlive));
            Assert.Equal("The firmware file could not be read.", F.Start.Answered.Last());
            Assert.Null(error);
        }

        [Fact]
        public void TheManageFormsBlinkTimesRefuseLetters()
        {
            foreach (string name in new[] { "PU710ManageForm", "CI710ManageForm", "CM710ManageForm", "CM720ManageForm" })
            {
                var key = new KeyPressEventArgs('x');
                F.Start.Invoke(() =>
                {
                    Control blinkTime = F.Session.GetAppBean(name).GetValue<Form>().Controls.Find("blinkTimeTB", true).Single();
                    return typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(blinkTime, new object[] { key });
                });
                Assert.True(key.Handled, name + " takes a letter in its blink time");
            }
            // A time too long for an int, its digits typed, blinks the device for the default 5 seconds.
            foreach (var manage in new[] { ("PU710ManageForm", 0), ("CI710ManageForm", 2) })
            {
                F.Start.Invoke(() =>
                {
                    Form form = F.Session.GetAppBean(manage.Item1).GetValue<Form>();
                    form.Tag = F.Device700(manage.Item2);
                    form.Controls.Find("blinkTimeTB", true).Single().Text = "99999999999";
                    return typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form.Controls.Find("blinkBtn", true).Single(), new object[] { EventArgs.Empty });
                });
                Assert.NotNull(F.Device.WaitFor("blinking for 5 s"));
            }
        }

        [Fact]
        public void AnAI710ChannelsTypeShowsItsNameAndAChosenTypeIsStoredAsItsValueWithItsRange()
        {
            // The channel group form as a host CI710's information form opens it, with an AI710 in slot 1.
            JObject channel = new JObject { ["Name"] = "CH1", ["ChannelType"] = "2", ["WaveFilter"] = "10", ["LowerLimit"] = "4", ["UpperLimit"] = "20" };
            JObject module = new JObject { ["Category"] = "AI", ["ModuleType"] = "5", ["ModuleTypeName"] = "AI710", ["PositionName"] = "1", ["ChannelList"] = new JArray(channel) };
            F.Start.Invoke(() =>
            {
                var form = F.Session.GetAppBean("ChannelGroupForm").GetValue<ChannelGroupForm>();
                form.Tag = new JObject { ["IsHost"] = true, ["IOC"] = new JObject { ["ModuleList"] = new JArray(module) } };
                form.Show(F.Start.Main);
                try
                {
                    // An empty slot's module cell edited first on the fresh form keeps "Empty".
                    var modules = (DataGridView)((SplitContainer)form.Controls.Find("splitContainer", true).Single()).Panel1.Controls.Find("dataGridView", true).Single();
                    modules.CurrentCell = modules.Rows[1].Cells[1];
                    modules.BeginEdit(true);
                    modules.EndEdit();
                    Assert.Equal("Empty", modules.Rows[1].Cells[1].Value);
                    Control panel = form.Controls.Find("channlContentPanel", true).Single().Controls.Cast<Control>().Single();
                    Assert.IsType<AI710ChannelListPanel>(panel);
                    var grid = (DataGridView)panel.Controls.Find("dataGridView", true).Single();
                    DataGridViewCell type = grid.Rows[0].Cells[1];
                    Assert.Equal("4-20 mA", type.Value);
                    // Editing it first leaves the type as it is (the grid rebinding under Mono would store the list item's text),
                    // and its list opens at the type it shows, not at the first (which a click elsewhere would commit).
                    grid.CurrentCell = type;
                    grid.BeginEdit(true);
                    Assert.Equal("4-20 mA", grid.EditingControl.Text);
                    Assert.Equal("2", (string)channel["ChannelType"]);
                    grid.CancelEdit();
                    // Under Mono a chosen entry is kept as the name it shows.
                    type.Value = "0-10 V";
                    Assert.Equal("3", (string)channel["ChannelType"]);
                    Assert.Equal("0", (string)channel["LowerLimit"]);
                    Assert.Equal("10", (string)channel["UpperLimit"]);
                    Assert.Equal("0-10 V", grid.Rows[0].Cells[3].Value);
                    // Its module's list opened and left without a pick commits the name it shows: the module stays as it is.
                    modules.CurrentCell = modules.Rows[0].Cells[1];
                    modules.BeginEdit(true);
                    modules.EndEdit();
                    Assert.Equal(new object[] { "Configured", "0-10 V" }, new[] { modules.Rows[0].Cells[2].Value, grid.Rows[0].Cells[1].Value });
                }
                finally { form.Close(); }
                return 0;
            });
        }

        [Fact]
        public void AnAO710ChannelsTypeShowsItsNameAndAChosenTypeIsStoredAsItsValue()
        {
            JObject channel = new JObject { ["Name"] = "CH1", ["ChannelType"] = "2" };
            JObject module = new JObject { ["Category"] = "AO", ["ModuleType"] = "7", ["ModuleTypeName"] = "AO710", ["PositionName"] = "1", ["ChannelList"] = new JArray(channel) };
            F.Start.Invoke(() =>
            {
                var form = F.Session.GetAppBean("ChannelGroupForm").GetValue<ChannelGroupForm>();
                form.Tag = new JObject { ["IsHost"] = true, ["IOC"] = new JObject { ["ModuleList"] = new JArray(module) } };
                form.Show(F.Start.Main);
                try
                {
                    Control panel = form.Controls.Find("channlContentPanel", true).Single().Controls.Cast<Control>().Single();
                    Assert.IsType<DefaultChannelListPanel>(panel);
                    DataGridViewCell cell = ((DataGridView)panel.Controls.Find("dataGridView", true).Single()).Rows[0].Cells[1];
                    Assert.Equal("4-20 mA", cell.Value);
                    // Under Mono a chosen entry is kept as the name it shows.
                    cell.Value = "0-20 mA";
                    Assert.Equal("1", (string)channel["ChannelType"]);
                }
                finally { form.Close(); }
                return 0;
            });
        }

        [Fact]
        public void ChannelGroupsAreReadAndAModuleOfTheCatalogueIsSaved()
        {
            // The CI710's channel group form is given the device as read, its IO with it, and saves that.
            JToken device = F.Request("/Remote/CI710/GetDevice", F.Device700(2));
            JToken ioc = device["IOC"];
            Assert.Equal("DI710", (string)ioc["ModuleList"][0]["ModuleTypeName"]);

            JToken ao = F.Request("/Hardware/ChannelGroup/GetGroupByName", "AO710"), dO = F.Request("/Hardware/ChannelGroup/GetGroupByName", "DO710");
            ao["PositionName"] = "2";
            dO["PositionName"] = "3";
            ((JArray)ioc["ModuleList"]).Add(ao);
            ((JArray)ioc["ModuleList"]).Add(dO);
            F.Request("/Remote/ChannelGroup/UpdateIOC", device);
            F.WaitFor(b => F.Received("io.xml", 2) != null);
            JToken read = F.Request("/Remote/ChannelGroup/GetIOC", F.Device700(2));
            Assert.Equal(new[] { "DI710", "AO710", "DO710" }, read["ModuleList"].Select(m => (string)m["ModuleTypeName"]));
            // The catalogue's DO710 is sent with its channels' type.
            Assert.All(read["ModuleList"][2]["ChannelList"], c => Assert.Equal("0", (string)c["ChannelType"]));
            Assert.Equal(new[] { "DI710", "AO710", "DO710" }, F.Request("/Remote/CI710/GetDevice", F.Device700(2))["IOC"]["ModuleList"].Select(m => (string)m["ModuleTypeName"]));
        }
    }
}
