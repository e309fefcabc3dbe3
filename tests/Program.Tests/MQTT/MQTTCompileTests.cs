using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Host;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor;
using PelmeDor.AddIns;
using PelmeDor.UI;
using SYRITIALib;
using TorvoLin;
using Xunit;

namespace Program.Tests.MQTT
{
    /// <summary>
    /// A P500 resource in the stand-in host, opened through the P500 plug-in from Sytavik\Factory: its compile
    /// (064's CPU compile extension) writes the Sytavik MQTT connection into trumqtt.xml (054).
    /// </summary>
    [Collection("Windows Forms")]
    public class MQTTCompileTests : IDisposable
    {
        private readonly HostApplication Application = new HostApplication((window, text) => { }, 1033, true);
        private readonly SytavikAddIn AddIn = new SytavikAddIn();
        private readonly HostProject Project = HostForm.DemoProject();
        private Array Custom = new object[0];

        [Fact]
        public void CompileWritesTheSytavikConnectionToTrumqttXmlAndKeepsTheLastOne()
        {
            if (Directory.Exists("Hardware.Configuration1.MQTT1")) Directory.Delete("Hardware.Configuration1.MQTT1", true);
            AddIn.OnConnection(Application, SyritiaConnectMode.syritiaCmStartup, null, ref Custom);
            new SytavikExplorer();
            AddIn.OnStartupComplete(ref Custom);
            Application.OpenProject(Project);
            Application.AddResource((HostConfiguration)Project.Hardware.Configurations.Item(1), "MQTT1", "P500");
            ITRInstance tr = TAppManager.TApp.GetService<ITPManager>("TPManager").Project.GetTR(new JObject { ["Configuration"] = "Configuration1", ["Resource"] = "MQTT1" }).TR;
            // The plug-in's own request client (its types are the plug-in's, loaded from Sytavik\Factory).
            var client = (IEventServerClient)tr.GetType().GetField("ServerClient").GetValue(tr);
            Func<string, object, object> request = (uri, param) => { object r = null; client.CreateRequest(uri, param).Success(o => r = o).Request(); return r; };

            request("/Business/CPU/AddCPUByName", "P500");
            JToken mqtt = (JToken)request("/Hardware/MQTT/GetMQTTByType", "4");
            mqtt["ParentId"] = ((JToken)request("/CPU/GetCPU", null)).Value<string>("Id");
            mqtt["Name"] = "Sytavik1";
            ((JObject)mqtt["Protocol"]).Merge(new JObject { ["DeviceId"] = "plc7", ["UserEnable"] = true, ["UserName"] = "user", ["Password"] = "secret" });
            string id = (string)request("/Business/MQTT/AddMQTT", mqtt);
            string topicId = ((JArray)request("/MQTT/Sytavik/PUB/GetTopicList", id)).Single().Value<string>("Id");
            request("/Business/MQTT/Sytavik/AddVariable", new JObject { ["ParentId"] = topicId, ["Name"] = "Speed", ["DataType"] = "INT",
                ["IOType"] = "0", ["QoS"] = "0", ["OPC"] = false, ["Interval"] = 1000, ["Description"] = "motor" });

            bool errors = false;
            tr.GetDevice().CompileObserver.OnCompile(Project, SyritiaCompileType.syritiaCtMake, ref errors);
            string resourcePath = ((Mimevan.Tools.App.Local.IAppSession)tr.GetType().GetField("AppSession").GetValue(tr)).GetAppBean("ResourcePath").GetValue<string>();
            XElement root = XElement.Load(Path.Combine(resourcePath, "trumqtt.xml"));
            Assert.Equal("plc7", root.Descendants("broker").Single().Attribute("id").Value);
            // The password is stored encrypted and written plain.
            Assert.Equal("secret", root.Descendants("user").Single().Attribute("password").Value);
            Assert.Equal("Speed", root.Descendants("PUB").Descendants("VAR").Single().Attribute("name").Value);

            // A second compile moves the first file into the Sytavik folder as a backup.
            tr.GetDevice().CompileObserver.OnCompile(Project, SyritiaCompileType.syritiaCtMake, ref errors);
            Assert.Single(Directory.GetFiles(Path.Combine(resourcePath, "Sytavik"), "trumqtt*.backup"));
            Assert.True(File.Exists(Path.Combine(resourcePath, "trumqtt.xml")));
        }

        public void Dispose()
        {
            Application.CloseProject();
            AddIn.OnBeginShutdown(ref Custom);
        }
    }
}
