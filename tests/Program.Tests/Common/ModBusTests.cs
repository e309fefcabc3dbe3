/*
 * Each test drives ModBus devices through the app's request routes and through services fetched by
 * name from the session. A device comes first, then its storage areas from the storage-area
 * service, and a variable's address is checked by the address-check route before the variable is
 * stored. The tests rely on two kinds of failure: a clamped or unknown-type check answers with a
 * Result flag, while an unparsable address makes the request throw.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using PelmeDor.Common;
using PelmeDor.Common.Service;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 084 ModBusModule: ModBus devices, their storage areas and variables, and the address checks the
    /// variable screens ask for.
    /// </summary>
    [Collection("Windows Forms")]
    public class ModBusTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh app, which Dispose
        /// closes.
        /// </summary>
        private readonly PlugInApp App = new PlugInApp();

        public void Dispose() => App.Dispose();

        [Fact]
        public void DeviceTakesVariablesAtCheckedAddressesAndRefusesABadOne()
        {
            // As the plug-ins' device services add a device: the device, then one storage area a function code.
            string device = (string)App.Request("/ModBusDevice/AddDevice", new JObject { ["ParentId"] = "CPU1", ["Name"] = "Device_1", ["AddrType"] = "1", ["Status"] = 1, ["Description"] = "pump" });
            // AddDevice does not create the storage areas here; the service builds them from the
            // ParentId alone, and the NotEmpty check guards the areas[0] reads below.
            App.Session.GetAppBean("DataLinkModBusStorageAreaService").GetValue<IDataLinkModBusStorageAreaService>().AddAreaList(new JObject { ["ParentId"] = device });
            JArray areas = (JArray)App.Request("/ModBusStorageArea/GetAreaList", device);
            Assert.NotEmpty(areas);

            // 70000 lies beyond the top of the range, and the function code is the name of the
            // first area.
            var check = new JObject { ["AddrType"] = "1", ["DataType"] = "INT", ["FuncCode"] = areas[0].Value<string>("Name"), ["Address"] = "70000" };
            JToken address = (JToken)App.Request("/ModBus/AddressCheck/Check", check);
            Assert.True(address.Value<bool>("Result"));
            // Result stays true for a clamped address, and the clamped value comes back as text.
            Assert.Equal("65535", address.Value<string>("Address"));

            // This AddVariable takes the parent and the variable as separate objects; IOType and
            // ModBusStorageArea both come from areas[0], so they agree.
            var variables = App.Session.GetAppBean("DataLinkModBusVariableService").GetValue<IDataLinkModBusVariableService>();
            string id = variables.AddVariable(new JObject { ["ParentId"] = device }, new JObject { ["Name"] = "Flow", ["DataType"] = "INT", ["IOType"] = areas[0].Value<string>("IOType"),
                ["ModBusStorageArea"] = areas[0].Value<string>("Name"), ["AddrOffset"] = address.Value<int>("Address"), ["Description"] = "flow" });
            JToken stored = (JToken)App.Request("/ModBusVariable/GetVariable", id);
            // The stored offset is the clamped 65535, not the 70000 that was asked for.
            Assert.Equal(new object[] { device, "Flow", 65535 }, new object[] { stored.Value<string>("ParentId"), stored.Value<string>("Name"), stored.Value<int>("AddrOffset") });

            // A text that is no number at all makes the check throw rather than answer Result
            // false; any exception type passes.
            check["Address"] = "4x12";
            Assert.ThrowsAny<System.Exception>(() => App.Request("/ModBus/AddressCheck/Check", check));
        }

        /// <summary>
        /// Where a family keeps its ModBus variables in memory (the P700 turns UseStorageArea on), a variable sent as the
        /// variable screens send it takes its function code's storage area, and its global variable an address there.
        /// </summary>
        [Fact]
        public void WithStorageAreasAVariablesGlobalVariableLiesInItsMemory()
        {
            // Local helper that resolves a session bean by name and casts it to the wanted
            // interface.
            T Bean<T>(string name) => App.Session.GetAppBean(name).GetValue<T>();
            // The flag is set before any device or area is made, so every later call runs with
            // storage areas on.
            Bean<IModBusConfiguration>("ModBusConfiguration").UseStorageArea = true;
            var areas = Bean<IDataLinkModBusStorageAreaService>("DataLinkModBusStorageAreaService");
            // A 64-wide M3 block under CPU1; its id goes to AddAreaList as MBlockId so the
            // device's areas are tied to it.
            string block = (string)App.Request("/TMMM/CreateGroup", new JObject { ["DataId"] = "CPU1", ["StorageArea"] = "M3", ["Category"] = "M3", ["StartIndex"] = 0, ["Size"] = 64, ["MinSize"] = 64 });
            string device = (string)App.Request("/ModBusDevice/AddDevice", new JObject { ["ParentId"] = "CPU1", ["Name"] = "Pump", ["AddrType"] = "1", ["Status"] = 1 });
            areas.AddAreaList(new JObject { ["ParentId"] = device, ["MBlockId"] = block });
            // The device's global group, keyed by the device id and named after it.
            App.Request("/CALVOMEX/AddGroup", new JObject { ["DataId"] = device, ["Name"] = "Pump", ["Category"] = "ModBusSlave" });

            // Shaped as the screens send it: no ParentId or Id, and the storage area given as the
            // function code's name "3".
            var variables = new JArray(new JObject { ["Name"] = "Flow", ["DataType"] = "INT", ["ModBusStorageArea"] = "3", ["IOType"] = "0", ["AddrOffset"] = 10, ["Description"] = "flow" });
            // SortVariableList turns the flat list into the AreaList shape that UpdateVariableList
            // reads.
            Bean<ITransportModBusVariableService>("TransportModBusVariableService").UpdateVariableList(new JObject { ["ParentId"] = device, ["ParentName"] = "Pump",
                ["AreaList"] = Bean<IModBusDeviceHelper>("ModBusDeviceHelper").SortVariableList(variables) });
            string area = ((JToken)App.Request("/ModBusStorageArea/GetAreaByName", new JObject { ["ParentId"] = device, ["Name"] = "3" })).Value<string>("Id");
            // The area's own block is found by the area id with category ModBus; its id and the
            // area id drive FlushArea.
            JToken areaBlock = (JToken)App.Request("/TMMM/GetGroupByKey", new JObject { ["DataId"] = area, ["StorageArea"] = "M3", ["Category"] = "ModBus" });
            areas.FlushArea(new JObject { ["ParentName"] = "Pump", ["GGroupId"] = device, ["GGroupName"] = "Pump", ["ModBusStorageAreaId"] = area, ["ModBusStorageAreaMBlockId"] = areaBlock.Value<string>("Id") });

            // The global variable is found by its DataId, which is the ModBus variable's id.
            JToken global = (JToken)App.Request("/CALVOMEX/GetVariableByDataId", ((JArray)App.Request("/ModBusVariable/GetVariableList", device))[0].Value<string>("Id"));
            // The global name joins the parent name and the variable name, as in "Pump_Flow", and
            // its storage area is the block's M3.
            Assert.Equal(new[] { "Pump_Flow", "M3" }, new[] { global.Value<string>("Name"), global.Value<string>("StorageArea") });
        }

        /// <summary>
        /// An address is clamped into its range: from 0 or 1 by the address type, up to 65535 less the
        /// registers a value spans beyond one; an empty address takes the lowest.
        /// </summary>
        [Fact]
        public void AddressCheckClampsIntoTheRangeOfTheAddressAndDataType()
        {
            // Helper that checks an address with no function code.
            JToken Check(string addrType, string dataType, string address) =>
                (JToken)App.Request("/ModBus/AddressCheck/Check", new JObject { ["AddrType"] = addrType, ["DataType"] = dataType, ["Address"] = address });
            // For DINT, 70000 clamps to 65533, two below the 65535 that INT got in the first test.
            Assert.Equal("65533", Check("1", "DINT", "70000").Value<string>("Address"));
            Assert.Equal("0", Check("0", "INT", "").Value<string>("Address"));
            // With address type 1, a 0 is raised to 1; with type 0, an empty address gives 0.
            Assert.Equal("1", Check("1", "INT", "0").Value<string>("Address"));
            // An unknown data type answers Result false instead of throwing.
            Assert.False(Check("1", "NOTYPE", "5").Value<bool>("Result"));
        }
    }
}
