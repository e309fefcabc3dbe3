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
using Program.Tests.TATK;
using ValriNia;
using ValriNia.P500;
using ValriNia.P500.GUI;
using Xunit;

namespace Program.Tests.P500DeviceManager
{
    /// <summary>
    /// The device manager started as its start does (main window on a GUI thread), the P500 plug-in
    /// started as its loader does, and a stand-in P500 device on the test card's address.
    /// </summary>
    public class P500Fixture : IDisposable
    {
        public readonly VethFixture Veth = new VethFixture();
        public readonly P500StandInDevice Device = new P500StandInDevice(VethFixture.Address);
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

        public JObject Device500() => new JObject { ["NetworkCardId"] = VethFixture.Card, ["IPAddress"] = VethFixture.Address, ["DeviceType"] = "PU510" };

        public void Dispose()
        {
            // Under Mono a task page closed while a message box sits on it stays open: close what is left; the
            // app and its GUI thread stay up (tasks still ending ask it for their GUI).
            Main.BeginInvoke((MethodInvoker)(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Main).Reverse().ToList()) f.Close();
            }));
            Device.Dispose();
            Veth.Dispose();
        }
    }

    [Collection("Windows Forms")]
    public class P500DeviceManagerTests : IClassFixture<P500Fixture>
    {
        private readonly P500Fixture F;

        public P500DeviceManagerTests(P500Fixture fixture)
        {
            F = fixture;
            F.Device.Code = 0;
            lock (F.Device.Commands) F.Device.Commands.Clear();
            lock (F.Device.Received) F.Device.Received.Clear();
        }

        private bool Got(string method) { lock (F.Device.Commands) return F.Device.Commands.Any(c => (string)c["method"] == method); }

        /// <summary>The device as the scan lists it (069's reply through the plug-in's factory), on the test card.</summary>
        private JToken Listed(string type)
        {
            JObject reply = new JObject { ["ScanType"] = "Network", ["ScanProtocol"] = "TUDP2019", ["DeviceType"] = type, ["Name"] = "p500-test", ["SerialNumber"] = "P500-1", ["HardwareVersion"] = "HW-A", ["SoftwareVersion"] = "V1.0.0", ["RequestId"] = "7" };
            JToken device = F.App.GetService<ITDDFactoryManager>("TDDFactoryManager").TryFormat(reply);
            device["ScanInterface"] = device["NetworkCardId"] = VethFixture.Card;
            device["IPAddress"] = VethFixture.Address;
            return device;
        }

        /// <summary>Waits for a shown form of the type (and the condition) and gives it.</summary>
        private T Shown<T>(Func<T, bool> also = null) where T : Form
        {
            T found = null;
            F.WaitFor(b => (found = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (also == null || also(f)))) != null);
            Assert.NotNull(found);
            return found;
        }

        /// <summary>Runs the control's click handler on the GUI thread, through the form it is in.</summary>
        private static void Click(Form form, Control owner, string handler)
        {
            MethodInfo click = owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            form.Invoke((MethodInvoker)(() => click.Invoke(owner, new object[] { owner, EventArgs.Empty })));
        }

        [Fact]
        public void ReadsTheConfigurationPagesFromTheDevice()
        {
            JToken device = F.Request("/Remoter/GetDevice", F.Device500());
            Assert.Equal("UTC+08:00", (string)device["TimeZone"]);
            Assert.Equal("30", (string)device["DisplayTime"]);
            Assert.Equal("10.211.7.1", (string)device["ETHList"][0]["IPAddress"]);
            Assert.Equal("30", (string)device["Activation"]["RemainDay"]);
            Assert.Equal(VethFixture.Card, (string)device["NetworkCardId"]);
        }

        [Fact]
        public void SavingTheDetailFormsConfigurationSendsItTellsItAndClosesTheForm()
        {
            // The device's node opens its detail form, as a double click in the list does.
            ((P500DeviceNode)F.App.GetService<ITDNFactoryManager>("TDNFactoryManager").TryGenerate(Listed("PU510"))).OnDoubleClick();
            DeviceDetailForm form = Shown<DeviceDetailForm>();
            // The display time, 30 on the device, is changed.
            form.Invoke((MethodInvoker)(() => Descendants(form.DeviceConfig).OfType<TextBox>().First(t => t.Text == "30").Text = "45"));
            Click(form, form.DeviceConfig, "okBtn_Click");
            // The success message is shown, and the form, under the task's page while it ran, closes.
            Assert.Equal(1, F.WaitFor(b => { lock (F.Device.Received) return b > 0 && !form.Visible && F.Device.Received.ContainsKey("sytavik.event.set.config"); }));
            Assert.False(form.Visible, "the detail form stays open");
            string saved;
            lock (F.Device.Received) saved = Encoding.UTF8.GetString(F.Device.Received["sytavik.event.set.config"]);
            Assert.Contains("display_time=\"45\"", saved);
        }

        [Fact]
        public void ACI510sTcpTimeoutIsReadAsItsSaveWritesIt()
        {
            string config = F.Device.Config;
            F.Device.Config = config.Replace("PU510", "CI510").Replace("</DEVICE>", "<SLAVE slave_id=\"3\" mode=\"TRUBUS_TCP\"><TCP timeout=\"2500\" tcp_port=\"502\" /></SLAVE></DEVICE>");
            try
            {
                JObject param = F.Device500();
                param["DeviceType"] = "CI510";
                JToken device = F.Request("/Remoter/GetDevice", param);
                Assert.Equal(2500, (int)device["SLAVE"]["TCPTimeout"]);
                Assert.Equal("502", (string)device["SLAVE"]["TCPPort"]);
            }
            finally { F.Device.Config = config; }
        }

        [Fact]
        public void BlinkRestartAndFactoryResetReachTheDevice()
        {
            int boxes = 0;
            foreach (var job in new[] { ("/Remoter/BlinkDevice", "link"), ("/Remoter/RestartDevice", "restart"), ("/Remoter/ResetDevice", "factory") })
            {
                F.Request(job.Item1, F.Device500());
                boxes += F.WaitFor(b => Got("sytavik.event.set." + job.Item2));
                Assert.True(Got("sytavik.event.set." + job.Item2));
            }
            Assert.Equal(0, boxes);
        }

        [Fact]
        public void ACommandTheDeviceRefusesIsShownAsAnError()
        {
            F.Device.Code = 5;
            JObject param = F.Device500();
            param["ActivationCode"] = "0000-1111";
            F.Request("/Remoter/ActiveDevice", param);
            Assert.Equal(1, F.WaitFor(b => b > 0));
            Assert.Equal("0000-1111", (string)F.Device.Commands.Single()["code"]);
        }

        [Fact]
        public void ReadsTheDeviceLogIntoAFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "p500-test-device.log");
            File.Delete(path);
            JObject param = F.Device500();
            param["FilePath"] = path;
            F.Request("/Remoter/GetDeviceLog", param);
            Assert.Equal(1, F.WaitFor(b => b > 0 && File.Exists(path) && new FileInfo(path).Length == F.Device.Log.Length));
            Assert.Equal(F.Device.Log, File.ReadAllBytes(path));
        }

        private static string MakeFirmware(string name, bool withConfig)
        {
            string path = Path.Combine(Path.GetTempPath(), name + ".tar.gz");
            using (var tar = TarArchive.CreateOutputTarArchive(new GZipOutputStream(File.Create(path))))
            {
                string dir = Path.Combine(Path.GetTempPath(), name);
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(Path.Combine(dir, "rootfs.bin"), Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray());
                if (withConfig) File.WriteAllText(Path.Combine(dir, "config"), "[Info]\nHARDWARE_VERSION={HW-A}\nFIRMWARE_VERSION=\"V1.1.0\"\n");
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
            Assert.Equal("HW-A", (string)info["HardwareVersion"]);
            JObject param = F.Device500();
            param["FilePath"] = path;
            param["HardwareVersion"] = info["HardwareVersion"];
            param["SoftwareVersion"] = info["SoftwareVersion"];
            // The request returns once the upgrade has ended (after its message), as the batch upgrade needs.
            var request = new Thread(() => F.Request("/Remoter/UpgradeFirmware", param));
            request.Start();
            Assert.Equal(1, F.WaitFor(b => { lock (F.Device.Received) return b > 0 && F.Device.Received.ContainsKey("sytavik.event.set.upgrade"); }));
            lock (F.Device.Received) Assert.Equal(File.ReadAllBytes(path), F.Device.Received["sytavik.event.set.upgrade"]);
            Assert.True(request.Join(5000));
        }

        [Fact]
        public void TheToolbarsBatchUpgradeTakesTheFileAndUpgradesTheChosenDevice()
        {
            string path = MakeFirmware("ci510-v1.1.0", true);
            // The file dialog's filter is a text (an untranslated one is no filter): a language with that text.
            var texts = (TorvoLin.LanguageHelperImpl)TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper");
            F.App.GetService<TorvoLin.Service.ILanguageService>("LanguageService").AddText(new JObject { ["Language"] = "DEFAULT", ["Name"] = "P500.FBU.FileFilter", ["Value"] = "Firmware package (*.tar.gz)|*.tar.gz" });
            string language = texts.Language;
            texts.Language = "DEFAULT";
            // The toolbar hands the device type's factory and the listed devices of that type to the manager.
            string factory = (string)F.App.GetService<ITDTManager>("TDTManager").GetTDTByValue("CI510")["TFBUFactory"];
            var manager = F.App.GetService<ITFBUFactoryManager>("TFBUFactoryManager");
            JObject arg = new JObject { ["TFBUFactory"] = factory, ["DeviceList"] = new JArray(Listed("CI510")) };
            Form main = Application.OpenForms.OfType<MainWindowForm>().First();
            main.BeginInvoke((MethodInvoker)(() => manager.Startup(arg)));
            // The file dialog: the archive's name, then Open.
            Form dialog = Shown<Form>(f => f.GetType().Name == "DialogForm");
            dialog.Invoke((MethodInvoker)(() =>
            {
                Control[] controls = Descendants(dialog).ToArray();
                controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
            }));
            // The batch form lists the device that takes the file's hardware: OK.
            Form batch = Shown<Form>(f => f.GetType().Name == "BetchUpgradeFirmwareForm");
            Click(batch, batch, "okBtn_Click");
            texts.Language = language;
            Assert.Equal(1, F.WaitFor(b => { lock (F.Device.Received) return b > 0 && F.Device.Received.ContainsKey("sytavik.event.set.upgrade"); }));
            lock (F.Device.Received) Assert.Equal(File.ReadAllBytes(path), F.Device.Received["sytavik.event.set.upgrade"]);
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Descendants(k)));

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
