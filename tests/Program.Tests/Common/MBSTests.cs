using System.IO;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PelmeDor.Common.GUI;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 014 MBSModule: the CPU's Modbus slave and its variables, through the module's routes.
    /// </summary>
    [Collection("Windows Forms")]
    public class MBSTests : System.IDisposable
    {
        private readonly PlugInApp App = new PlugInApp();

        public void Dispose() => App.Dispose();

        /// <summary>
        /// The CPU's Modbus slave, which its CPU service adds from the shipped MBS.xml.
        /// </summary>
        private string AddMBS() => ((JToken)App.Request("/MBS/GetMBSByParentId", App.AddCPU())).Value<string>("Id");

        [Fact]
        public void SlaveVariablesExportToCSVAndImportBack()
        {
            string id = AddMBS();
            App.Request("/Business/MBS/Enable", id);
            Assert.True(((JToken)App.Request("/MBS/GetMBS", id)).Value<bool>("Enable"));

            var variable = new JObject { ["ParentId"] = id, ["Name"] = "Speed", ["DataType"] = "INT", ["IOType"] = "1", ["AddrOffset"] = 4, ["BitOffset"] = 0, ["OPC"] = true, ["Description"] = "motor, pump" };
            string variableId = (string)App.Request("/Business/MBS/AddVariable", variable);
            string csv = Path.Combine(App.ResourcePath, "mbs.csv");
            App.Request("/Business/MBS/ExportVariableList", new JObject { ["FileType"] = "MCGSPro", ["FilePath"] = csv, ["ParentId"] = id });
            App.Request("/Business/MBS/DeleteVariable", variableId);
            Assert.Equal(0, App.Request("/MBS/GetVariableCount", id));

            // Imported rows fill the add-list screen, whose OK adds them.
            JArray imported = (JArray)App.Request("/Business/MBS/ImportVariableList", new JObject { ["FileType"] = "MCGSPro", ["FilePath"] = csv, ["ParentId"] = id });
            App.Request("/Business/MBS/AddVariableList", new JObject { ["ParentId"] = id, ["VariableList"] = imported });
            JToken back = ((JArray)App.Request("/MBS/GetVariableList", id)).Single();
            // MCGSPro files carry no OPC column; a description with a comma comes back whole.
            Assert.Equal(new object[] { "Speed", "INT", 4, false, "motor, pump" },
                new object[] { back.Value<string>("Name"), back.Value<string>("DataType"), back.Value<int>("AddrOffset"), back.Value<bool>("OPC"), back.Value<string>("Description") });
        }

        /// <summary>
        /// The device properties page saves a byte order by the code of the item chosen (Mono's combo cell keeps the
        /// name it shows), and keeps one whose list was left without a pick.
        /// </summary>
        [Fact]
        public void TheDevicePropertiesPageSavesTheChosenByteOrder()
        {
            string id = AddMBS();
            App.ShowRoot();
            var form = App.Bean<MBSVariableListBrowsePageForm>("MBSVariableListBrowsePageForm");
            form.Tag = App.Request("/MBS/GetMBS", id);
            form.Show();
            ((TabControl)form.Controls.Find("tabControl", true).Single()).SelectedIndex = 1;
            var grid = (DataGridView)form.Controls.Find("dataGridViewProperty", true).Single();
            // The first edit on the fresh tab, its list left without a pick, keeps the 16-bit order (code 1).
            grid.CurrentCell = grid.Rows[0].Cells[1];
            grid.BeginEdit(false);
            grid.EndEdit();
            grid.Rows[1].Cells[1].Value = "2-2143";
            SystemVariablesTests.AnswerMessageBoxes(((Button)form.Controls.Find("btnPropSave", true).Single()).PerformClick);
            JToken saved = (JToken)App.Request("/MBS/GetPropertyByParentId", id);
            Assert.Equal(new[] { "1", "2" }, new[] { saved.Value<string>("Byte16Order"), saved.Value<string>("Byte32Order") });
        }

        /// <summary>
        /// With a property row deleted (the grid's Delete key takes a selected row), Save saves nothing, and the page's
        /// other buttons still answer after it.
        /// </summary>
        [Fact]
        public void ThePageStillAnswersAfterSavingPropertiesWithARowDeleted()
        {
            string id = AddMBS();
            App.Request("/Business/MBS/AddVariable", new JObject { ["ParentId"] = id, ["Name"] = "Speed", ["DataType"] = "INT", ["IOType"] = "1", ["AddrOffset"] = 4, ["BitOffset"] = 0 });
            App.ShowRoot();
            var form = App.Bean<MBSVariableListBrowsePageForm>("MBSVariableListBrowsePageForm");
            form.Tag = App.Request("/MBS/GetMBS", id);
            form.Show();
            var tabs = (TabControl)form.Controls.Find("tabControl", true).Single();
            tabs.SelectedIndex = 1;
            ((DataGridView)form.Controls.Find("dataGridViewProperty", true).Single()).Rows.RemoveAt(4);
            Assert.Empty(SystemVariablesTests.AnswerMessageBoxes(((Button)form.Controls.Find("btnPropSave", true).Single()).PerformClick));
            tabs.SelectedIndex = 0;
            ((DataGridView)form.Controls.Find("dataGridView", true).Single()).Rows[0].Selected = true;
            // Delete asks before it deletes the selected variable.
            Assert.Single(SystemVariablesTests.AnswerMessageBoxes(((Button)form.Controls.Find("deleteBtn", true).Single()).PerformClick));
        }

        /// <summary>
        /// The batch add and batch edit pages store a variable's IO type by the value of the item picked in its list
        /// (Mono's combo cell keeps the name it shows).
        /// </summary>
        [Fact]
        public void TheBatchAddAndEditPagesStoreTheChosenIOType()
        {
            string id = AddMBS();
            App.ShowRoot();
            var add = App.Bean<MBSVariableListAddPageForm>("MBSVariableListAddPageForm");
            add.Tag = App.Request("/MBS/GetMBS", id);
            add.Show();
            var grid = (DataGridView)add.Controls.Find("dataGridView", true).Single();
            grid.Rows.Add("Pump1", "INT", null, "10", "0");
            Pick(grid, 2, "1");
            // A new row's empty IO type, its list opened after that pick and left by a click elsewhere, stays empty.
            grid.Rows.Add("Pump2", "INT", null, "12", "0");
            Controls.ControlInput.Click(grid, 2, 1);
            Controls.ControlInput.Click(grid, 0, 1);
            Assert.Equal("", System.Convert.ToString(grid.Rows[1].Cells[2].Value));
            grid.Rows.RemoveAt(1);
            PlugInApp.OK(add);
            Assert.Equal("1", IOType(id));

            var edit = App.Bean<MBSVariableListUpdateColumnsPageForm>("MBSVariableListUpdateColumnsPageForm");
            edit.Tag = App.Request("/MBS/GetVariableList", id);
            // The page is filled before it shows, as the variables page opens it.
            edit.RenderUI();
            edit.Show();
            Pick((DataGridView)edit.Controls.Find("dataGridView", true).Single(), 1, "0");
            PlugInApp.OK(edit);
            Assert.Equal("0", IOType(id));
        }

        /// <summary>
        /// The add page refuses an address offset that is no whole number (its integer box lets a lone "-" through).
        /// </summary>
        [Fact]
        public void TheAddPageRefusesAnOffsetThatIsNoNumber()
        {
            string id = AddMBS();
            App.ShowRoot();
            var form = App.Bean<MBSVariableAddPageForm>("MBSVariableAddPageForm");
            form.Tag = App.Request("/MBS/GetMBS", id);
            form.Show();
            form.Controls.Find("nameTB", true).Single().Text = "Speed";
            form.Controls.Find("addrOffsetTB", true).Single().Text = "-";
            ((ComboBox)form.Controls.Find("bitOffsetCBB", true).Single()).SelectedIndex = 0;
            JToken variable = new JObject();
            Assert.Single(SystemVariablesTests.AnswerMessageBoxes(() => variable = form.PageControl.CheckVariable()));
            Assert.Null(variable);
        }

        /// <summary>
        /// The batch generation page (the add page's Generate) shows the range of the addresses it makes: INT from
        /// offset 20, two rows, ends at the second row's VW22.
        /// </summary>
        [Fact]
        public void TheBatchGenerationPageShowsTheLastRowsAddress()
        {
            App.ShowRoot();
            var form = App.Bean<MBSVariableBatchGenPageForm>("MBSVariableBatchGenPageForm");
            form.Show();
            T Find<T>(string name) => (T)(object)form.Controls.Find(name, true).Single();
            Find<ComboBox>("dataTypeCBB").SelectedItem = "INT";
            Find<NumericUpDown>("addressStartNUD").Value = 20;
            Find<NumericUpDown>("nameEndNUD").Value = Find<NumericUpDown>("nameStartNUD").Value + 1;
            Assert.Equal("VW20\r\n...\r\nVW22", Find<Label>("addressPreviewDetailLB").Text);
        }

        /// <summary>
        /// Picks the item of the value in the first row's list, as a click in the open list does.
        /// </summary>
        private static void Pick(DataGridView grid, int column, string value)
        {
            grid.CurrentCell = grid.Rows[0].Cells[column];
            grid.BeginEdit(true);
            var items = (DataTable)((DataGridViewComboBoxCell)grid.CurrentCell).DataSource;
            ((ComboBox)grid.EditingControl).SelectedIndex = items.Rows.IndexOf(items.Select().Single(r => (string)r["Value"] == value));
            grid.EndEdit();
        }

        /// <summary>
        /// The IO type of the slave's first variable.
        /// </summary>
        private string IOType(string id) => (App.Request("/MBS/GetVariableList", id) as JArray)?.FirstOrDefault()?.Value<string>("IOType");

        /// <summary>
        /// A slave address is a V prefix naming the data type, a byte offset and, for BOOL only, a bit 0-7.
        /// </summary>
        [Fact]
        public void AddressesResolveToTypeAndOffsetsAndBadOnesAreRefused()
        {
            JToken word = (JToken)App.Request("/Config/MBS/Address/Resolve", "w10.3");
            Assert.Equal(new object[] { "VW10", "INT", 10 }, new object[] { word.Value<string>("Address"), word.Value<string>("DataType"), word.Value<int>("AddrOffset") });
            Assert.Equal("VX3.5", App.Request("/Config/MBS/Address/Merge", new JObject { ["DataType"] = "BOOL", ["AddrOffset"] = 3, ["BitOffset"] = 5 }));
            foreach (string bad in new[] { "VW", "VX3.8", "V1W2", "VQ4" })
                Assert.Null(App.Request("/Config/MBS/Address/Resolve", bad));
        }

        /// <summary>
        /// The Modbus CSV numbers BOOL variables as coils from 48000 (8 a byte) and the others as holding
        /// registers from 6000 (2 bytes a register).
        /// </summary>
        [Fact]
        public void ModbusCSVNumbersCoilsAndHoldingRegisters()
        {
            string id = AddMBS();
            App.Request("/Business/MBS/AddVariable", new JObject { ["ParentId"] = id, ["Name"] = "Run", ["DataType"] = "BOOL", ["IOType"] = "0", ["AddrOffset"] = 3, ["BitOffset"] = 5 });
            App.Request("/Business/MBS/AddVariable", new JObject { ["ParentId"] = id, ["Name"] = "Speed", ["DataType"] = "INT", ["IOType"] = "1", ["AddrOffset"] = 10 });
            string csv = Path.Combine(App.ResourcePath, "modbus.csv");
            App.Request("/Business/MBS/ExportVariableList", new JObject { ["FileType"] = "Modbus", ["FilePath"] = csv, ["ParentId"] = id });
            string[] rows = File.ReadAllLines(csv, System.Text.Encoding.GetEncoding("gb2312")).Skip(1).Select(r => string.Join(",", r.Split(',').Where((_, i) => i == 1 || i == 5))).ToArray();
            Assert.Equal(new[] { "Run,48029", "Speed,6005" }, rows);
        }
    }
}
