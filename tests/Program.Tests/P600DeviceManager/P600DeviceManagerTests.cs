/*
 * Drives the P600 jobs of the DCP device manager through P600Fixture, which all tests of the class
 * share. dm.Start is the running manager with its scanned device list, and dm.Request sends a
 * route. dm.Messages and NextMessage give the kind of each message the manager raised
 * ("Information", "Error", "Question", "Warning"), and dm.Devices gives each device's address,
 * folder and log lines. A test calls a route, or clicks a control on the UI thread through
 * dm.Start.Invoke, then waits for the log line or message kind that proves the job ran. Since the
 * fixture persists, tests drain earlier messages first and restore changed files in finally
 * blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using ValriNia.Instance.GUI;
using ValriNia.P600.GUI;
using Xunit;

namespace Program.Tests.P600DeviceManager
{
    /// <summary>
    /// The P600 jobs of the DCP device manager against stand-in P600 devices (TDCP frames, their SNMP agent and their
    /// SFTP endpoint) on a veth pair in a namespace of the test's own.
    /// </summary>
    [Collection("Windows Forms")]
    public class P600DeviceManagerTests : IClassFixture<P600Fixture>
    {
        /// <summary>
        /// Shared by every test in the class through IClassFixture, so the device state one test
        /// changes remains for the tests after it.
        /// </summary>
        readonly P600Fixture dm;

        public P600DeviceManagerTests(P600Fixture fixture) { dm = fixture; }

        /// <summary>
        /// Polls every 100 ms for up to 100 tries, about ten seconds, and returns silently on
        /// timeout; the assert that follows reports the failure.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) { Thread.Sleep(100); }
        }

        [Fact]
        public void TheScanAtStartListsTheDeviceWithItsAddressNameAndType()
        {
            // The entry comes from the list filled by the scan at start; its address must match
            // the one dm.Address gives for the same device.
            JToken found = dm.Start.Device("press-left");
            Assert.Equal(dm.Address("press-left"), found.Value<string>("IPAddress"));
            Assert.Equal("PU620", found.Value<string>("DeviceType"));
            Assert.Equal("P600", found.Value<string>("ProductFamily"));
            Assert.Equal("TDCP2024", found.Value<string>("ScanProtocol"));
        }

        [Fact]
        public void BlinkReachesTheListedDevice()
        {
            JToken found = dm.Start.Device("press-left");
            // Blink addresses the device by network card and MAC address, not by IP, and the
            // device's log line states the on, off and total times it received.
            dm.Request("/Remoter/TDCP/Blink", new JObject { ["NetworkCardId"] = found["NetworkCardId"], ["MACAddress"] = found["MACAddress"] });
            Assert.EndsWith("press-left (PU620): blinking 500 ms on, 500 ms off for 10000 ms", dm.Devices.WaitFor("blinking"));
        }

        [Fact]
        public void SetIPMovesTheDeviceAndABadMaskIsRefused()
        {
            JToken found = dm.Start.Device("press-move");
            // The new address stays in the devices' subnet with 66 as its last part, and the
            // gateway is the subnet's .1.
            string moved = dm.Devices.Subnet + ".66";
            JObject param(string mask) => new JObject
            {
                ["NetworkCardId"] = found["NetworkCardId"], ["MACAddress"] = found["MACAddress"],
                ["IPAddress"] = moved, ["SubNetMask"] = mask, ["Gateway"] = dm.Devices.Subnet + ".1",
            };
            dm.Request("/Remoter/TDCP/UpdateIPAddress", param("255.0.255.0"));
            Assert.EndsWith("refused address " + moved + " with mask 255.0.255.0", dm.Devices.WaitFor("refused address"));
            dm.Request("/Remoter/TDCP/UpdateIPAddress", param("255.255.255.0"));
            Assert.NotNull(dm.Devices.WaitFor("moved to " + moved));
            // The list's refresh scans again: the device answers from its new address.
            dm.Start.Invoke(() => { dm.Start.Toolbar.Items.OfType<RefreshTDDListButton>().Single().PerformClick(); return 0; });
            // The scan runs after the click returns, hence the polling until press-move is listed
            // at its new address.
            WaitFor(() => dm.Start.Listed().Any(d => d.Value<string>("Name") == "press-move" && d.Value<string>("IPAddress") == moved));
            Assert.Equal(moved, dm.Start.Device("press-move").Value<string>("IPAddress"));
        }

        [Fact]
        public void DetailTabReadsTheDeviceOverSnmp()
        {
            // The detail is read over SNMP from the address alone; the serial number is checked
            // only for its PU620- prefix.
            var detail = (JToken)dm.Request("/Remoter/PU620/GetDeviceDetail", dm.Address("press-left"));
            Assert.Equal("press-left", detail.Value<string>("DeviceName"));
            Assert.Equal("PU620", detail.Value<string>("DeviceType"));
            Assert.Equal("V1.0.0", detail.Value<string>("SoftwareVersion"));
            Assert.StartsWith("PU620-", detail.Value<string>("SerialNumber"));
        }

        [Fact]
        public void EthernetTabReadsBothPortsOfTheDevice()
        {
            JToken found = dm.Start.Device("press-left");
            // Both IP and MAC are sent; ETH1 carries the address the manager reaches the device
            // on, while ETH2 holds a separate fixed address.
            var ports = (JToken)dm.Request("/Remoter/PU620/GetETHList", new JObject { ["IPAddress"] = dm.Address("press-left"), ["MACAddress"] = found["MACAddress"] });
            Assert.Equal(dm.Address("press-left"), ports["ETH1"].Value<string>("IPAddress"));
            Assert.Equal("255.255.255.0", ports["ETH1"].Value<string>("SubNetMask"));
            Assert.Equal("192.168.1.10", ports["ETH2"].Value<string>("IPAddress"));
        }

        [Fact]
        public void RenameSendsTheNameAsPunycodeAndTheDetailShowsItDecoded()
        {
            // Messages left by earlier tests are drained so NextMessage returns this rename's own
            // message.
            while (dm.Messages.TryTake(out string earlier)) { }
            // The name holds a non-ASCII letter: the device logs the encoded xn-- form it
            // received, while the detail route returns the name decoded.
            dm.Request("/Remoter/PU620/UpdateDeviceName", new JObject { ["IPAddress"] = dm.Address("press-name"), ["DeviceName"] = "pressé-gauche" });
            Assert.Equal("Information", dm.NextMessage());
            Assert.EndsWith("renamed xn--press-gauche-feb", dm.Devices.WaitFor("renamed"));
            var detail = (JToken)dm.Request("/Remoter/PU620/GetDeviceDetail", dm.Address("press-name"));
            Assert.Equal("pressé-gauche", detail.Value<string>("DeviceName"));
        }

        [Fact]
        public void TimeSyncSetsTheDeviceClockToNow()
        {
            // Startup returns a nonzero stamp; the device's logged time is then parsed from after
            // the 13-character prefix "clock set to ".
            long stamp = Convert.ToInt64(dm.Request("/Remoter/TSNMP/NTP/PU620/Startup", dm.Address("press-left")));
            string line = dm.Devices.WaitFor("press-left (PU620): clock set to ");
            DateTime set = DateTime.Parse(line.Substring(line.IndexOf("clock set to ") + 13));
            // The range of -5 to 60 seconds tolerates a device clock slightly ahead of the test
            // and a slow round trip before the check.
            Assert.InRange((DateTime.Now - set).TotalSeconds, -5, 60);
            Assert.NotEqual(0, stamp);
        }

        /// <summary>The toolbar's time sync: its layer-2 time broadcast sets the clock of each P600 device on the card.</summary>
        [Fact]
        public void TimeSyncButtonSetsTheDevicesClocks()
        {
            dm.Start.Device("press-left");
            // Device lines logged so far are dropped so a clock line from an earlier test can't
            // satisfy the waits below.
            while (dm.Devices.Lines.TryTake(out string earlier)) { }
            dm.Start.Invoke(() => { dm.Start.Toolbar.Items.OfType<TNTPButton>().Single().PerformClick(); return 0; });
            // Both devices must log a clock line, showing the broadcast reached more than the
            // device that was looked up.
            foreach (string device in new[] { "press-left", "batch-2" })
            {
                string line = dm.Devices.WaitFor(device + " (PU620): clock set to ");
                DateTime set = DateTime.Parse(line.Substring(line.IndexOf("clock set to ") + 13));
                Assert.InRange((DateTime.Now - set).TotalSeconds, -5, 60);
            }
        }

        [Fact]
        public void RestartAndResetEachReachTheDevice()
        {
            // Restart and reset run in turn on the same device, and each must produce its own log
            // line.
            dm.Request("/Remoter/TSNMP/PU620/RestartDevice", dm.Address("press-left"));
            Assert.NotNull(dm.Devices.WaitFor("press-left (PU620): restarted"));
            dm.Request("/Remoter/TSNMP/PU620/ResetDevice", dm.Address("press-left"));
            Assert.NotNull(dm.Devices.WaitFor("press-left (PU620): reset to its factory settings"));
        }

        [Fact]
        public void ModbusIOSavedOnACI610IsReadBack()
        {
            string address = dm.Address("io-modbus");
            // The current Modbus IO configuration is read, edited in place and sent back whole, so
            // only the fields set here change.
            var modbus = (JToken)dm.Request("/Remoter/GetChannelGroupList", address);
            modbus["Protocol"]["TCP"]["Port"] = "1502";
            modbus["Protocol"]["TCP"]["KeepAliveTime"] = "2500";
            modbus["LOC"]["ModuleList"] = new JArray(new JObject { ["PositionName"] = "3", ["ModuleTypeName"] = "DI8" });
            while (dm.Messages.TryTake(out string earlier)) { }
            dm.Request("/Remoter/UpdateChannelGroupList", new JObject { ["IPAddress"] = address, ["ModBusIO"] = modbus });
            Assert.Equal("Information", dm.NextMessage());
            var read = (JToken)dm.Request("/Remoter/GetChannelGroupList", address);
            Assert.Equal("1502", read["Protocol"]["TCP"].Value<string>("Port"));
            Assert.Equal("2500", read["Protocol"]["TCP"].Value<string>("KeepAliveTime"));
            Assert.Equal("DI8", read["LOC"]["ModuleList"].Single(m => m.Value<string>("PositionName") == "3").Value<string>("ModuleTypeName"));
            // The Modbus IO page, on the device manager's own catalogue and channel types: an AI8 chosen in position 1, its
            // third channel set to 0-10 V (under Mono the cell keeps the name it shows), its first channel's list opened
            // and left by a click on another row (its type stays), and the DX610 in position 0 (its channels' lists hold
            // their 24 V DC type), saved with its OK.
            var form = dm.Start.Invoke(() => ((CI610DeviceNode)dm.Start.Node(dm.Start.Device("io-modbus"))).AppSession.GetAppBean("ModBusIOAPageForm").GetValue<ModBusIOAPageForm>());
            // PageControl2 is the slot page that saves to position 1 and PageControl1 the one for
            // position 0, as the read-back at the end shows.
            Control slot = form.ChannelGroupListPageControl.PageControl2;
            // The form takes the device address from its Tag, so Tag is set before Show; the wait
            // then lets the page control be placed in the form before it is touched.
            dm.Start.Invoke(() => { form.Tag = new JObject { ["IPAddress"] = address }; form.Show(dm.Start.Main); return 0; });
            WaitFor(() => dm.Start.Invoke(() => form.ChannelGroupListPageControl.Parent != null));
            dm.Start.Invoke(() =>
            {
                ((ComboBox)slot.Controls.Find("categoryCBB", true).Single()).SelectedItem = "AI8";
                var grid = (DataGridView)slot.Controls.Find("dataGridView", true).Single();
                // Column 1 of the AI8 grid holds each channel's type; column 2 then shows the full
                // description of the chosen type, checked just below.
                grid.Rows[2].Cells[1].Value = "0-10 V";
                // Opening the first channel's list and then moving to another row must leave its
                // value unchanged; the read-back's channel types confirm it.
                grid.CurrentCell = grid.Rows[0].Cells[1];
                grid.BeginEdit(true);
                ((ComboBox)grid.EditingControl).DroppedDown = true;
                grid.CurrentCell = grid.Rows[1].Cells[1];
                Assert.Equal("Voltage, 0-10 V", grid.Rows[2].Cells[2].Value);
                // Sorted by type, the 0-10 V channel shows first: it is saved as the third all the same.
                grid.Sort(grid.Columns[1], System.ComponentModel.ListSortDirection.Ascending);
                // Sorting moves CH2 off row 2, so the save must go by channel rather than by row
                // position; the read-back checks that the third channel keeps its change.
                Assert.NotEqual("CH2", grid.Rows[2].Cells[0].Value);
                Control dxSlot = form.ChannelGroupListPageControl.PageControl1;
                ((ComboBox)dxSlot.Controls.Find("categoryCBB", true).Single()).SelectedItem = "DX610";
                var dxGrid = (DataGridView)dxSlot.Controls.Find("dataGridView", true).Single();
                // The DX610 grid holds its input channels from row 0 and its outputs from row 8,
                // and the list of each of those rows offers a single type, named 24 V DC.
                Assert.Equal(new[] { "CHI0", "CHQ0" }, new[] { dxGrid.Rows[0].Cells[0].Value, dxGrid.Rows[8].Cells[0].Value });
                Assert.Equal(new[] { "24 V DC", "24 V DC" }, new[] { 0, 8 }.Select(r => (string)((System.Data.DataTable)((DataGridViewComboBoxCell)dxGrid.Rows[r].Cells[1]).DataSource).Rows.Cast<System.Data.DataRow>().Single()["Name"]));
                ((Button)form.Controls.Find("okBtn", true).Single()).PerformClick();
                return 0;
            });
            // OK saves through the device and raises an Information message before the form is
            // closed.
            Assert.Equal("Information", dm.NextMessage());
            dm.Start.Invoke(() => { form.Close(); return 0; });
            read = (JToken)dm.Request("/Remoter/GetChannelGroupList", address);
            // In position 1 the third channel, the one set to 0-10 V, reads back 3 and the other
            // seven read 2; the DX610 in position 0 reads 1 for all 16 channels.
            Assert.Equal(new[] { "2", "2", "3", "2", "2", "2", "2", "2" }, read["LOC"]["ModuleList"].Single(m => m.Value<string>("PositionName") == "1")["ChannelList"].Select(c => c.Value<string>("ChannelType")));
            var dx = read["LOC"]["ModuleList"].Single(m => m.Value<string>("PositionName") == "0");
            Assert.Equal("DX610", dx.Value<string>("ModuleTypeName"));
            Assert.Equal(Enumerable.Repeat("1", 16), dx["ChannelList"].Select(c => c.Value<string>("ChannelType")));
            // A file the device refuses to overwrite: the save ends in an error.
            string saved = dm.Devices.Folder("io-modbus") + "/sytavik/config/modbus_io.xml";
            // A read-only device file makes the overwrite fail; finally restores it so later saves
            // to io-modbus still succeed.
            File.SetAttributes(saved, FileAttributes.ReadOnly);
            try
            {
                dm.Request("/Remoter/UpdateChannelGroupList", new JObject { ["IPAddress"] = address, ["ModBusIO"] = read });
                Assert.Equal("Error", dm.NextMessage());
            }
            finally { File.SetAttributes(saved, FileAttributes.Normal); }
        }

        /// <summary>
        /// Builds a gzip tar whose root holds system_update/image/upgrade_package_info with the
        /// given text, or only an empty other folder when info is null, giving a package without
        /// info. Creating the content folders also creates dir, where tar writes the archive; -C
        /// makes the archive's paths start at the content root. It waits for tar to exit before
        /// returning the archive path.
        /// </summary>
        static string TarGz(string dir, string name, string info)
        {
            string root = Path.Combine(dir, "content");
            if (info != null)
            {
                Directory.CreateDirectory(Path.Combine(root, "system_update", "image"));
                File.WriteAllText(Path.Combine(root, "system_update", "image", "upgrade_package_info"), info);
            }
            else { Directory.CreateDirectory(Path.Combine(root, "other")); }
            string file = Path.Combine(dir, name);
            var tar = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("tar", "czf " + file + " -C " + root + " .") { UseShellExecute = false });
            tar.WaitForExit();
            return file;
        }

        [Fact]
        public void FirmwareFileGivesItsVersionsAndAFileWithoutPackageInfoNone()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p600fw" + Guid.NewGuid().ToString("N"));
            try
            {
                // Each TarGz call packs dir/content, so the two packages are built in separate
                // subfolders a and b; the braced, comma-separated hardware list comes back joined
                // with semicolons.
                string good = TarGz(Path.Combine(dir, "a"), "PU730_V2.0.0.tar.gz", "hardware_version=\"{HW-B,HW-C}\"\nsoftware_version=\"V2.0.0\"\n");
                var file = (JToken)dm.Request("/Actuator/Upgrade/PU730/GetFile", good);
                Assert.Equal("HW-B;HW-C", file.Value<string>("HardwareVersion"));
                Assert.Equal("V2.0.0", file.Value<string>("SoftwareVersion"));
                Assert.Equal(good, file.Value<string>("FilePath"));
                // A package without upgrade_package_info gives null rather than a file entry.
                string bad = TarGz(Path.Combine(dir, "b"), "PU730_V2.0.1.tar.gz", null);
                Assert.Null(dm.Request("/Actuator/Upgrade/PU730/GetFile", bad));
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void FirmwareUpgradeUploadsOverSftpAndTheDeviceRunsItAndWithoutADeviceEndsInAnError()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p600fw" + Guid.NewGuid().ToString("N"));
            try
            {
                string file = TarGz(dir, "PU620_V2.0.0.tar.gz", "hardware_version=\"{1.0}\"\nsoftware_version=\"V2.0.0\"\n");
                while (dm.Messages.TryTake(out string earlier)) { }
                // The .99 address in the devices' subnet has no device behind it, so this upgrade
                // must end in an Error before the real one is tried.
                dm.Request("/Remoter/PU620/UpgradeFirmware", new JObject { ["IPAddress"] = dm.Devices.Subnet + ".99", ["FilePath"] = file });
                Assert.Equal("Error", dm.NextMessage());
                dm.Request("/Remoter/PU620/UpgradeFirmware", new JObject { ["IPAddress"] = dm.Address("press-fw"), ["FilePath"] = file });
                Assert.Equal("Information", dm.NextMessage());
                // The copy uploaded to the device's system_update folder must match the local file
                // byte for byte, and the detail then reports the package's software version.
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(dm.Devices.Folder("press-fw") + "/sytavik/system_update/PU620_V2.0.0.tar.gz"));
                var detail = (JToken)dm.Request("/Remoter/PU620/GetDeviceDetail", dm.Address("press-fw"));
                Assert.Equal("V2.0.0", detail.Value<string>("SoftwareVersion"));
                // On the device's firmware page a typed path is analysed on Enter, and a file older than the unit's
                // software (V1.9.0 on a unit at V1.10.0) is asked about before it is sent (the fixture answers no).
                string older = TarGz(Path.Combine(dir, "old"), "PU620_V1.9.0.tar.gz", "hardware_version=\"{1.0}\"\nsoftware_version=\"V1.9.0\"\n");
                // A copy of the listed entry is given the versions, so the shared list stays
                // unchanged; V1.9.0 is older than V1.10.0 only when the parts compare as numbers
                // (9 < 10), since as text "1.9" sorts after "1.10".
                JToken unit = dm.Start.Device("press-fw").DeepClone();
                unit["HardwareVersion"] = "1.0";
                unit["SoftwareVersion"] = "V1.10.0";
                // The form is fetched from the device node's session inside Invoke, and every
                // later touch of its controls also runs on the UI thread.
                var form = dm.Start.Invoke(() => ((PU620DeviceNode)dm.Start.Node(dm.Start.Device("press-fw"))).AppSession.GetAppBean("PU620DeviceDetailAPageForm").GetValue<PU620DeviceDetailAPageForm>());
                var page = form.FirmwarePageControl;
                Control find(string name) => page.Controls.Find(name, true).Single();
                dm.Start.Invoke(() =>
                {
                    form.Tag = unit;
                    ((TabControl)form.Controls.Find("tabControl", true).Single()).SelectedTab = (TabPage)form.Controls.Find("firmwareTP", true).Single();
                    form.Show(dm.Start.Main);
                    find("fileTB").Text = older;
                    Program.Tests.Controls.ControlInput.Type(find("fileTB"), "\r");
                    return 0;
                });
                // Once the file is analysed, and no progress page holds the form, the upgrade is clicked.
                WaitFor(() => dm.Start.Invoke(() => form.Enabled && find("upgradeSoftwareVersionTB").Text == "V1.9.0"));
                while (dm.Messages.TryTake(out string earlier)) { }
                // Messages were drained just before, so the click's Question is the next message;
                // closing the form in the same call keeps it from lingering for later tests.
                dm.Start.Invoke(() => { ((Button)find("upgradeBtn")).PerformClick(); form.Close(); return 0; });
                Assert.Equal("Question", dm.NextMessage());
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void BatchUpgradeUploadsTheFileToEachListedDevice()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p600fw" + Guid.NewGuid().ToString("N"));
            try
            {
                string file = TarGz(dir, "PU620_V2.1.0.tar.gz", "hardware_version=\"{1.0}\"\nsoftware_version=\"V2.1.0\"\n");
                // The device list sent is the JSON entries of the two devices as the start scan
                // listed them.
                var listed = new JArray(new[] { "batch-1", "batch-2" }.Select(name => dm.Start.Device(name)));
                dm.Request("/Remoter/PU620/BetchUpgradeFirmware", new JObject { ["FilePath"] = file, ["DeviceList"] = listed });
                // One wait per device, each with a 20-second limit, since every device uploads and
                // installs the package.
                Assert.NotNull(dm.Devices.WaitFor("now running V2.1.0", 20000));
                Assert.NotNull(dm.Devices.WaitFor("now running V2.1.0", 20000));
                foreach (string name in new[] { "batch-1", "batch-2" })
                {
                    Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(dm.Devices.Folder(name) + "/sytavik/system_update/PU620_V2.1.0.tar.gz"));
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void BatchUpgradeOfNoDeviceShowsItsWarning()
        {
            while (dm.Messages.TryTake(out string earlier)) { }
            // The batch manager is started directly with an empty DeviceList, without going
            // through a route, and must raise a warning instead of starting an upgrade.
            var manager = dm.Start.App.GetService<ValriNia.ITFBUFactoryManager>("TFBUFactoryManager");
            manager.Startup(new JObject { ["TFBUFactory"] = "TPU620FBUFactory", ["DeviceList"] = new JArray() });
            Assert.Equal("Warning", dm.NextMessage());
        }

        [Fact]
        public void ReadingTheLogCopiesTheDeviceLogFolderOverSftp()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p600log" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            while (dm.Messages.TryTake(out string earlier)) { }
            try
            {
                // A device whose log folder is empty ends its job at once, and the next reading is served.
                File.Delete(dm.Devices.Folder("batch-1") + "/sytavik/log/device.log");
                // batch-1's log file is deleted first so its read finds an empty folder; the read
                // from press-left sent right after it must still complete and copy.
                dm.Request("/Remoter/PU620/GetDeviceLog", new JObject { ["IPAddress"] = dm.Address("batch-1"), ["DirectoryPath"] = dir });
                dm.Request("/Remoter/PU620/GetDeviceLog", new JObject { ["IPAddress"] = dm.Address("press-left"), ["DirectoryPath"] = dir });
                string copy = Path.Combine(dir, "device.log");
                // The copy is readable once the download has closed it.
                Func<string> read = () => { try { return File.ReadAllText(copy); } catch (IOException) { return ""; } };
                WaitFor(() => read().Contains("started at " + dm.Address("press-left")));
                Assert.Contains("started at " + dm.Address("press-left"), read());
                // The job ends asking whether to open the folder (the fixture answers no).
                Assert.Equal("Question", dm.NextMessage());
            }
            finally { Directory.Delete(dir, true); }
        }

        /// <summary>
        /// The PU730 firmware page on a device running V1.10.0: a V1.9.0 file, analysed on Enter, asks before it is
        /// sent; a path typed after the analysis and not analysed is refused.
        /// </summary>
        [Fact]
        public void PU730FirmwarePageAsksBeforeAnOlderFileAndRefusesAnUnanalysedPath()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p600fw" + Guid.NewGuid().ToString("N"));
            try
            {
                // other is a byte copy of the analysed file under another name, so only the path
                // differs; typed after the analysis without Enter, it must make the upgrade
                // refuse.
                string file = TarGz(dir, "PU730_V1.9.0.tar.gz", "hardware_version=\"{1.0}\"\nsoftware_version=\"V1.9.0\"\n");
                string other = Path.Combine(dir, "PU730_V1.9.1.tar.gz");
                File.Copy(file, other);
                JToken device = dm.Start.Device("unit-fw").DeepClone();
                device["SoftwareVersion"] = "V1.10.0";
                // The page is taken from the node's session on the UI thread; RenderUI runs after
                // Tag is set so the page draws from the device copy at V1.10.0.
                var page = dm.Start.Invoke(() => ((PU730DeviceNode)dm.Start.Node(dm.Start.Device("unit-fw"))).AppSession.GetAppBean("PU730UpdateFirmwarePageControl").GetValue<PU730UpdateFirmwarePageControl>());
                TextBox box(string name) => (TextBox)page.Controls.Find(name, true).Single();
                Action upgrade = () => dm.Start.Invoke(() => { ((Button)page.Controls.Find("upgradeBtn", true).Single()).PerformClick(); return 0; });
                dm.Start.Invoke(() =>
                {
                    page.Tag = device;
                    page.RenderUI();
                    box("fileTB").Text = file;
                    // OnKeyPress is protected, so reflection calls it to deliver Enter to the box
                    // as if it had been typed.
                    typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box("fileTB"), new object[] { new KeyPressEventArgs('\r') });
                    return 0;
                });
                WaitFor(() => dm.Start.Invoke(() => box("upgradeSoftwareVersionTB").Text == "V1.9.0"));
                while (dm.Messages.TryTake(out string earlier)) { }
                upgrade();
                Assert.Equal("Question", dm.NextMessage());
                dm.Start.Invoke(() => box("fileTB").Text = other);
                upgrade();
                Assert.Equal("Error", dm.NextMessage());
                // Within two seconds unit-fw may log no firmware line: the unanalysed path must
                // not be uploaded.
                Assert.Null(dm.Devices.WaitFor("unit-fw (PU730): firmware", 2000));
            }
            finally { Directory.Delete(dir, true); }
        }

        /// <summary>A PU730 whose log folder holds no bytes ends the job at once, so the next read copies the log.</summary>
        [Fact]
        public void ReadingAnEmptyPU730LogLetsTheNextReadCopyIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p600log" + Guid.NewGuid().ToString("N"));
            // The unit-log device's log is emptied before the first read and refilled before the
            // reads that follow.
            string log = dm.Devices.Folder("unit-log") + "/sytavik/log/device.log";
            Directory.CreateDirectory(dir);
            try
            {
                var param = new JObject { ["IPAddress"] = dm.Address("unit-log"), ["DirectoryPath"] = dir };
                File.WriteAllText(log, "");
                dm.Request("/Remoter/PU730/GetDeviceLog", param);
                File.WriteAllText(log, "kept for the second read\n");
                string copy = Path.Combine(dir, "device.log");
                Func<string> read = () => { try { return File.ReadAllText(copy); } catch (IOException) { return ""; } };
                // Each poll sends another read and sleeps 400 ms before checking the copy, so
                // polling continues until one read copies the refilled log; the first read, of an
                // empty log, must not hold up those after it.
                WaitFor(() => { dm.Request("/Remoter/PU730/GetDeviceLog", param); Thread.Sleep(400); return read().Length > 0; });
                Assert.Equal("kept for the second read\n", read());
            }
            finally { Directory.Delete(dir, true); }
        }

        /// <summary>
        /// A PU730 upgrade whose upload fails (the device keeps an older file of that name that it won't let be
        /// overwritten) ends in an error, and the device isn't told to install what it holds.
        /// </summary>
        [Fact]
        public void PU730UpgradeWhoseUploadFailsEndsInAnErrorAndInstallsNothing()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p600fw" + Guid.NewGuid().ToString("N"));
            // The kept package is placed on the device first and marked read-only, so uploading a
            // file of the same name fails; finally deletes it again.
            string kept = dm.Devices.Folder("unit-fw") + "/sytavik/system_update/PU730_V2.0.0.tar.gz";
            try
            {
                File.Copy(TarGz(Path.Combine(dir, "old"), "PU730_V2.0.0.tar.gz", "hardware_version=\"{1.0}\"\nsoftware_version=\"V1.5.0\"\n"), kept);
                File.SetAttributes(kept, FileAttributes.ReadOnly);
                string file = TarGz(dir, "PU730_V2.0.0.tar.gz", "hardware_version=\"{1.0}\"\nsoftware_version=\"V2.0.0\"\n");
                while (dm.Messages.TryTake(out string earlier)) { }
                dm.Request("/Remoter/PU730/UpgradeFirmware", new JObject { ["IPAddress"] = dm.Address("unit-fw"), ["FilePath"] = file });
                Assert.Equal("Error", dm.NextMessage());
                var detail = (JToken)dm.Request("/Remoter/PU730/GetDeviceDetail", dm.Address("unit-fw"));
                // The software version still reads V1.0.0: neither the new V2.0.0 package nor the
                // kept V1.5.0 one was installed.
                Assert.Equal("V1.0.0", detail.Value<string>("SoftwareVersion"));
            }
            finally
            {
                File.Delete(kept);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>A CI610's log read from an empty log folder ends, so the next read is taken and copies the log.</summary>
        [Fact]
        public void ReadingAnEmptyCI610LogFolderEndsAndTheNextReadCopiesTheLog()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p600log" + Guid.NewGuid().ToString("N"));
            string log = dm.Devices.Folder("io-modbus") + "/sytavik/log/device.log";
            Directory.CreateDirectory(dir);
            // The log file is moved out beside dir, as dir + ".log", which empties the device's
            // log folder; it is moved back before the second read, and finally moves it back if
            // the test stopped in between.
            File.Move(log, dir + ".log");
            while (dm.Messages.TryTake(out string earlier)) { }
            try
            {
                var param = new JObject { ["IPAddress"] = dm.Address("io-modbus"), ["DirectoryPath"] = dir };
                dm.Request("/Remoter/CI610/GetDeviceLog", param);
                File.Move(dir + ".log", log);
                dm.Request("/Remoter/CI610/GetDeviceLog", param);
                // Only the second read's closing question is expected as the next message, and its
                // copy must hold the device's start line.
                Assert.Equal("Question", dm.NextMessage());
                Assert.Contains("started at " + dm.Address("io-modbus"), File.ReadAllText(Path.Combine(dir, "device.log")));
            }
            finally
            {
                if (File.Exists(dir + ".log")) { File.Move(dir + ".log", log); }
                Directory.Delete(dir, true);
            }
        }
    }
}
