using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Program.Tests.DeviceManager;
using ValriNia;
using ValriNia.Instance.GUI;
using ValriNia.P500.GUI;
using Xunit;

namespace Program.Tests.P500DeviceManager
{
    /// <summary>
    /// Stand-in P500 devices (a PU510 and a CI510), then the UDP device manager started as ValriNia.exe starts it;
    /// requests go to the P500 plug-in's routes through the listed device's node, as its screens send them.
    /// </summary>
    public class P500Fixture : IDisposable
    {
        public readonly StandInDevice Device = new StandInDevice("PU510:pu510-test", "CI510:ci510-test", "CI510:ci510-b");
        public readonly DeviceManagerStart Start = new DeviceManagerStart(DeviceManagerStart.Udp);
        public readonly JToken Listed;
        readonly IEventServerClient Client;

        public P500Fixture()
        {
            Listed = Start.Device("pu510-test");
            Client = ((P500DeviceNode)Start.Node(Listed)).ServerClient;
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

        /// <summary>Waits for a shown form of the type (and the condition) and gives it.</summary>
        public T Shown<T>(Func<T, bool> also = null) where T : Form
        {
            T found = null;
            WaitFor(b => (found = Start.Invoke(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (also == null || also(f))))) != null);
            Assert.True(found != null, typeof(T).Name + " not shown; shown: " + string.Join(", ", Start.Invoke(() => Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name).ToArray())));
            return found;
        }

        /// <summary>Clicks the form's button of that name, as its user does.</summary>
        public static void Click(Form form, string button)
        {
            form.Invoke((MethodInvoker)(() => ((Button)form.Controls.Find(button, true).Single()).PerformClick()));
        }

        /// <summary>The device as the list shows it, which its screens are given.</summary>
        public JObject Device500() => (JObject)Listed.DeepClone();

