using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using Program.Tests.DeviceManager;
using Xunit;

namespace Program.Tests.P500
{
    /// <summary>
    /// A P500 resource with stand-in devices (stubs/Devices) on the test's card: the scan its resource node starts, and a
    /// CI510's configuration read from the device.
    /// </summary>
    public class P500NetworkTests
    {
        /// <summary>
        /// The resource's explorer, as the host shows it, loads its resource node, which scans the first card: the
        /// CI510 that answers is offered among the devices found on the network, and added from there as its menu item adds it.
        /// </summary>
        [Fact]
        public void LoadingTheResourceScansAndOffersTheDeviceFound()
        {
            using (var devices = new StandInDevice("CI510:ci510"))
            using (var host = new AddInHost("P500"))
            {
                host.ShowRoot();
                // What the explorer's Load does as the host shows it.
                ((IAppUIRender)host.TR.GetExplorer()).RenderUI();
                JArray found = null;
                for (int wait = 0; wait < 50 && found == null; wait++)
                {
                    Thread.Sleep(100);
                    found = host.Request<JArray>("/Remote/DeviceScanner/GetSlaveDeviceList");
                }
                JToken ci510 = found.Single();
                Assert.Equal(devices.Addresses[0], ci510.Value<string>("IPAddress"));

                host.Request("/Business/CPU/AddCPUByName", "P500");
                string cpuId = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
                host.Request("/Remote/Slave/AddDevice", new JObject { ["ParentId"] = cpuId, ["NetworkCardId"] = ci510["NetworkCardId"],
                    ["IPAddress"] = ci510["IPAddress"], ["DeviceType"] = ci510["DeviceType"] });
                Assert.Single(host.Request<JArray>("/Views/Slave/GetDeviceList", cpuId), d => d.Value<string>("IPAddress") == devices.Addresses[0]);
            }
        }

        /// <summary>
        /// A CI510 slave's "Read configuration from device": the modules of the device's IO configuration (LOC_0 with a
        /// DI510 and an AI530) are added under the slave.
        /// </summary>
        [Fact]
        public void ReadingACI510sConfigurationAddsItsModules()
        {
            using (var devices = new StandInDevice("CI510:ci510"))
            using (var host = new AddInHost("P500"))
            {
                host.ShowRoot();
                string deviceId = AddCI510(host, devices.Addresses[0]);

                host.Request("/Remote/Slave/CI510/LOC/GetLOCList", new JObject { ["DeviceId"] = deviceId });

                string hubId = host.Request<JToken>("/LOC/GetHubByParentId", deviceId).Value<string>("Id");
                var loc = host.Request<JArray>("/LOC/GetLOCList", hubId).Single();
                var groups = host.Request<JArray>("/Channel/GetGroupList", loc.Value<string>("Id"));
                Assert.Equal(new[] { "DI510", "AI530" }, groups.Select(g => g.Value<string>("ModuleTypeName")));
                Assert.Equal(new[] { 8, 4 }, groups.Select(g => host.Request<JArray>("/Channel/GetChannelList", g.Value<string>("Id")).Count));
            }
        }

        /// <summary>
        /// The same read for a CI510 at an address on no card: the request returns, "No device can be reached" is shown
        /// once, and once it is answered the task's page is closed.
        /// </summary>
        [Fact]
        public void ReadingAnUnreachableCI510ShowsItsMessageAndClosesThePage()
        {
            using (var host = new AddInHost("P500"))
            {
                host.ShowRoot();
                string deviceId = AddCI510(host, "192.0.2.7");

                host.Request("/Remote/Slave/CI510/LOC/GetLOCList", new JObject { ["DeviceId"] = deviceId });

                var root = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").RootGUI;
                string[] boxes = new string[0];
                bool pageOpen = true;
                for (int wait = 0; wait < 100 && (boxes.Length == 0 || pageOpen); wait++)
                {
                    Thread.Sleep(100);
                    root.Invoke((MethodInvoker)(() =>
                    {
                        var open = Application.OpenForms.Cast<Form>().ToList();
                        pageOpen = open.Any(f => f.GetType().Name == "LOCRemoteTaskPage");
                        foreach (Form box in open.Where(f => f.GetType().Name.Contains("MessageBox")))
                        {
                            boxes = boxes.Append((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box)).ToArray();
                            box.Close();
                        }
                    }));
                }
                Assert.Equal(new[] { host.Bean<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Remote.ConnectableDevicesNULL}") }, boxes);
                Assert.False(pageOpen);
            }
        }

        /// <summary>
        /// A P500 CPU with a catalogue CI510 slave at the address, as the slave's add form adds it; returns the slave's id.
        /// </summary>
        private static string AddCI510(AddInHost host, string address)
        {
            host.Request("/Business/CPU/AddCPUByName", "P500");
            string cpuId = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
            var ci510 = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", "CI510");
            var position = host.Request<JArray>("/Slave/Position/GetPositionList", cpuId)[0];
            ci510["ParentId"] = cpuId;
            ci510["Name"] = "CI1";
            ci510["IPAddress"] = address;
            ci510["PositionId"] = position["Id"];
            ci510["PositionName"] = position["Name"];
            return host.Request<string>("/Business/Slave/AddDevice", ci510);
        }
    }
}
