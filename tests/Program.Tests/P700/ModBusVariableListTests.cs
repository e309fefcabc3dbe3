using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.P700
{
    /// <summary>
    /// ModBus variable lists under P700, saved as the Variables form (064's, built into 071) saves them: through the
    /// route the form sends to 071's actuator, which runs its task page on the GUI stack's root and asks 071's
    /// business service. Each variable gets its row and a global variable.
    /// </summary>
    public class ModBusVariableListTests
    {
        [Fact]
        public void AModBusSlavesVariablesAreSavedWithGlobalVariables()
        {
            using (var host = new AddInHost("P700"))
            {
                string deviceId = AddSlave(host, "ModBus");

                host.Request("/Actuator/Slave/Modbus/UpdateVariableList", new JObject { ["ParentId"] = deviceId, ["VariableList"] = Variables("Flow", "Level") });

                Assert.Equal(new[] { "A01_Flow", "A01_Level" }, GlobalNames(host, deviceId));
            }
        }

        [Fact]
        public void APLCDevicesVariablesAreSavedWithGlobalVariables()
        {
            using (var host = new AddInHost("P700"))
            {
                string portId = host.Request<JArray>("/ModBusCOMPort/GetPortList", AddSlave(host, "CM710"))[0].Value<string>("Id");
                var position = host.Request<JArray>("/ModBus/PLC/Position/GetPositionList", portId)[0];
                string deviceId = host.Request<string>("/Business/PLC/AddDevice", new JObject { ["ParentId"] = portId, ["Name"] = "Meter1",
                    ["PositionId"] = position["Id"], ["PositionName"] = position["Name"], ["AddrType"] = "0", ["Changed"] = false, ["Description"] = "energy meter" });

                host.Request("/Actuator/PLC/Modbus/UpdateVariableList", new JObject { ["ParentId"] = deviceId, ["VariableList"] = Variables("Power", "Energy") });

                Assert.Equal(2, GlobalNames(host, deviceId).Length);
            }
        }

        /// <summary>
        /// A PU710 with a slave from the catalogue, as the slave hub's Add form adds it; the GUI stack's root is shown.
        /// </summary>
        private static string AddSlave(AddInHost host, string type)
        {
            host.ShowRoot();
            host.Request("/Hardware/SelectVersion", "V1");
            host.Request("/Business/CPU/AddCPUByName", "PU710");
            var device = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", type);
            device["ParentId"] = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
            return host.Request<string>("/Business/Slave/AddDevice", device);
        }

        /// <summary>
        /// Read-only INT variables of a holding register (function code 3), two registers apart, as the form sends them.
        /// </summary>
        private static JArray Variables(params string[] names) => new JArray(names.Select((name, i) => new JObject { ["Name"] = name, ["DataType"] = "INT",
            ["ModBusStorageArea"] = "3", ["IOType"] = "0", ["AddrOffset"] = 10 + 2 * i, ["OPC"] = false, ["Description"] = name.ToLower() }));

        /// <summary>
        /// The global variables of the device's variable rows, by address.
        /// </summary>
        private static string[] GlobalNames(AddInHost host, string deviceId) =>
            host.Request<JArray>("/ModBusVariable/GetVariableList", deviceId).OrderBy(v => v.Value<int>("AddrOffset"))
                .Select(v => host.Request<JToken>("/CALVOMEX/GetVariableByDataId", v.Value<string>("Id")).Value<string>("Name")).ToArray();
    }
}