        public void Dispose()
        {
            Start.Dispose();
            Device.Dispose();
        }
    }

    [Collection("Windows Forms")]
    public class P500DeviceManagerTests : IClassFixture<P500Fixture>
    {
        private readonly P500Fixture F;

        public P500DeviceManagerTests(P500Fixture fixture)
        {
            F = fixture;
        }

        [Fact]
        public void ReadsTheConfigurationPagesFromTheDevice()
        {
            JToken device = F.Request("/Remoter/GetDevice", F.Device500());
            Assert.Equal("pu510-test", (string)device["Name"]);
            Assert.StartsWith("PU510-", (string)device["SerialNumber"]);
            Assert.Equal(F.Device.Addresses[0], (string)device["ETHList"][0]["IPAddress"]);
            Assert.Equal(F.Device.Card, (string)device["NetworkCardId"]);
        }

        [Fact]
        public void SavingTheDetailFormsConfigurationSendsItTellsItAndClosesTheForm()
        {
            // The device's node opens its detail form, as a double click in the list does; its display time is changed.
            ((P500DeviceNode)F.Start.Node(F.Listed)).OnDoubleClick();
            DeviceDetailForm form = F.Shown<DeviceDetailForm>();
            form.Invoke((MethodInvoker)(() =>
            {
                var tree = (TreeView)form.Controls.Find("treeView", true).Single();
                tree.SelectedNode = tree.Nodes.Find("displayConfigNode", true).Single();
                form.Controls.Find("timeTB", true).Single().Text = "45";
            }));
            // OK twice quickly: the second click, while the first one's save runs, sends nothing.
            form.Invoke((MethodInvoker)(() => { P500Fixture.Click(form, "okBtn"); P500Fixture.Click(form, "okBtn"); }));
            // The success message is shown, and the form, under the task's page while it ran, closes.
            Assert.Equal(1, F.WaitFor(b => b > 0 && !form.Visible && F.Device.WaitFor("pu510-test (PU510): configuration stored", 100) != null));
            Assert.False(form.Visible, "the detail form stays open");
            Assert.Null(F.Device.WaitFor("pu510-test (PU510): configuration stored", 3000));
            Assert.Equal("45", (string)F.Request("/Remoter/GetDevice", F.Device500())["DisplayTime"]);
        }

        [Fact]
        public void OKClickedTwiceOnACI510sDetailFormSendsItsConfigurationOnceAndClosesTheForm()
        {
            ((P500DeviceNode)F.Start.Node(F.Start.Device("ci510-b"))).OnDoubleClick();
            CI510DeviceDetailForm form = F.Shown<CI510DeviceDetailForm>();
            form.Invoke((MethodInvoker)(() =>
            {
                var tree = (TreeView)form.Controls.Find("treeView", true).Single();
                tree.SelectedNode = tree.Nodes.Find("displayConfigNode", true).Single();
                form.Controls.Find("timeTB", true).Single().Text = "50";
                P500Fixture.Click(form, "okBtn");
                P500Fixture.Click(form, "okBtn");
            }));
            Assert.Equal(1, F.WaitFor(b => b > 0 && !form.Visible && F.Device.WaitFor("ci510-b (CI510): configuration stored", 100) != null));
            Assert.Null(F.Device.WaitFor("ci510-b (CI510): configuration stored", 3000));
        }

        [Fact]
        public void ACI510sTcpTimeoutIsReadAsItsSaveWritesIt()
        {
            JObject ci510 = (JObject)F.Start.Device("ci510-test").DeepClone();
            JToken device = F.Request("/Remoter/GetDevice", ci510);
            device["SLAVE"]["TCPTimeout"] = 2500;
            F.Request("/Remoter/UpdateDevice", device);
            Assert.Equal(1, F.WaitFor(b => b > 0 && F.Device.WaitFor("ci510-test (CI510): configuration stored", 100) != null));
            Assert.Equal(2500, (int)F.Request("/Remoter/GetDevice", ci510)["SLAVE"]["TCPTimeout"]);
        }

        [Fact]
        public void ACI510sSavedIOModuleIsReadBackWithItsChannels()
        {
            // The CI510's IO page, opened from its detail form's tree; its first tab holds the factory's DI510 and AI530.
            ((P500DeviceNode)F.Start.Node(F.Start.Device("ci510-test"))).OnDoubleClick();
            CI510DeviceDetailForm form = F.Shown<CI510DeviceDetailForm>();
            var tree = F.Start.Invoke(() => (TreeView)form.Controls.Find("treeView", true).Single());
            form.BeginInvoke((MethodInvoker)(() => tree.SelectedNode = tree.Nodes.Find("iOConfigurationNode", true).Single()));
            IOConfigurationForm page = F.Shown<IOConfigurationForm>();
            DataGridView modules = page.IOPanel0.dataGridView1, channels = F.Start.Invoke(() => (DataGridView)page.IOPanel0.Controls.Find("dataGridView2", true).Single());
            // The first position's module and state and its CH1's type, as the page shows them.
            Func<object[]> shown = () => F.Start.Invoke(() => new[] { modules.Rows[0].Cells[1].Value, modules.Rows[0].Cells[2].Value, channels.Rows[1].Cells[1].Value });
            try
            {
                // Under Mono a chosen entry is kept as the name it shows: an AI530 in the DI510's place, its CH1 at 0-10 V; Save.
                F.Start.Invoke(() => modules.Rows[0].Cells[1].Value = "AI530(RTD)");
                F.Start.Invoke(() => channels.Rows[1].Cells[1].Value = "0-10 V");
                // A device read without a slot list (no LOC in its configuration) is saved as well.
                F.Start.Invoke(() => ((JObject)page.Tag).Remove("LOCList"));
                P500Fixture.Click(page, "saveBtn");
                // The page is used again once the save's task page, over it, is closed.
                Assert.Equal(1, F.WaitFor(b => b > 0 && F.Start.Invoke(() => page.Enabled) && F.Device.WaitFor("ci510-test (CI510): IO configuration", 100) != null));
                Assert.Equal("The IO modules are saved.", F.Start.Answered.Last());
                // Scan IO reads it back as configured, with its channel's type.
                P500Fixture.Click(page, "scanIOBtn");
                F.WaitFor(b => F.Start.Invoke(() => modules.Rows[0].Cells[2].Value as string) == "Configured");
                Assert.Equal(new object[] { "AI530(RTD)", "Configured", "0-10 V" }, shown());
                // Its list opened and left without a pick commits the name it shows: the module stays as it was read.
                F.Start.Invoke(() => { modules.CurrentCell = modules.Rows[0].Cells[1]; modules.BeginEdit(true); return modules.EndEdit(); });
                Assert.Equal(new object[] { "AI530(RTD)", "Configured", "0-10 V" }, shown());
            }
            finally
            {
                F.Start.Invoke(() => { page.Close(); form.Close(); return 0; });
            }
        }

        [Fact]
        public void ACI510sWrongOldPasswordIsRefusedAndNothingIsStored()
        {
            ((P500DeviceNode)F.Start.Node(F.Start.Device("ci510-test"))).OnDoubleClick();
            CI510DeviceDetailForm form = F.Shown<CI510DeviceDetailForm>();
            form.Invoke((MethodInvoker)(() =>
            {
                var tree = (TreeView)form.Controls.Find("treeView", true).Single();
                tree.SelectedNode = tree.Nodes.Find("passwordConfigNode", true).Single();
                form.Controls.Find("oldPasswordTB", true).Single().Text = "654321";
                form.Controls.Find("newPasswordTB", true).Single().Text = "10101010";
            }));
            // The save's check shows its box on the form's thread.
            form.BeginInvoke((MethodInvoker)(() => ((Button)form.Controls.Find("okBtn", true).Single()).PerformClick()));
            Assert.Equal(1, F.WaitFor(b => b > 0));
            Assert.Equal("The old password is wrong.", F.Start.Answered.Last());
            Assert.Null(F.Device.WaitFor("ci510-test (CI510): configuration stored", 3000));
            Assert.True(form.Visible, "the detail form closed as if saved");
            form.Invoke((MethodInvoker)form.Close);
        }

        [Fact]
        public void CancelOnAProgressPageEndsItsTask()
        {
            // A log read from an address where no device answers waits for it (six resends, 12 s apart) until Cancel.
            JObject param = F.Device500();
            param["IPAddress"] = F.Device.Subnet + ".99";
            param["FilePath"] = Path.Combine(Path.GetTempPath(), "p500-test-silent.log");
            // Its page is a new one: a test's page before may still wait for its task's next tick.
            Form[] before = F.Start.Invoke(() => Application.OpenForms.Cast<Form>().ToArray());
            F.Request("/Remoter/GetDeviceLog", param);
            Form page = F.Shown<Form>(f => f.GetType().Name == "GetDeviceLogRemoteTaskPage" && !before.Contains(f));
            F.Start.Cancel(page);
            Assert.False(page.Visible, "the task's page stays open after Cancel");
        }

        [Fact]
        public void BlinkRestartAndFactoryResetReachTheDevice()
        {
            int boxes = 0;
            foreach (var job in new[] { ("/Remoter/BlinkDevice", "blinking"), ("/Remoter/RestartDevice", "restarted"), ("/Remoter/ResetDevice", "factory settings") })
            {
                F.Request(job.Item1, F.Device500());
                string line = null;
                boxes += F.WaitFor(b => (line = F.Device.WaitFor(job.Item2, 100)) != null);
                Assert.NotNull(line);
            }
            Assert.Equal(0, boxes);
        }

        [Fact]
        public void AnActivationCodeReachesTheDeviceAndOneItRefusesIsShownAsAnError()
        {
            JObject param = F.Device500();
            param["ActivationCode"] = " ";
            F.Request("/Remoter/ActiveDevice", param);
            Assert.Equal(1, F.WaitFor(b => b > 0));
            param["ActivationCode"] = "0000-1111";
            F.Request("/Remoter/ActiveDevice", param);
            Assert.Equal(0, F.WaitFor(b => F.Device.WaitFor("activated with code 0000-1111", 100) != null));
        }

        [Fact]
        public void ReadsTheDeviceLogIntoAFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "p500-test-device.log");
            File.Delete(path);
            JObject param = F.Device500();
            param["FilePath"] = path;
            F.Request("/Remoter/GetDeviceLog", param);
            Assert.Equal(1, F.WaitFor(b => b > 0 && File.Exists(path)));
            Assert.Contains("started at " + F.Device.Addresses[0], File.ReadAllText(path));
        }

        private static string MakeFirmware(string name, bool withConfig, string config = "[Info]\nHARDWARE_VERSION={1.0}\nFIRMWARE_VERSION=\"V1.1.0\"\n")
        {
            string path = Path.Combine(Path.GetTempPath(), name + ".tar.gz");
            using (var tar = TarArchive.CreateOutputTarArchive(new GZipOutputStream(File.Create(path))))
            {
                string dir = Path.Combine(Path.GetTempPath(), name);
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(Path.Combine(dir, "rootfs.bin"), Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray());
                if (withConfig) File.WriteAllText(Path.Combine(dir, "config"), config);
                tar.RootPath = Path.GetTempPath().TrimEnd('/');
                foreach (string f in Directory.GetFiles(dir)) tar.WriteEntry(TarEntry.CreateEntryFromFile(f), false);
                Directory.Delete(dir, true);
            }
            return path;
        }

        [Fact]
        public void UpgradesTheFirmwareWithAnArchive()
        {
            string path = MakeFirmware("pu510-v1.1.0", true);
            JToken info = F.Request("/UpgradeFirmwareFile/GetFileInfo", path);
            Assert.Equal("V1.1.0", (string)info["SoftwareVersion"]);
            Assert.Equal("1.0", (string)info["HardwareVersion"]);
            JObject param = F.Device500();
            param["FilePath"] = path;
            param["HardwareVersion"] = info["HardwareVersion"];
            param["SoftwareVersion"] = info["SoftwareVersion"];
            F.Request("/Remoter/UpgradeFirmware", param);
            Assert.Equal(1, F.WaitFor(b => b > 0));
            Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(Path.Combine(F.Device.Folder("pu510-test"), "firmware.tar.gz")));
            Assert.Equal("V1.1.0", (string)F.Request("/Remoter/GetDevice", F.Device500())["SoftwareVersion"]);
        }

        [Fact]
        public void TheToolbarsBatchUpgradeUpgradesTheChosenDevicesOnTheirRowsAndTellsItsEnd()
        {
            string path = MakeFirmware("ci510-v1.1.0", true);
            F.Start.Device("ci510-test");
            F.Start.Device("ci510-b");
            // The toolbar's batch upgrade asks for the device type: CI510.
            TFBUButton button = F.Start.Invoke(() => F.Start.Toolbar.Items.OfType<TFBUButton>().Single());
            F.Start.Main.BeginInvoke((MethodInvoker)button.PerformClick);
            TDTForm types = F.Shown<TDTForm>();
            types.Invoke((MethodInvoker)(() => ((ComboBox)types.Controls.Find("deviceTypeCBB", true).Single()).SelectedValue = "CI510"));
            P500Fixture.Click(types, "okBtn");
            // The file dialog: the archive's name, then Open.
            Form dialog = F.Shown<Form>(f => f.GetType().Name == "DialogForm");
            dialog.Invoke((MethodInvoker)(() =>
            {
                Control[] controls = Descendants(dialog).ToArray();
                controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
            }));
            // The batch form lists the devices that take the file's hardware: OK.
            P500Fixture.Click(F.Shown<Form>(f => f.GetType().Name == "BetchUpgradeFirmwareForm"), "okBtn");
            // The batch page shows a row for each device; no box for each, one box tells the end, then the page closes.
            Form page = F.Shown<Form>(f => f.GetType().Name == "CM720BetchUpgradeFirmwareRemoteTaskPage");
            Assert.Equal(1, F.WaitFor(b => b > 0 && !page.Visible));
            // The closed page keeps its rows: each tells its device's end.
            Assert.Equal(2, F.Start.Invoke(() => Descendants(page).OfType<Label>().Count(l => l.Text == "Succeeded")));
            foreach (string device in new[] { "ci510-test", "ci510-b" })
            {
                Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(Path.Combine(F.Device.Folder(device), "firmware.tar.gz")));
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Descendants(k)));

        [Fact]
        public void AnArchiveWithoutItsConfigGivesNoFirmwareInfo()
        {
            Assert.Null(F.Request("/UpgradeFirmwareFile/GetFileInfo", MakeFirmware("pu510-broken", false)));
        }

        [Fact]
        public void AnArchiveWhoseConfigLacksItsFirmwareVersionIsRefusedAndItsWaitingDialogCloses()
        {
            string path = MakeFirmware("pu510-unversioned", true, "[Info]\nHARDWARE_VERSION={1.0}\n");
            Assert.ThrowsAny<Exception>(() => F.Request("/UpgradeFirmwareFile/GetFileInfo", path));
            Func<bool> shown = () => F.Start.Invoke(() => Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.GetType().Name == "UpgradeFirmwareFileTaskRunPage"));
            F.WaitFor(b => !shown());
            Assert.False(shown(), "the waiting dialog stays open");
        }
    }
}
