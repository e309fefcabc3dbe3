using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 003 DPModule, as the P700 plug-in joins it: DP template configurations (.nxd files) imported under the CM720 node, and their
    /// slaves placed as DP devices with channel groups and channels.
    /// </summary>
    [Collection("Windows Forms")]
    public class DPTests : IDisposable
    {
        private readonly PlugInApp App = new PlugInApp("P700");

        public void Dispose() => App.Dispose();

        /// <summary>
        /// A configuration file with one slave "Valve" at bus position 3: its description and name, its
        /// PROFIBUS identifiers (0x40 0x00: one byte of inputs) and its one input address (0).
        /// </summary>
        private static byte[] Nxd()
        {
            byte[] nxd = new byte[0x14000];
            void Int(int at, int value, int size) { for (int i = 0; i < size; i++) nxd[at + i] = (byte)(value >> (8 * i)); }
            Int(0x13790, 2, 1);             // slaves + 1
            Int(0x180, 0x200, 4);           // the info table sits 44 bytes after this
            Int(0x22c, 0x400, 4);           // slave info
            Encoding.ASCII.GetBytes("Test slave").CopyTo(nxd, 0x400 + 22);
            Encoding.ASCII.GetBytes("Valve").CopyTo(nxd, 0x400 + 54);
            Int(0x137b0, 0x13800, 4);       // slave configuration
            Int(0x13800 + 16, 3, 1);        // bus position
            Int(0x13800 + 33, 2, 2);        // identifiers 2 bytes on
            Int(0x13823, 4, 2); Int(0x13825, 0x40, 1); Int(0x13826, 0x00, 1);
            Int(0x13827, 6, 2); Int(0x13829, 1, 1); Int(0x1382a, 0, 1); Int(0x1382b, 0x8000, 2);
            return nxd;
        }

        [Fact]
        public void TemplateImportReadsItsSlavesAndPlacesThemAsDevices()
        {
            App.Request("/Position/AddResource", new JObject { ["ParentId"] = "CM1", ["Category"] = "DP", ["Name"] = "DP1", ["OrderNumber"] = 0 });
            string file = Path.Combine(App.ResourcePath, "Line.nxd");
            File.WriteAllBytes(file, Nxd());
            string config = (string)App.Request("/Business/DP/Template/AddConfig", new JObject { ["ParentId"] = "CM1", ["SourceFilePath"] = file, ["Import"] = true });
            Assert.True(File.Exists(Path.Combine(App.ResourcePath, "Sytavik", "P700", "DP", "Templates", "DP1.nxd")));
            JToken device = ((JArray)App.Request("/DP/Template/GetDeviceList", config)).Single();
            Assert.Equal(new object[] { "Valve_3", "Valve", 3, 1 }, new object[] { device.Value<string>("Name"), device.Value<string>("DeviceType"), device.Value<int>("Position"), device.Value<int>("ModuleCount") });
            // The pack keeps the identifier bytes as its module type.
            Assert.Equal("[64, 0]", ((JArray)App.Request("/DP/Template/GetPackList", device.Value<string>("Id"))).Single().Value<string>("ModuleType"));

            // The CM720 places the template's slaves in its input and output memory, as 071's CM720 service does.
            string input = (string)App.Request("/TMMM/CreateGroup", new JObject { ["DataId"] = "CM720", ["StorageArea"] = "I", ["Category"] = "I", ["StartIndex"] = 0UL, ["Size"] = 256UL, ["MinSize"] = 256UL });
            string output = (string)App.Request("/TMMM/CreateGroup", new JObject { ["DataId"] = "CM720", ["StorageArea"] = "Q", ["Category"] = "Q", ["StartIndex"] = 0UL, ["Size"] = 256UL, ["MinSize"] = 256UL });
            string placed = App.Session.GetAppBean("DataLinkDPConfigService").GetValue<PelmeDor.Common.Service.IDataLinkDPConfigService>().AddConfig(
                new JObject { ["ParentId"] = "CM720", ["ParentIMBlockId"] = input, ["ParentQMBlockId"] = output, ["ParentGGroupName"] = "CM720", ["ParentGVariableName"] = "CM720", ["ParentDescription"] = "CM720" },
                (JToken)App.Request("/DP/Template/GetConfig", config));
            JToken slave = ((JArray)App.Request("/DP/GetDeviceList", placed)).Single();
            Assert.Equal("Valve_3", slave.Value<string>("Name"));
            JToken group = ((JArray)App.Request("/DP/GetGroupListByDeviceId", slave.Value<string>("Id"))).Single();
            // One byte of inputs gives eight BOOL channels.
            JArray channels = (JArray)App.Request("/DP/GetChannelList", group.Value<string>("Id"));
            Assert.Equal(Enumerable.Range(0, 8).Select(i => "CM720_DP_3_IN_0_CH" + i + " BOOL"), channels.Select(c => c.Value<string>("Name") + " " + c.Value<string>("DataType")));
        }
    }
}
