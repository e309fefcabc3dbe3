using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 024 PLCModule: Siemens and Mitsubishi PLC devices and their variables, with the address checks.
    /// </summary>
    [Collection("Windows Forms")]
    public class PLCTests : System.IDisposable
    {
        private readonly PlugInApp App = new PlugInApp();

        public void Dispose() => App.Dispose();

        /// <summary>
        /// The CPU's shared memory group and its PLC group, as the P500 CPU (064) makes them.
        /// </summary>
        private void CPUMemory()
        {
            string m3 = (string)App.Request("/TMMM/CreateGroup", new JObject { ["DataId"] = "CPU1", ["StorageArea"] = "M3", ["Category"] = "M3", ["StartIndex"] = 0UL, ["Size"] = 8192UL, ["MinSize"] = 8192UL });
            App.Request("/TMMM/AppendGroup", new JObject { ["DataId"] = "CPU1", ["ParentId"] = m3, ["StorageArea"] = "M3", ["Category"] = "PLC", ["Size"] = 8UL, ["MinSize"] = 8UL });
        }

        /// <summary>
        /// A Siemens word address starts at an even byte (VW3 is refused); QQ77 names no Mitsubishi area.
        /// </summary>
        [Theory]
        [InlineData("Siemens", "S7-200", "VW4", "VW3", "INT")]
        [InlineData("Mitsubishi", "FX3U", "D100", "QQ77", "INT")]
        public void DeviceTakesAVariableAtACheckedAddress(string brand, string type, string address, string badAddress, string dataType)
        {
            CPUMemory();
            string device = (string)App.Request("/Business/PLC/AddDevice", new JObject { ["ParentId"] = "CPU1", ["Brand"] = brand, ["DeviceType"] = type, ["Name"] = "PLC_1", ["SlaveId"] = "1", ["Timeout"] = "1000", ["Description"] = "line" });
            Assert.NotNull(device);

            JToken checkedAddress = (JToken)App.Request("/Config/PLC/" + brand + "/CheckPLCAddress", address);
            var variable = new JObject { ["ParentId"] = device, ["Name"] = "Level", ["DataType"] = dataType, ["IOType"] = "0", ["OPC"] = false, ["Description"] = "tank", ["OrderNumber"] = 0 };
            foreach (string key in new[] { "PLCAddress", "StorageArea", "SizePrefix", "AddrOffset", "BitOffset" })
                variable[key] = checkedAddress[key];
            string id = (string)App.Request("/Business/PLC/" + brand + "/AddVariable", variable);
            JToken stored = (JToken)App.Request("/PLC/GetVariable", id);
            Assert.Equal(new object[] { "Level", checkedAddress.Value<string>("PLCAddress") }, new object[] { stored.Value<string>("Name"), stored.Value<string>("PLCAddress") });

            Assert.Null(App.Request("/Config/PLC/" + brand + "/CheckPLCAddress", badAddress));
        }
    }
}
