using System;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Program.Tests.DeviceManager;
using ValriNia.P500.GUI;
using Xunit;

namespace Program.Tests.P500DeviceManager
{
    /// <summary>
    /// A stand-in P500 device, then the UDP device manager started as ValriNia.exe starts it; requests go to the P500
    /// plug-in's routes through the listed device's node, as its screens send them.
    /// </summary>
    public class P500Fixture : IDisposable
    {
        public readonly StandInDevice Device = new StandInDevice("PU510:pu510-test");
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
        public void SavesAChangedConfigurationThatTheNextReadShows()
        {
            JToken device = F.Request("/Remoter/GetDevice", F.Device500());
            device["DisplayTime"] = "45";
            device["TimeZone"] = "UTC-03:00";
            F.Request("/Remoter/UpdateDevice", device);
            F.WaitFor(b => F.Device.WaitFor("configuration stored", 100) != null);
            device = F.Request("/Remoter/GetDevice", F.Device500());
            Assert.Equal("45", (string)device["DisplayTime"]);
            Assert.Equal("UTC-03:00", (string)device["TimeZone"]);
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
        public void ActivationIsSeenByTheNextReadAndACodeTheDeviceRefusesIsShownAsAnError()
        {
            JObject param = F.Device500();
            param["ActivationCode"] = " ";
            F.Request("/Remoter/ActiveDevice", param);
            Assert.Equal(1, F.WaitFor(b => b > 0));
            param["ActivationCode"] = "0000-1111";
            F.Request("/Remoter/ActiveDevice", param);
            Assert.Equal(0, F.WaitFor(b => F.Device.WaitFor("activated with code 0000-1111", 100) != null));
            Assert.Equal("0", (string)F.Request("/Remoter/GetDevice", F.Device500())["Activation"]["RemainDay"]);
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

        private static string MakeFirmware(string name, bool withConfig)
        {
            string path = Path.Combine(Path.GetTempPath(), name + ".tar.gz");
            using (var tar = TarArchive.CreateOutputTarArchive(new GZipOutputStream(File.Create(path))))
            {
                string dir = Path.Combine(Path.GetTempPath(), name);
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(Path.Combine(dir, "rootfs.bin"), Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray());
                if (withConfig) File.WriteAllText(Path.Combine(dir, "config"), "[Info]\nHARDWARE_VERSION={1.0}\nFIRMWARE_VERSION=\"V1.1.0\"\n");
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
            string stored = Path.Combine(F.Device.Folder("pu510-test"), "firmware.tar.gz");
            Assert.Equal(1, F.WaitFor(b => b > 0 && File.Exists(stored)));
            Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(stored));
            Assert.Equal("V1.1.0", (string)F.Request("/Remoter/GetDevice", F.Device500())["SoftwareVersion"]);
        }

        [Fact]
        public void AnArchiveWithoutItsConfigGivesNoFirmwareInfo()
        {
            Assert.Null(F.Request("/UpgradeFirmwareFile/GetFileInfo", MakeFirmware("pu510-broken", false)));
        }
    }
}
