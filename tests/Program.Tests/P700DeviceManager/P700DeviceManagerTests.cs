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
using ValriNia.P700;
using Xunit;

namespace Program.Tests.P700DeviceManager
{
    /// <summary>
    /// The device manager started as its start does (main window on a GUI thread), the P700 plug-in
    /// started as its loader does, and a stand-in P700 device on the test card's address.
    /// </summary>
    public class P700Fixture : IDisposable
    {
        public readonly VethFixture Veth = new VethFixture();
        public readonly P700StandInDevice Device = new P700StandInDevice(VethFixture.Address);
        public IEventServerClient Client;
        private MainWindowForm Main;

        public P700Fixture()
        {
            var ready = new ManualResetEvent(false);
            var gui = new Thread(() =>
            {
                ValriNia.ITApp app = new TAppFactoryImpl().Generate();
                TorvoLin.TAppManager.Startup(app);
                Main = app.GetService<MainWindowForm>("MainWindowForm");
                Main.Show();
                var plugin = new P700PluginImpl();
                plugin.Startup();
                var p700 = (IApplication)typeof(P700PluginImpl).GetField("App", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin);
                Client = p700.AppSession.GetAppBean("EventServerClient").GetValue<IEventServerClient>();
                ready.Set();
                Application.Run(Main);
            });
            gui.SetApartmentState(ApartmentState.STA);
            gui.IsBackground = true;
            gui.Start();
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
            for (int i = 0; i < 300 && !done(boxes); i++)
            {
                Thread.Sleep(50);
                Main.Invoke((MethodInvoker)(() =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) { boxes++; f.Close(); }
                }));
            }
            return boxes;
        }

        public JObject Device700() => new JObject { ["NetworkCardId"] = VethFixture.Card, ["IPAddress"] = VethFixture.Address, ["Name"] = "pu710", ["DeviceType"] = "PU710" };

        public byte[] Received(string method) { lock (Device.Received) return Device.Received.TryGetValue(method, out byte[] data) ? data : null; }

        public void Dispose()
        {
            Device.Dispose();
            Veth.Dispose();
        }
    }

    [Collection("Windows Forms")]
    public class P700DeviceManagerTests : IClassFixture<P700Fixture>
    {
        private readonly P700Fixture F;

        public P700DeviceManagerTests(P700Fixture fixture)
        {
            F = fixture;
            F.Device.Code = 0;
            lock (F.Device.Commands) F.Device.Commands.Clear();
            lock (F.Device.Received) F.Device.Received.Clear();
        }

        private bool Got(string method) { lock (F.Device.Commands) return F.Device.Commands.Any(c => (string)c["method"] == method); }

        [Fact]
        public void RestartAndFactoryResetReachTheDevice()
        {
            int boxes = 0;
            foreach (var job in new[] { ("/Remote/RestartDevice", "restart"), ("/Remote/ResetDevice", "factory") })
            {
                F.Request(job.Item1, F.Device700());
                boxes += F.WaitFor(b => Got("sytavik.event.set." + job.Item2));
                Assert.True(Got("sytavik.event.set." + job.Item2));
            }
            Assert.Equal(0, boxes);
        }

        [Fact]
        public void ActivationSendsTheCodeToTheDevice()
        {
            JObject param = F.Device700();
            param["ActivationCode"] = "A1B2C3D4";
            F.Request("/Remote/ActiveDevice", param);
            Assert.Equal(0, F.WaitFor(b => Got("sytavik.event.set.activation")));
            Assert.Equal("A1B2C3D4", (string)F.Device.Commands.Single()["code"]);
        }

        private static string MakeFirmware(string name, int size)
        {
            string path = Path.Combine(Path.GetTempPath(), name + ".tar.gz");
            string dir = Path.Combine(Path.GetTempPath(), name);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "app.bin"), Enumerable.Range(0, size).Select(i => (byte)(i * 7919 >> 3)).ToArray());
            File.WriteAllText(Path.Combine(dir, "config"), "[Info]\nHARDWARE_VERSION={1.0,1.1}\nFIRMWARE_VERSION=\"2.4.0\"\n");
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
            Assert.Equal(1, F.WaitFor(b => b > 0 && F.Received("sytavik.event.set.upgrade") != null));
            Assert.Equal(File.ReadAllBytes(path), F.Received("sytavik.event.set.upgrade"));
        }

        [Fact]
        public void BatchUpgradeSendsTheArchiveToEachListedDevice()
        {
            // The task of a test before ends on its timer's next tick (a second): the batch starts after it.
            string path = MakeFirmware("p700-fw-batch", 300000);
            Thread.Sleep(1500);
            F.Request("/Remote/BetchUpgradeFirmware", new JObject { ["FilePath"] = path, ["DeviceList"] = new JArray(F.Device700()) });
            // The page shows a row for the device, its texts within the row.
            Form page = null;
            F.WaitFor(b => (page = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "CM720BetchUpgradeFirmwareRemoteTaskPage")) != null);
            Label name = Descendants(page).OfType<Label>().First(l => l.Text == "pu710");
            Assert.True(name.Bottom <= name.Parent.Parent.Height, "the device name lies below its row");
            // The end is told by a message over the page.
            Assert.Equal(1, F.WaitFor(b => b > 0 && F.Received("sytavik.event.set.upgrade") != null));
            Assert.Equal(File.ReadAllBytes(path), F.Received("sytavik.event.set.upgrade"));
            // The batch's task ends, and its page closes, on its timer's next tick.
            F.WaitFor(b => !page.Visible);
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Descendants(k)));

        [Fact]
        public void AnAI710ChannelsTypeShowsItsNameAndAChosenTypeIsStoredAsItsValueWithItsRange()
        {
            JObject channel = new JObject { ["Name"] = "CH1", ["ChannelType"] = "2", ["WaveFilter"] = "10", ["LowerLimit"] = "4", ["UpperLimit"] = "20" };
            JObject module = new JObject { ["Category"] = "AI", ["ModuleType"] = "5", ["ModuleTypeName"] = "AI710", ["ChannelList"] = new JArray(channel) };
            Form main = Application.OpenForms.OfType<MainWindowForm>().First();
            main.Invoke((MethodInvoker)(() =>
            {
                var form = new Form();
                var panel = new AI710ChannelListPanel { ServerClient = F.Client, Dock = DockStyle.Fill };
                form.Controls.Add(panel);
                form.Show();
                try
                {
                    panel.RenderUI(module);
                    var grid = (DataGridView)panel.Controls.Find("dataGridView", true).Single();
                    DataGridViewCell type = grid.Rows[0].Cells[1];
                    Assert.Equal("4-20 mA", type.Value);
                    // Editing it first leaves the type as it is (the grid rebinding under Mono would store the list item's text).
                    grid.CurrentCell = type;
                    grid.BeginEdit(true);
                    Assert.Equal("2", (string)channel["ChannelType"]);
                    grid.CancelEdit();
                    // Under Mono a chosen entry is kept as the name it shows.
                    type.Value = "0-10 V";
                    Assert.Equal("3", (string)channel["ChannelType"]);
                    Assert.Equal("0", (string)channel["LowerLimit"]);
                    Assert.Equal("10", (string)channel["UpperLimit"]);
                    Assert.Equal("0-10 V", grid.Rows[0].Cells[3].Value);
                }
                finally { form.Close(); }
            }));
        }

        [Fact]
        public void ChannelGroupsAreReadAndAModuleOfTheCatalogueIsSaved()
        {
            JToken ioc = F.Request("/Remote/ChannelGroup/GetIOC", F.Device700());
            Assert.Equal("DI710", (string)ioc["ModuleList"][0]["ModuleTypeName"]);

            JToken ao = F.Request("/Hardware/ChannelGroup/GetGroupByName", "AO710");
            ao["PositionName"] = "2";
            ((JArray)ioc["ModuleList"]).Add(ao);
            JObject device = F.Device700();
            device["IOC"] = ioc;
            F.Request("/Remote/ChannelGroup/UpdateIOC", device);
            F.WaitFor(b => F.Received("sytavik.event.set.io") != null);
            string saved = Encoding.UTF8.GetString(F.Received("sytavik.event.set.io"));
            Assert.Contains("name=\"DI710\"", saved);
            Assert.Contains("name=\"AO710\"", saved);
        }
    }
}
