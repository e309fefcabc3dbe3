using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using Program.Tests.DeviceManager;
using ValriNia;
using ValriNia.P500;
using Xunit;

namespace Program.Tests.P500DeviceManager
{
    /// <summary>
    /// The device manager started as its start does (main window on a GUI thread), the P500 plug-in
    /// started as its loader does, and a stand-in P500 device on the test card's address.
    /// </summary>
    public class P500Fixture : IDisposable
    {
        public readonly StandInDevice Device = new StandInDevice("PU510:pu510-test");
        public ValriNia.ITApp App;
        public IEventServerClient Client;
        private MainWindowForm Main;
        private readonly Thread Gui;

        public P500Fixture()
        {
            var ready = new ManualResetEvent(false);
            Gui = new Thread(() =>
            {
                App = new TAppFactoryImpl().Generate();
                TorvoLin.TAppManager.Startup(App);
                Main = App.GetService<MainWindowForm>("MainWindowForm");
                Main.Show();
                var plugin = new P500PluginImpl();
                plugin.Startup();
                var app = (IApplication)typeof(P500PluginImpl).GetField("App", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin);
                Client = app.AppSession.GetAppBean("EventServerClient").GetValue<IEventServerClient>();
                ready.Set();
                Application.Run(Main);
            });
            Gui.SetApartmentState(ApartmentState.STA);
            Gui.IsBackground = true;
            Gui.Start();
            ready.WaitOne();
        }

        public JToken Request(string url, object param)
        {
            JToken result = null;
            Exception error = null;
            Client.CreateRequest(url, param).Success(o => result = o as JToken).Error(e => error = e).Request();
            if (error != null) throw error;
            return result;
        }

        /// <summary>Waits for the condition, answering any message box the program shows; returns their count.</summary>
        public int WaitFor(Func<int, bool> done)
        {
            int boxes = 0;
            for (int i = 0; i < 200 && !done(boxes); i++)
            {
                Thread.Sleep(50);
                Main.Invoke((MethodInvoker)(() =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) { boxes++; f.Close(); }
                }));
            }
            return boxes;
        }

        public JObject Device500() => new JObject { ["NetworkCardId"] = Device.Card, ["IPAddress"] = Device.Addresses[0], ["DeviceType"] = "PU510" };

        public void Dispose()
        {
            // Under Mono a task page closed while a message box sits on it stays open: close what is left; the
            // app and its GUI thread stay up (tasks still ending ask it for their GUI).
            Main.BeginInvoke((MethodInvoker)(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Main).Reverse().ToList()) f.Close();
            }));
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
            Assert.Equal("UTC+08:00", (string)device["TimeZone"]);
            Assert.Equal(F.Device.Addresses[0], (string)device["ETHList"][0]["IPAddress"]);
            Assert.Equal("30", (string)device["Activation"]["RemainDay"]);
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
        public void AnActivationCodeTheDeviceRefusesIsShownAsAnError()
        {
            JObject param = F.Device500();
            param["ActivationCode"] = " ";
            F.Request("/Remoter/ActiveDevice", param);
            Assert.Equal(1, F.WaitFor(b => b > 0));
            Assert.NotNull(F.Device.WaitFor("refused an empty activation code", 100));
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

        [Fact]
        public void ScanRepliesOfP500TypesBecomeP500DevicesAndOthersAreLeft()
        {
            var formats = F.App.GetService<ITDDFactoryManager>("TDDFactoryManager");
            JObject reply = new JObject { ["ScanType"] = "Network", ["ScanProtocol"] = "TUDP2019", ["DeviceType"] = "CI510", ["Name"] = "ci", ["SerialNumber"] = "CI510-1", ["RequestId"] = "7" };
            JToken device = formats.TryFormat(reply);
            Assert.Equal("P500", (string)device["ProductFamily"]);
            Assert.Equal("CI510-1", (string)device["SerialNumber"]);
            Assert.Equal("P500TDNFactory", (string)device["TDNFactory"]);
            Assert.Equal("P500TDDCFactory", (string)device["TDDCFactory"]);
            reply["DeviceType"] = "PU720";
            Assert.Null(formats.TryFormat(reply));
        }
    }
}
