using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Host;
using Newtonsoft.Json.Linq;
using PelmeDor;
using PelmeDor.AddIns;
using PelmeDor.P600;
using PelmeDor.UI;
using Program.Tests.DeviceManager;
using SYRITIALib;
using TorvoLin;
using Xunit;

namespace Program.Tests.P600
{
    /// <summary>
    /// The demo project's Resource1 (processor type P600) in the stand-in host, opened through the P600 plug-in
    /// (022, with 013, 082 and the shared assemblies it scans) from Sytavik\Factory.
    /// </summary>
    public class P600Tests : IDisposable
    {
        private readonly HostApplication Application = new HostApplication((window, text) => { }, 1033, true);
        private readonly SytavikAddIn AddIn = new SytavikAddIn();
        private readonly HostProject Project = HostForm.DemoProject();
        private Array Custom = new object[0];
        private readonly P600TR TR;

        public P600Tests()
        {
            // Each test starts from the template database: the stand-in host's Resource1 folder (its path) is removed.
            if (Directory.Exists("Hardware.Configuration1.Resource1")) Directory.Delete("Hardware.Configuration1.Resource1", true);
            AddIn.OnConnection(Application, SyritiaConnectMode.syritiaCmStartup, null, ref Custom);
            new SytavikExplorer();
            AddIn.OnStartupComplete(ref Custom);
            Application.OpenProject(Project);
            JToken p = new JObject();
            p["Configuration"] = "Configuration1";
            p["Resource"] = "Resource1";
            TR = (P600TR)TAppManager.TApp.GetService<ITPManager>("TPManager").Project.GetTR(p).TR;
        }

        [Fact]
        public void ACPULessResourceHandsTheHostNoCompileExtension()
        {
            // 053 warns that the resource has no controller device to compile when there is none.
            Assert.Null(TR.GetDevice());
        }

        [Fact]
        public void ACPUAddedFromTheCatalogueCompilesIntoTrubootXml()
        {
            string id = null;
            TR.ServerClient.CreateRequest("/Business/CPU/AddDeviceByName", "PU611").Success(o => id = o as string).Request();
            Assert.False(string.IsNullOrEmpty(id));
            ISyritiaCompileExtension extension = TR.GetDevice().CompileObserver;
            Assert.NotNull(extension);
            bool errors = false;
            extension.OnCompile(Project, SyritiaCompileType.syritiaCtMake, ref errors);
            Assert.False(errors);
            string truboot = Path.Combine(TR.AppSession.GetAppBean("ResourcePath").GetValue<string>(), "truboot.xml");
            Assert.Contains("PU611", File.ReadAllText(truboot));
        }

        [Fact]
        public void TheCatalogueCPUsLOCTakesAnAIModuleWhoseChosenRangeAndModbusSlaveCompile()
        {
            string cpuId = null, groupId = null;
            JToken loc = null;
            JArray channels = null;
            TR.ServerClient.CreateRequest("/Business/CPU/AddDeviceByName", "PU611").Success(o => cpuId = o as string).Request();
            TR.ServerClient.CreateRequest("/LOC/GetLOCByParentId", cpuId).Success(o => loc = o as JToken).Request();
            JToken add = new JObject();
            add["ParentId"] = loc.Value<string>("Id");
            add["Name"] = "AI610";
            add["PositionName"] = "1";
            TR.ServerClient.CreateRequest("/Business/Channel/AddGroupByName", add).Success(o => groupId = o as string).Request();
            TR.ServerClient.CreateRequest("/View/Channel/GetChannelList", groupId).Success(o => channels = o as JArray).Request();
            Assert.Equal(4, channels.Count);
            JToken range = new JObject();
            range["ChannelId"] = channels[0]["Id"];
            range["ChannelType"] = "3";
            range["OPC"] = false;
            TR.ServerClient.CreateRequest("/Business/Channel/UpdateChannelList", new JArray(range)).Request();

            bool errors = false;
            TR.GetDevice().CompileObserver.OnCompile(Project, SyritiaCompileType.syritiaCtMake, ref errors);
            XElement truboot = XElement.Load(Path.Combine(TR.AppSession.GetAppBean("ResourcePath").GetValue<string>(), "truboot.xml"));
            Assert.Equal("3", truboot.Descendants("AI").Single().Elements("channel").First().Attribute("type").Value);
            // The Modbus slave sits on the CPU's own serial port.
            Assert.Equal("ttymxc1", truboot.Element("MB_SLAVE").Element("COM").Attribute("path").Value);
        }

        [Fact]
        public void ADeviceScannedOnTheChosenCardIsAddedAsTheResourcesCPU()
        {
            using (var device = new StandInDevice("PU611:press-left"))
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
            Assert.Contains("PU611", cpus.Values<string>());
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
            Application.CloseProject();
            AddIn.OnBeginShutdown(ref Custom);
        }
    }
}
