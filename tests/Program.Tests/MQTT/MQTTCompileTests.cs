using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using PelmeDor;
using SYRITIALib;
using Xunit;

namespace Program.Tests.MQTT
{
    /// <summary>
    /// A P500 resource added in the add-in started in the stand-in host, opened through the P500 plug-in from Sytavik\Factory: its compile
    /// (064's CPU compile extension) writes the Sytavik MQTT connection into trumqtt.xml (054).
    /// </summary>
    [Collection("Windows Forms")]
    public class MQTTCompileTests : IDisposable
    {
        private readonly AddInHost Host = new AddInHost("P500");

        [Fact]
        public void CompileWritesTheSytavikConnectionToTrumqttXmlAndKeepsTheLastOne()
        {
            ITRInstance tr = Host.TR;

            Host.Request("/Business/CPU/AddCPUByName", "P500");
            JToken mqtt = (JToken)Host.Request("/Hardware/MQTT/GetMQTTByType", "4");
            mqtt["ParentId"] = ((JToken)Host.Request("/CPU/GetCPU")).Value<string>("Id");
            mqtt["Name"] = "Sytavik1";
            ((JObject)mqtt["Protocol"]).Merge(new JObject { ["DeviceId"] = "plc7", ["UserEnable"] = true, ["UserName"] = "user", ["Password"] = "secret" });
            string id = (string)Host.Request("/Business/MQTT/AddMQTT", mqtt);
            string topicId = ((JArray)Host.Request("/MQTT/Sytavik/PUB/GetTopicList", id)).Single().Value<string>("Id");
            Host.Request("/Business/MQTT/Sytavik/AddVariable", new JObject { ["ParentId"] = topicId, ["Name"] = "Speed", ["DataType"] = "INT",
                ["IOType"] = "0", ["QoS"] = "0", ["OPC"] = false, ["Interval"] = 1000, ["Description"] = "motor" });

            bool errors = false;
            tr.GetDevice().CompileObserver.OnCompile(Host.Project, SyritiaCompileType.syritiaCtMake, ref errors);
            string resourcePath = Host.ResourcePath;
            XElement root = XElement.Load(Path.Combine(resourcePath, "trumqtt.xml"));
            Assert.Equal("plc7", root.Descendants("broker").Single().Attribute("id").Value);
            // The password is stored encrypted and written plain.
            Assert.Equal("secret", root.Descendants("user").Single().Attribute("password").Value);
            Assert.Equal("Speed", root.Descendants("PUB").Descendants("VAR").Single().Attribute("name").Value);

            // A second compile moves the first file into the Sytavik folder as a backup.
            tr.GetDevice().CompileObserver.OnCompile(Host.Project, SyritiaCompileType.syritiaCtMake, ref errors);
            Assert.Single(Directory.GetFiles(Path.Combine(resourcePath, "Sytavik"), "trumqtt*.backup"));
            Assert.True(File.Exists(Path.Combine(resourcePath, "trumqtt.xml")));
        }

        public void Dispose()
        {
            Host.Dispose();
        }
    }
}
