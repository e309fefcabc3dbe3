using System.Runtime.InteropServices;
using System.Xml;
using Newtonsoft.Json.Linq;
using ValriNia;
using ValriNia.Common.TATK;
using ValriNia.P700;
using ValriNia.P700.Remoter;
using ValriNia.P700.XML;
using Xunit;

namespace Program.Tests.P700DeviceManager
{
    /// <summary>
    /// The P700 plug-in as the device manager joins it: the app is started, the plug-in registers its
    /// factories with the app's managers, and a scanned device goes through them.
    /// </summary>
    public class P700PluginTests
    {
        /// <summary>A device as 069's scan hands it to the device-data factories.</summary>
        private static JObject Scanned(string type)
        {
            return new JObject
            {
                ["ScanType"] = "Network", ["ScanProtocol"] = "TUDP2019", ["RequestId"] = "7", ["Name"] = "Line 1",
                ["DeviceType"] = type, ["Status"] = "run", ["HardwareVersion"] = "1.0", ["SoftwareVersion"] = "2.0.0",
                ["SlaveId"] = "3", ["SerialNumber"] = "SN1", ["RedundanceMode"] = "1",
            };
        }

        private static void WithPlugin(System.Action<ITApp> job)
        {
            ITApp app = new TAppFactoryImpl().Generate();
            TorvoLin.TAppManager.Startup(app);
            var plugin = new P700PluginImpl();
            try
            {
                plugin.Startup();
                job(app);
            }
            finally
            {
                plugin.Dispose();
                TorvoLin.TAppManager.Shutdown();
            }
        }

        [Fact]
        public void ScannedDeviceBecomesADeviceOfTheListAndItsNode()
        {
            WithPlugin(app =>
            {
                JToken tdd = app.GetService<ITDDFactoryManager>("TDDFactoryManager").TryFormat(Scanned("PU730"));
                Assert.Equal("P700", (string)tdd["ProductFamily"]);
                Assert.Equal("TUDP2019", (string)tdd["ScanProtocol"]);
                Assert.True((bool)tdd["IsHost"]);
                tdd["Id"] = "1";
                // PU730 shares the PU710's node, found through the names the factory wrote.
                ITDN node = app.GetService<ITDNFactoryManager>("TDNFactoryManager").TryGenerate(tdd);
                Assert.IsType<PU710DeviceNode>(node);
                Assert.Equal("SN1", (string)((JToken)node.Tag)["SerialNumber"]);

                Assert.Null(app.GetService<ITDDFactoryManager>("TDDFactoryManager").TryFormat(Scanned("PU510")));
            });
        }

        [Fact]
        public void BatchUpgradeFactoryAndDeviceTypesAreRegisteredUnderTheNamesTheToolbarUses()
        {
            WithPlugin(app =>
            {
                JToken type = app.GetService<ITDTManager>("TDTManager").GetTDTByValue("CM720");
                Assert.Equal("P700", (string)type["ProductFamily"]);
                Assert.Equal("P700FBUFactory", (string)type["TFBUFactory"]);
            });
        }

        [Fact]
        public void SavedConfigurationIsTheXmlTheDeviceGaveWithTheEditedAddress()
        {
            WithPlugin(app =>
            {
                JToken tdd = app.GetService<ITDDFactoryManager>("TDDFactoryManager").TryFormat(Scanned("PU710"));
                tdd["Id"] = "1";
                var node = (PU710DeviceNode)app.GetService<ITDNFactoryManager>("TDNFactoryManager").TryGenerate(tdd);
                var reader = node.AppSession.GetAppBean("PU710XmlReader").GetValue<IPU710XmlReader>();
                var remoter = node.AppSession.GetAppBean("PU710UpdateDeviceRemoter").GetValue<IPU710UpdateDeviceRemoter>();

                var doc = new XmlDocument();
                doc.LoadXml("<CONFIG><CPU model=\"PU710\" name=\"Line 1\" id=\"1\" redu_mode=\"1\" redu_status=\"0\"><ARG>"
                    + "<NET name=\"ETH1\" port=\"1\" slot=\"1\" mode=\"0\" ipaddr=\"10.0.0.5\" netmask=\"255.255.255.0\" gateway=\"10.0.0.1\" macaddr=\"00:11:22:33:44:55\"/>"
                    + "</ARG></CPU></CONFIG>");
                JToken view = reader.ToView(doc.DocumentElement);
                Assert.Equal("PU710", (string)view["DeviceType"]);
                view["ETHList"][0]["IPAddress"] = "10.0.0.6";

                XmlDocument saved = remoter.GetDeviceXml(view);
                XmlNode net = saved.SelectSingleNode("//CPU/ARG/NET");
                Assert.Equal("10.0.0.6", net.Attributes["ipaddr"].Value);
                Assert.Equal("PU710", saved.SelectSingleNode("//CPU").Attributes["model"].Value);
            });
        }

        [Fact]
        public void FileChunkKeepsItsFieldsThroughTheWireLayout()
        {
            var frame = new FileDataFrame { FileSeek = 4096, DataContent = new byte[] { 1, 2, 3 } };
            byte[] bytes = P700RemoteTaskManager.GetDataBytes(frame, "sytavik.event.set.upgrade", "42", "0123456789abcdef0123456789abcdef", 5000, "continue");
            Assert.Equal(Marshal.SizeOf(typeof(FileDataStruct)), bytes.Length);
            Assert.NotEqual((byte)'{', bytes[0]);

            Assert.True(RemoteTaskConstClass.TryGetObject(bytes, typeof(FileDataStruct), out object read));
            var chunk = (FileDataStruct)read;
            Assert.Equal("sytavik.event.set.upgrade", chunk.MethodName);
            Assert.Equal("42", chunk.RequestId);
            Assert.Equal("continue", chunk.Cmd);
            Assert.Equal(4096, chunk.FileSeek);
            Assert.Equal(5000, chunk.FileSize);
            Assert.Equal(3, chunk.BufSize);
            Assert.Equal(new byte[] { 1, 2, 3, 0 }, new[] { chunk.Buffer[0], chunk.Buffer[1], chunk.Buffer[2], chunk.Buffer[3] });

            byte[] cancel = P700RemoteTaskManager.GetCancelBytes("sytavik.event.set.upgrade", "42", "x", 5000);
            RemoteTaskConstClass.TryGetObject(cancel, typeof(FileDataStruct), out read);
            Assert.Equal("cancel", ((FileDataStruct)read).Cmd);
            Assert.Equal(0, ((FileDataStruct)read).BufSize);
        }
    }
}
