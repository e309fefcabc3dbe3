/*
 * Drives the global variable database through the CALVOMEX and Global calls and reads the result
 * both from those calls and from the host resource's variable groups. AddVariable and
 * HostVariables are shared with the other test classes, which use them to add a variable and to
 * read a host group back as "name@address" strings. Groups must exist before their variables,
 * since AddVariable files every variable under the DataId G1.
 */
using System.Linq;
using Host;
using Newtonsoft.Json.Linq;
using SYRITIALib;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 087 PelmeDor.Common.CALVOMEX, the global variable database and its addresses, reached through
    /// the API the device parts call (055) and written into the host by 018.
    /// </summary>
    public class GlobalTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp();

        /// <summary>
        /// Always files the variable under group G1, so a group with that DataId must be added
        /// first.
        /// </summary>
        public static void AddVariable(CommonApp app, string dataId, string name, string dataType, string storageArea, int addrOffset, int bitOffset)
        {
            app.Call("/CALVOMEX/AddVariable", new JObject { ["DataId"] = dataId, ["Name"] = name, ["GroupId"] = "G1", ["DataType"] = dataType, ["StorageArea"] = storageArea, ["AddrOffset"] = addrOffset, ["BitOffset"] = bitOffset });
        }

        /// <summary>
        /// The host group's variables as "name@address".
        /// </summary>
        public static string[] HostVariables(CommonApp app, string group)
        {
            VariableGroup hostGroup = app.Resource.Variables.Groups.Item(group);
            // A missing host group gives null, not an empty array, which the tests use to show a
            // group has gone.
            return hostGroup == null ? null : ((HostVariables)hostGroup.Variables).List.Select(v => v.Name + "@" + v.IecAddress).ToArray();
        }

        [Fact]
        public void AGroupAndItsVariablesReachTheHostWithGeneratedAddresses()
        {
            App.Call("/CALVOMEX/AddGroup", new JObject { ["DataId"] = "G1", ["Name"] = "Channels" });
            // Bit 28 splits into byte 3 and bit 4 (28 = 3 * 8 + 4), which later shows as %IX3.4.
            JToken address = (JToken)App.Call("/CALVOMEX/GenerateAddress", 28);
            AddVariable(App, "V1", "Run", "BOOL", "I", (int)address["AddrOffset"], (int)address["BitOffset"]);
            AddVariable(App, "V2", "Speed", "INT", "M3", 10, 0);

            // The INT in area M3 joins as %MW3.10: the area's number, then the byte offset, with
            // no bit part for a word.
            Assert.Equal(new[] { "Run@%IX3.4", "Speed@%MW3.10" }, HostVariables(App, "Channels"));
            JToken run = (JToken)App.Call("/Global/GetVariableByDataId", "V1");
            Assert.Equal("Channels", (string)run["GroupName"]);
            // The VariableId kept in the database is the Id of the host's variable.
            Assert.Equal(((HostVariables)App.Resource.Variables.Groups.Item("Channels").Variables).List[0].Id, (int)run["VariableId"]);
        }

        [Fact]
        public void ADuplicateNameIsRefused()
        {
            App.Call("/CALVOMEX/AddGroup", new JObject { ["DataId"] = "G1", ["Name"] = "Channels" });
            AddVariable(App, "V1", "Run", "BOOL", "I", 0, 0);

            // Check gives true when another DataId already has the name; the variable's own DataId
            // does not count against it.
            Assert.True((bool)App.Call("/CALVOMEX/Repeat/Variable/Check", new JObject { ["Name"] = "Run", ["DataId"] = "V2" }));
            Assert.False((bool)App.Call("/CALVOMEX/Repeat/Variable/Check", new JObject { ["Name"] = "Run", ["DataId"] = "V1" }));
            Assert.True((bool)App.Call("/CALVOMEX/Repeat/Group/Check", new JObject { ["Name"] = "Channels" }));
            Assert.False((bool)App.Call("/CALVOMEX/Repeat/Group/Check", new JObject { ["Name"] = "Motors" }));
            // A second group under a name already used leaves the host with a single group of that
            // name.
            App.Call("/CALVOMEX/AddGroup", new JObject { ["DataId"] = "G2", ["Name"] = "Channels" });
            Assert.Equal(1, ((HostVariableGroups)App.Resource.Variables.Groups).List.Count(g => g.Name == "Channels"));
        }

        [Fact]
        public void EditsMadeInTheHostReachTheDatabase()
        {
            App.Call("/CALVOMEX/AddGroup", new JObject { ["DataId"] = "G1", ["Name"] = "Channels" });
            AddVariable(App, "V1", "Run", "BOOL", "I", 0, 0);

            // The Observer calls carry edits made in the host back into the database records.
            App.Call("/Global/Observer/UpdateGroup", new JObject { ["DataId"] = "G1", ["Name"] = "Motors" });
            App.Call("/CALVOMEX/Observer/UpdateVariable", new JObject { ["DataId"] = "V1", ["Name"] = "Greeting", ["DataType"] = "STRING", ["DefaultValue"] = "'Hi'" });

            Assert.Equal("Motors", (string)((JToken)App.Call("/Global/GetGroupByDataId", "G1"))["Name"]);
            JToken variable = (JToken)App.Call("/Global/GetVariableByDataId", "V1");
            Assert.Equal(new[] { "Greeting", "STRING", "'Hi'" }, new[] { (string)variable["Name"], (string)variable["DataType"], (string)variable["DefaultValue"] });
        }

        [Fact]
        public void AddressesAreSplitIntoBytesAndBitsAndJoinedByArea()
        {
            // Each bit number is split into byte and bit: 7 stays in byte 0, 8 starts byte 1, and
            // 90112 = 11264 * 8 gives byte 11264, bit 0.
            Assert.Equal(new[] { "0.0", "0.7", "1.0", "11264.0" }, new[] { 0, 7, 8, 90112 }.Select(bit => { JToken a = (JToken)App.Call("/CALVOMEX/GenerateAddress", bit); return a["AddrOffset"] + "." + a["BitOffset"]; }));

            string Join(string dataType, string area, int addrOffset, int bitOffset) => (string)App.Call("/CALVOMEX/JoinAddress", new JObject { ["DataType"] = dataType, ["StorageArea"] = area, ["AddrOffset"] = addrOffset, ["BitOffset"] = bitOffset });
            // A BOOL in a numbered area gives area number, byte and bit, here 3, 3 and 4.
            Assert.Equal("%MX3.3.4", Join("BOOL", "M3", 3, 4));
            // For an INT the bit offset 5 is dropped: only area 2 and byte 10 show.
            Assert.Equal("%MW2.10", Join("INT", "M2", 10, 5));
            Assert.Equal("%QX0.1", Join("BOOL", "Q", 0, 1));
            // Areas None and V and data type Motor give null instead of an address.
            Assert.Null(Join("BOOL", "None", 0, 1));
            Assert.Null(Join("BOOL", "V", 0, 1));
            Assert.Null(Join("Motor", "I", 0, 0));
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
