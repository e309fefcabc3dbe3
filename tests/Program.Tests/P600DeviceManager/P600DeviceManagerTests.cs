using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using Program.Tests.DeviceManager;
using Xunit;

namespace Program.Tests.P600DeviceManager
{
    /// <summary>
    /// The P600 jobs of the DCP device manager through the plug-in's routes, against a stand-in P600 device (TDCP
    /// frames, its SNMP agent and its SFTP endpoint) on a veth pair in a namespace of the test's own.
    /// </summary>
    [Collection("Windows Forms")]
    public class P600DeviceManagerTests : IClassFixture<P600Fixture>
    {
        readonly P600Fixture dm;

        public P600DeviceManagerTests(P600Fixture fixture) { dm = fixture; }

        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 50 && !done(); i++) { Thread.Sleep(100); }
        }

        static StandInDevice Device() { return new StandInDevice("PU620:press-left"); }

        [Fact]
        public void ScanListsTheDeviceWithItsAddressNameAndType()
        {
            using (var device = Device())
            {
                JToken found = dm.Scan(device);
                Assert.NotNull(found);
                Assert.Equal(device.Addresses[0], found.Value<string>("IPAddress"));
                Assert.Equal("press-left", found.Value<string>("Name"));
                Assert.Equal("PU620", found.Value<string>("DeviceType"));
                Assert.Equal("TDCP2024", found.Value<string>("ScanProtocol"));
            }
        }

        [Fact]
        public void BlinkReachesTheScannedDevice()
        {
            using (var device = Device())
            {
                JToken found = dm.Scan(device);
                dm.Request("/Remoter/TDCP/Blink", new JObject { ["NetworkCardId"] = found["NetworkCardId"], ["MACAddress"] = found["MACAddress"] });
                Assert.EndsWith("blinking 500 ms on, 500 ms off for 10000 ms", device.WaitFor("blinking"));
            }
        }

        [Fact]
        public void SetIPMovesTheDeviceAndABadMaskIsRefused()
        {
            using (var device = Device())
            {
                JToken found = dm.Scan(device);
                string moved = device.Subnet + ".66";
                JObject param(string mask) => new JObject
                {
                    ["NetworkCardId"] = found["NetworkCardId"], ["MACAddress"] = found["MACAddress"],
                    ["IPAddress"] = moved, ["SubNetMask"] = mask, ["Gateway"] = device.Subnet + ".1",
                };
                dm.Request("/Remoter/TDCP/UpdateIPAddress", param("255.0.255.0"));
                Assert.NotNull(device.WaitFor("refused address"));
                Assert.Equal(device.Addresses[0], dm.Scan(device).Value<string>("IPAddress"));
                dm.Request("/Remoter/TDCP/UpdateIPAddress", param("255.255.255.0"));
                Assert.NotNull(device.WaitFor("moved to " + moved));
                Assert.Equal(moved, dm.Scan(device).Value<string>("IPAddress"));
            }
        }

        [Fact]
        public void DetailTabReadsTheDeviceOverSnmp()
        {
            using (var device = Device())
            {
                var detail = (JToken)dm.Request("/Remoter/PU620/GetDeviceDetail", device.Addresses[0]);
                Assert.Equal("press-left", detail.Value<string>("DeviceName"));
                Assert.Equal("PU620", detail.Value<string>("DeviceType"));
                Assert.Equal("V1.0.0", detail.Value<string>("SoftwareVersion"));
                Assert.StartsWith("PU620-", detail.Value<string>("SerialNumber"));
            }
        }

        [Fact]
        public void EthernetTabReadsBothPortsOfTheDevice()
        {
            using (var device = Device())
            {
                JToken found = dm.Scan(device);
                var ports = (JToken)dm.Request("/Remoter/PU620/GetETHList", new JObject { ["IPAddress"] = device.Addresses[0], ["MACAddress"] = found["MACAddress"] });
                Assert.Equal(device.Addresses[0], ports["ETH1"].Value<string>("IPAddress"));
                Assert.Equal("255.255.255.0", ports["ETH1"].Value<string>("SubNetMask"));
                Assert.Equal("192.168.1.10", ports["ETH2"].Value<string>("IPAddress"));
            }
        }

        [Fact]
        public void RenameSendsTheNameAsPunycodeAndTheDetailShowsItDecoded()
        {
            using (var device = Device())
            {
                string earlier;
                while (dm.Messages.TryTake(out earlier)) { }
                dm.Request("/Remoter/PU620/UpdateDeviceName", new JObject { ["IPAddress"] = device.Addresses[0], ["DeviceName"] = "pressé-gauche" });
                Assert.Equal("${P600.MessageType.Info}|${P600.Remoter.UpdateDeviceName.Succeed}", dm.NextMessage());
                Assert.EndsWith("renamed xn--press-gauche-feb", device.WaitFor("renamed"));
                var detail = (JToken)dm.Request("/Remoter/PU620/GetDeviceDetail", device.Addresses[0]);
                Assert.Equal("pressé-gauche", detail.Value<string>("DeviceName"));
            }
        }

        [Fact]
        public void TimeSyncSetsTheDeviceClockToNow()
        {
            using (var device = Device())
            {
                long stamp = Convert.ToInt64(dm.Request("/Remoter/TSNMP/NTP/PU620/Startup", device.Addresses[0]));
                string line = device.WaitFor("clock set to ");
                DateTime set = DateTime.Parse(line.Substring(line.IndexOf("clock set to ") + 13));
                Assert.InRange((DateTime.Now - set).TotalSeconds, -5, 60);
                Assert.NotEqual(0, stamp);
            }
        }

        [Fact]
        public void RestartAndResetEachReachTheDevice()
        {
            using (var device = Device())
            {
                dm.Request("/Remoter/TSNMP/PU620/RestartDevice", device.Addresses[0]);
                Assert.NotNull(device.WaitFor("restarted"));
                dm.Request("/Remoter/TSNMP/PU620/ResetDevice", device.Addresses[0]);
                Assert.NotNull(device.WaitFor("factory settings"));
            }
        }

        [Fact]
        public void ActivationSendsTheCodeAndReadsTheStatusBack()
        {
            using (var device = Device())
            {
                var status = (JToken)dm.Request("/Remoter/Device/PU620/Activate", new JObject { ["IPAddress"] = device.Addresses[0], ["Code"] = "ABCD-1234" });
                Assert.EndsWith("activated with code ABCD-1234", device.WaitFor("activated"));
                Assert.Equal("ABCD-1234", status.Value<string>("Code"));
                Assert.Equal("Activate", status.Value<string>("Status"));
            }
        }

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
                string good = TarGz(Path.Combine(dir, "a"), "PU730_V2.0.0.tar.gz", "hardware_version=\"{HW-B,HW-C}\"\nsoftware_version=\"V2.0.0\"\n");
                var file = (JToken)dm.Request("/Actuator/Upgrade/PU730/GetFile", good);
                Assert.Equal("HW-B;HW-C", file.Value<string>("HardwareVersion"));
                Assert.Equal("V2.0.0", file.Value<string>("SoftwareVersion"));
                Assert.Equal(good, file.Value<string>("FilePath"));
                string bad = TarGz(Path.Combine(dir, "b"), "PU730_V2.0.1.tar.gz", null);
                Assert.Null(dm.Request("/Actuator/Upgrade/PU730/GetFile", bad));
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void FirmwareUpgradeUploadsOverSftpAndTheDeviceRunsItAndWithoutADeviceEndsInAnError()
        {
            using (var device = Device())
            {
                string dir = Path.Combine(Path.GetTempPath(), "p600fw" + Guid.NewGuid().ToString("N"));
                try
                {
                    string file = TarGz(dir, "PU620_V2.0.0.tar.gz", "hardware_version=\"{1.0}\"\nsoftware_version=\"V2.0.0\"\n");
                    string earlier;
                    while (dm.Messages.TryTake(out earlier)) { }
                    dm.Request("/Remoter/PU620/UpgradeFirmware", new JObject { ["IPAddress"] = device.Subnet + ".99", ["FilePath"] = file });
                    Assert.StartsWith("${Common.MessageType.Error}|", dm.NextMessage());
                    dm.Request("/Remoter/PU620/UpgradeFirmware", new JObject { ["IPAddress"] = device.Addresses[0], ["FilePath"] = file });
                    Assert.StartsWith("${P600.MessageType.Info}|", dm.NextMessage());
                    Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(device.Folder("press-left") + "/sytavik/system_update/PU620_V2.0.0.tar.gz"));
                    var detail = (JToken)dm.Request("/Remoter/PU620/GetDeviceDetail", device.Addresses[0]);
                    Assert.Equal("V2.0.0", detail.Value<string>("SoftwareVersion"));
                }
                finally { Directory.Delete(dir, true); }
            }
        }

        [Fact]
        public void BatchUpgradeUploadsTheFileToEachListedDevice()
        {
            using (var device = new StandInDevice("PU620:press-left", "PU620:press-right"))
            {
                string dir = Path.Combine(Path.GetTempPath(), "p600fw" + Guid.NewGuid().ToString("N"));
                try
                {
                    string file = TarGz(dir, "PU620_V2.1.0.tar.gz", "hardware_version=\"{1.0}\"\nsoftware_version=\"V2.1.0\"\n");
                    JObject listed(int n) => new JObject { ["IPAddress"] = device.Addresses[n], ["Name"] = n == 0 ? "press-left" : "press-right", ["DeviceType"] = "PU620", ["HardwareVersion"] = "1.0" };
                    dm.Request("/Remoter/PU620/BetchUpgradeFirmware", new JObject { ["FilePath"] = file, ["DeviceList"] = new JArray(listed(0), listed(1)) });
                    Assert.NotNull(device.WaitFor("now running V2.1.0", 20000));
                    Assert.NotNull(device.WaitFor("now running V2.1.0", 20000));
                    foreach (string name in new[] { "press-left", "press-right" })
                    {
                        Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(device.Folder(name) + "/sytavik/system_update/PU620_V2.1.0.tar.gz"));
                    }
                }
                finally { Directory.Delete(dir, true); }
            }
        }

        [Fact]
        public void ReadingTheLogCopiesTheDeviceLogFolderOverSftp()
        {
            using (var device = Device())
            {
                string dir = Path.Combine(Path.GetTempPath(), "p600log" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                try
                {
                    dm.Request("/Remoter/PU620/GetDeviceLog", new JObject { ["IPAddress"] = device.Addresses[0], ["DirectoryPath"] = dir });
                    string copy = Path.Combine(dir, "device.log");
                    // The copy is readable once the download has closed it.
                    Func<string> read = () => { try { return File.ReadAllText(copy); } catch (IOException) { return ""; } };
                    WaitFor(() => read().Contains("started at " + device.Addresses[0]));
                    Assert.Contains("started at " + device.Addresses[0], read());
                }
                finally { Directory.Delete(dir, true); }
            }
        }
    }
}
