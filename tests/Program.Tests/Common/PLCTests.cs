using System.Data;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GUI;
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
        /// A Siemens word address starts at an even byte (VW3 is refused); QQ77 names no Mitsubishi area.
        /// </summary>
        [Theory]
        [InlineData("Siemens", "S7-200", "VW4", "VW3", "INT")]
        [InlineData("Mitsubishi", "FX3U", "D100", "QQ77", "INT")]
        public void DeviceTakesAVariableAtACheckedAddress(string brand, string type, string address, string badAddress, string dataType)
        {
            string device = (string)App.Request("/Business/PLC/AddDevice", new JObject { ["ParentId"] = App.AddCPU(), ["Brand"] = brand, ["DeviceType"] = type, ["Name"] = "PLC_1", ["SlaveId"] = "1", ["Timeout"] = "1000", ["Description"] = "line" });
            Assert.NotNull(device);

            JToken checkedAddress = (JToken)App.Request("/Config/PLC/" + brand + "/CheckPLCAddress", address);
            var variable = new JObject { ["ParentId"] = device, ["Name"] = "Level", ["DataType"] = dataType, ["IOType"] = "0", ["OPC"] = false, ["Description"] = "tank", ["OrderNumber"] = 0 };
            foreach (string key in new[] { "PLCAddress", "StorageArea", "SizePrefix", "AddrOffset", "BitOffset" })
                variable[key] = checkedAddress[key];
            string id = (string)App.Request("/Business/PLC/" + brand + "/AddVariable", variable);
            JToken stored = (JToken)App.Request("/PLC/GetVariable", id);
            Assert.Equal(new object[] { "Level", checkedAddress.Value<string>("PLCAddress") }, new object[] { stored.Value<string>("Name"), stored.Value<string>("PLCAddress") });

            Assert.Null(App.Request("/Config/PLC/" + brand + "/CheckPLCAddress", badAddress));

            // A variable that the store refuses (it has no address) fails the add rather than giving no id.
            variable.Remove("PLCAddress");
            Assert.Throws<System.InvalidOperationException>(() => App.Request("/Business/PLC/" + brand + "/AddVariable", variable));
        }

        /// <summary>
        /// The variable list form shows a variable's IO type by its name and stores a chosen one by its value: under
        /// Mono the cell shows its value as it is, and the edited cell holds the name it shows. An address left
        /// unchanged keeps the row's data type.
        /// </summary>
        [Fact]
        public void ASiemensVariableEditStoresTheChosenIOType()
        {
            string device = (string)App.Request("/Business/PLC/AddDevice", new JObject { ["ParentId"] = App.AddCPU(), ["Brand"] = "Siemens", ["DeviceType"] = "S7-200", ["Name"] = "PLC_1", ["SlaveId"] = "1", ["Timeout"] = "1000" });
            var variable = new JObject { ["ParentId"] = device, ["Name"] = "Level", ["DataType"] = "INT", ["IOType"] = "0", ["OPC"] = false };
            foreach (var key in ((JObject)App.Request("/Config/PLC/Siemens/CheckPLCAddress", "VW4")).Properties())
                variable[key.Name] = key.Value;
            string id = (string)App.Request("/Business/PLC/Siemens/AddVariable", variable);
            App.ShowRoot();
            var form = App.Bean<UpdateSiemensPLCVariableListPageForm>("UpdateSiemensPLCVariableListPageForm");
            form.Tag = new JArray(App.Request("/PLC/GetVariable", id));
            form.Show();
            var grid = (DataGridView)form.Controls.Find("dataGridView", true).Single();
            var ioType = (DataGridViewComboBoxCell)grid.Rows[0].Cells[3];
            var ioTypes = ((DataTable)ioType.DataSource).Rows.Cast<DataRow>();
            Assert.Equal(ioTypes.Single(r => (string)r["Value"] == "0")["Name"], ioType.Value);
            // A first click into the Name cell gives its box the keyboard (under Mono End and BackSpace went to the grid).
            Controls.ControlInput.Click(grid, 0, 0);
            Assert.True(grid.EditingControl.Focused);
            grid.EndEdit();
            grid.CurrentCell = grid.Rows[0].Cells[1];
            grid.BeginEdit(false);
            grid.EndEdit();
            Assert.Equal("INT", grid.Rows[0].Cells[2].Value);
            DataRow other = ioTypes.First(r => (string)r["Value"] != "0");
            ioType.Value = other["Name"];
            PlugInApp.OK(form);
            Assert.Equal((string)other["Value"], ((JToken)App.Request("/PLC/GetVariable", id)).Value<string>("IOType"));
        }

        /// <summary>
        /// The batch add form (a device's Add variables) stores a row's chosen IO type by its value, as picked in its list.
        /// </summary>
        [Fact]
        public void ASiemensBatchAddStoresTheChosenIOType()
        {
            string device = (string)App.Request("/Business/PLC/AddDevice", new JObject { ["ParentId"] = App.AddCPU(), ["Brand"] = "Siemens", ["DeviceType"] = "S7-200", ["Name"] = "PLC_1", ["SlaveId"] = "1", ["Timeout"] = "1000" });
            App.ShowRoot();
            var form = App.Bean<AddSiemensPLCVariableListPageForm>("AddSiemensPLCVariableListPageForm");
            form.Tag = App.Request("/PLC/GetDevice", device);
            form.Show();
            var grid = (DataGridView)form.Controls.Find("dataGridView", true).Single();
            grid.Rows.Add("Level", "VW4", "INT");
            grid.CurrentCell = grid.Rows[0].Cells[3];
            grid.BeginEdit(true);
            var ioTypes = (DataTable)((DataGridViewComboBoxCell)grid.CurrentCell).DataSource;
            int chosen = ioTypes.Rows.Cast<DataRow>().ToList().FindIndex(r => (string)r["Value"] != "0");
            ((ComboBox)grid.EditingControl).SelectedIndex = chosen;
            grid.EndEdit();
            PlugInApp.OK(form);
            Assert.Equal((string)ioTypes.Rows[chosen]["Value"], ((JArray)App.Request("/PLC/GetVariableList", device)).Single().Value<string>("IOType"));
        }

        /// <summary>
        /// A variable edit or batch add that fails (its variable or device deleted meanwhile) shows the error and keeps
        /// its form open with the entries.
        /// </summary>
        [Fact]
        public void ASiemensVariableSaveThatFailsKeepsItsFormOpen()
        {
            string device = (string)App.Request("/Business/PLC/AddDevice", new JObject { ["ParentId"] = App.AddCPU(), ["Brand"] = "Siemens", ["DeviceType"] = "S7-200", ["Name"] = "PLC_1", ["SlaveId"] = "1", ["Timeout"] = "1000" });
            var variable = new JObject { ["ParentId"] = device, ["Name"] = "Level", ["DataType"] = "INT", ["IOType"] = "0", ["OPC"] = false };
            foreach (var key in ((JObject)App.Request("/Config/PLC/Siemens/CheckPLCAddress", "VW4")).Properties())
                variable[key.Name] = key.Value;
            string id = (string)App.Request("/Business/PLC/Siemens/AddVariable", variable);
            App.ShowRoot();
            var edit = App.Bean<UpdateSiemensPLCVariablePageForm>("UpdateSiemensPLCVariablePageForm");
            edit.Tag = App.Request("/PLC/GetVariable", id);
            edit.Show();
            App.Request("/Business/PLC/Siemens/DeleteVariable", id);
            Assert.Single(SystemVariablesTests.AnswerMessageBoxes(() => PlugInApp.OK(edit)));
            Assert.False(edit.IsDisposed);

            var add = App.Bean<AddSiemensPLCVariableListPageForm>("AddSiemensPLCVariableListPageForm");
            add.Tag = App.Request("/PLC/GetDevice", device);
            add.Show();
            var grid = (DataGridView)add.Controls.Find("dataGridView", true).Single();
            grid.Rows.Add("Level2", "VW8", "INT");
            grid.CurrentCell = grid.Rows[0].Cells[3];
            grid.BeginEdit(true);
            ((ComboBox)grid.EditingControl).SelectedIndex = 0;
            grid.EndEdit();
            App.Request("/Business/PLC/DeleteDevice", device);
            Assert.Single(SystemVariablesTests.AnswerMessageBoxes(() => PlugInApp.OK(add)));
            Assert.False(add.IsDisposed);
        }

        /// <summary>
        /// The business checks count the groups a device's variables would form (a gap over 2 bytes opens
        /// one): a device takes 100 at most, and a change that would split a group past that is refused.
        /// </summary>
        [Theory]
        [InlineData("Siemens", "S7-200", "VW")]
        [InlineData("Mitsubishi", "FX3U", "D")]
        public void ChecksRefuseAChangePastTheDeviceGroupLimit(string brand, string type, string prefix)
        {
            string device = (string)App.Request("/Business/PLC/AddDevice", new JObject { ["ParentId"] = App.AddCPU(), ["Brand"] = brand, ["DeviceType"] = type, ["Name"] = "PLC_1", ["SlaveId"] = "1", ["Timeout"] = "1000" });
            JObject Variable(int offset)
            {
                var variable = new JObject { ["ParentId"] = device, ["Name"] = "V" + offset, ["DataType"] = "INT", ["IOType"] = "0", ["OPC"] = false };
                JToken resolved = (JToken)App.Request("/Config/PLC/" + brand + "/CheckPLCAddress", prefix + offset);
                foreach (string key in new[] { "PLCAddress", "StorageArea", "SizePrefix", "AddrOffset", "BitOffset" })
                    variable[key] = resolved[key];
                return variable;
            }
            string uri = "/Business/PLC/" + brand + "/";
            // 99 groups of one, 6 bytes apart, and a 100th of three, 2 bytes apart.
            var list = new JArray(Enumerable.Range(0, 99).Select(i => i * 6).Concat(new[] { 594, 598, 602 }).Select(Variable));
            Assert.True((bool)App.Request(uri + "CheckAddVariableList", new JObject { ["ParentId"] = device, ["VariableList"] = list }));
            foreach (JToken variable in list)
                App.Request("/PLC/AddVariable", variable);
            Assert.True((bool)App.Request(uri + "CheckAddVariable", Variable(606)));
            Assert.False((bool)App.Request(uri + "CheckAddVariable", Variable(700)));

            var stored = ((JArray)App.Request("/PLC/GetVariableList", device)).ToDictionary(v => v.Value<string>("Name"));
            JToken first = stored["V0"].DeepClone(), middle = stored["V598"].DeepClone();
            first["AddrOffset"] = middle["AddrOffset"] = 900;
            Assert.True((bool)App.Request(uri + "CheckUpdateVariable", first));
            Assert.False((bool)App.Request(uri + "CheckUpdateVariableList", new JArray(middle)));
            Assert.False((bool)App.Request(uri + "CheckDeleteVariable", stored["V598"].Value<string>("Id")));
            Assert.True((bool)App.Request(uri + "CheckDeleteVariableList", new JArray(stored["V0"], stored["V598"])));
        }
    }
}
