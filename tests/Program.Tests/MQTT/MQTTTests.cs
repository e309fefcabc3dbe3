using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Program.Tests.Common;
using Xunit;

namespace Program.Tests.MQTT
{
    /// <summary>
    /// The MQTT family (076, 012, 028, 079, 067, 019, 004, 054): connections, topics and variables through
    /// the modules' routes, joined as the P500 plug-in joins them.
    /// </summary>
    [Collection("Windows Forms")]
    public class MQTTTests : System.IDisposable
    {
        private readonly PlugInApp App = new PlugInApp();

        private readonly string CPU;

        public MQTTTests()
        {
            CPU = App.AddCPU();
        }

        public void Dispose() => App.Dispose();

        /// <summary>
        /// "Add MQTT" starts from the shipped template of the chosen type, as 012's hub node does.
        /// </summary>
        private string AddMQTT(string type, string name, JObject protocol = null)
        {
            JToken mqtt = (JToken)App.Request("/Hardware/MQTT/GetMQTTByType", type);
            if (protocol != null) ((JObject)mqtt["Protocol"]).Merge(protocol);
            mqtt["ParentId"] = CPU;
            mqtt["Name"] = name;
            return (string)App.Request("/Business/MQTT/AddMQTT", mqtt);
        }

        [Fact]
        public void OneNetConnectionIsAddedWithItsTopicsAndDeleted()
        {
            string id = AddMQTT("0", "OneNet1");
            Assert.Equal("OneNet1", ((JToken)App.Request("/MQTT/GetMQTT", id)).Value<string>("Name"));
            Assert.Single((JArray)App.Request("/MQTT/Default/PUB/GetTopicList", id));
            App.Request("/Business/MQTT/DeleteMQTT", id);
            Assert.Null(App.Request("/MQTT/GetMQTT", id));
        }

        /// <summary>
        /// A Sytavik connection gets its protocol, topics and system variables from its template; a variable is
        /// added to its publish topic, renamed, exported to a TSL file and read back from it, and deleted with it,
        /// as its subscribe topic is; it can then no longer be updated.
        /// </summary>
        [Fact]
        public void SytavikConnectionKeepsItsTopicsAndVariables()
        {
            string id = AddMQTT("4", "Sytavik1");
            Assert.Equal("127.0.0.1", ((JToken)App.Request("/MQTT/Sytavik/GetProtocolByParentId", id)).Value<string>("Address"));
            JToken system = ((JArray)App.Request("/MQTT/Sytavik/System/GetTopicList", id)).Single();
            Assert.Equal("MQTT_STATUS", ((JArray)App.Request("/MQTT/Sytavik/System/GetVariableList", system.Value<string>("Id"))).Single().Value<string>("Name"));
            string topicId = ((JArray)App.Request("/MQTT/Sytavik/PUB/GetTopicList", id)).Single().Value<string>("Id");
            Assert.Single((JArray)App.Request("/MQTT/Sytavik/SUB/GetTopicList", id));

            string variableId = (string)App.Request("/Business/MQTT/Sytavik/AddVariable", new JObject { ["ParentId"] = topicId, ["Name"] = "Speed",
                ["DataType"] = "INT", ["IOType"] = "0", ["QoS"] = "0", ["OPC"] = false, ["Description"] = "motor" });
            JToken variable = (JToken)App.Request("/MQTT/Sytavik/GetVariable", variableId);
            variable["Name"] = "Speed2";
            App.Request("/Business/MQTT/Sytavik/UpdateVariable", variable);
            Assert.Equal("Speed2", ((JArray)App.Request("/MQTT/Sytavik/GetVariableListByIOType", new JObject { ["ParentId"] = topicId, ["IOTypeList"] = new JArray("0", "2") })).Single().Value<string>("Name"));
            Assert.Null(App.Request("/MQTT/Sytavik/GetVariableListByIOType", new JObject { ["ParentId"] = topicId, ["IOTypeList"] = new JArray("1") }));

            // The connection's TSL file, exported and read back as the batch-add screen's import reads it.
            string tsl = System.IO.Path.Combine(App.ResourcePath, "sytavik.json");
            App.Request("/Business/MQTT/Sytavik/TSL/ExportVariableList", new JObject { ["TopicId"] = topicId, ["FilePath"] = tsl });
            JToken imported = (JToken)App.Request("/Business/MQTT/Sytavik/TSL/ImportVariableList", new JObject { ["FilePath"] = tsl });
            Assert.Equal(new[] { "Speed2", "motor" }, new[] { imported["VariableList"].Single().Value<string>("Name"), imported["VariableList"].Single().Value<string>("Description") });
            Assert.Equal("MQTT_STATUS", imported["SystemVariableList"].Single().Value<string>("Name"));

            App.Request("/Business/MQTT/DeleteMQTT", id);
            Assert.Null(App.Request("/MQTT/Sytavik/GetVariable", variableId));
            // An update of the deleted variable fails rather than passing for done.
            Assert.Throws<System.InvalidOperationException>(() => App.Request("/Business/MQTT/Sytavik/UpdateVariable", variable));
            Assert.Null(App.Request("/MQTT/Sytavik/GetProtocolByParentId", id));
            Assert.Null(App.Request("/MQTT/Sytavik/SUB/GetTopicList", id));
        }

        /// <summary>
        /// Aliyun variables export to a TSL file and come back from it through the batch-add screen's route.
        /// </summary>
        [Fact]
        public void AliyunVariablesExportToTSLAndImportBack()
        {
            string id = AddMQTT("1", "Aliyun1");
            string topicId = ((JArray)App.Request("/MQTT/Default/PUB/GetTopicList", id)).Single().Value<string>("Id");
            string dataType = ((JArray)App.Request("/Config/MQTT/Aliyun/GetDataTypeList")).First().Value<string>("Name");
            var variable = new JObject { ["Name"] = "Speed", ["DataType"] = dataType, ["IOType"] = "0", ["OPC"] = false, ["Description"] = "motor" };
            string variableId = ((JArray)App.Request("/Business/MQTT/Default/AddVariableList", new JObject { ["ParentId"] = topicId, ["VariableList"] = new JArray(variable) })).Single().Value<string>();
            string tsl = System.IO.Path.Combine(App.ResourcePath, "model.json");
            App.Request("/Business/MQTT/Aliyun/TSL/ExportVariableList", new JObject { ["TopicId"] = topicId, ["FilePath"] = tsl });
            App.Request("/Business/MQTT/Default/DeleteVariable", variableId);
            Assert.Null(App.Request("/MQTT/Default/GetVariableList", topicId));

            JArray imported = (JArray)App.Request("/Business/MQTT/Aliyun/TSL/ImportVariableList", new JObject { ["FilePath"] = tsl, ["ParentId"] = topicId });
            App.Request("/Business/MQTT/Default/AddVariableList", new JObject { ["ParentId"] = topicId, ["VariableList"] = imported });
            JToken back = ((JArray)App.Request("/MQTT/Default/GetVariableList", topicId)).Single();
            Assert.Equal(new[] { "Speed", dataType, "0", "motor" },
                new[] { back.Value<string>("Name"), back.Value<string>("DataType"), back.Value<string>("IOType"), back.Value<string>("Description") });
            // A DINT property of the file, as the export writes it, is read back as DINT.
            JToken dint = ((JArray)App.Request("/Config/MQTT/Aliyun/GetDataTypeList")).First(item => item.Value<string>("Name") == "DINT");
            Assert.Equal("DINT", ((JToken)App.Request("/Config/MQTT/Aliyun/GetDataTypeByValue", dint["Value"])).Value<string>("Name"));
        }

        /// <summary>
        /// Shows an add-in screen with the Tag its browse page gives it, and returns its grid.
        /// </summary>
        private DataGridView Show(string screen, JToken tag)
        {
            Form form = App.Session.GetAppBean(screen).GetValue<Form>();
            form.Tag = tag;
            form.Show();
            return (DataGridView)form.Controls.Find("dataGridView", true)[0];
        }

        /// <summary>
        /// OK on the grid's screen, waiting until the screen closes after its save.
        /// </summary>
        private static void Save(DataGridView grid)
        {
            Form form = grid.FindForm();
            ((Button)form.Controls.Find("okBtn", true)[0]).PerformClick();
            for (int i = 0; i < 500 && form.Visible; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The Aliyun and default batch-add screens offer their data types and IO types from the grid's first row on, a first
        /// click into a fresh screen's IO type cell leaves it as it was, and a chosen IO type is saved as its value (Mono leaves
        /// the name it shows in the cell).
        /// </summary>
        [Theory]
        [InlineData("1", "AddAliyunMQTTVariableListPageForm")]
        [InlineData("0", "AddDefaultMQTTVariableListPageForm")]
        public void BatchAddOffersItsTypesAndSavesTheChosenIOType(string type, string screen)
        {
            string id = AddMQTT(type, "MQTT1");
            JToken topic = ((JArray)App.Request("/MQTT/Default/PUB/GetTopicList", id)).Single();
            JToken readOnly = ((JArray)App.Request("/Config/MQTT/GetIOTypeList")).First();
            DataGridView grid = Show(screen, topic);
            Controls.ControlInput.Click(grid, 2, 0);
            Assert.NotEqual("System.Data.DataRowView", grid.Rows[0].Cells[2].Value);
            grid.CancelEdit();
            DataTable Choices(int column) => (DataTable)((DataGridViewComboBoxCell)grid.Rows[0].Cells[column]).DataSource;
            Assert.Contains("INT", Choices(1).Rows.Cast<DataRow>().Select(item => item["Value"]));
            Assert.Equal(readOnly.Value<string>("Value"), Choices(2).Rows[0]["Value"]);

            grid.Rows.Add("Speed", "INT", readOnly.Value<string>("Name"), false, "motor");
            Save(grid);
            JToken saved = ((JArray)App.Request("/MQTT/Default/GetVariableList", topic.Value<string>("Id"))).Single();
            Assert.Equal(new[] { "Speed", readOnly.Value<string>("Value") }, new[] { saved.Value<string>("Name"), saved.Value<string>("IOType") });
        }

        /// <summary>
        /// The default variables' edit screen shows a variable's IO type by its name, keeps it when its list is opened by a
        /// click and left, and saves a chosen one as its value; a single variable's edit screen closes on Cancel.
        /// </summary>
        [Fact]
        public void DefaultVariableEditShowsKeepsAndSavesTheIOType()
        {
            string topicId = ((JArray)App.Request("/MQTT/Default/PUB/GetTopicList", AddMQTT("0", "OneNet1"))).Single().Value<string>("Id");
            JArray ioTypes = (JArray)App.Request("/Config/MQTT/GetIOTypeList");
            var variable = new JObject { ["Name"] = "Speed", ["DataType"] = "INT", ["IOType"] = ioTypes[1]["Value"], ["OPC"] = false, ["Description"] = "motor" };
            App.Request("/Business/MQTT/Default/AddVariableList", new JObject { ["ParentId"] = topicId, ["VariableList"] = new JArray(variable) });
            DataGridView grid = Show("UpdateDefaultMQTTVariableListPageForm", (JArray)App.Request("/MQTT/Default/GetVariableList", topicId));
            Assert.Equal(ioTypes[1].Value<string>("Name"), grid.Rows[0].Cells[2].Value);
            Controls.ControlInput.Click(grid, 2, 0);
            grid.EndEdit();
            Assert.Equal(ioTypes[1].Value<string>("Name"), grid.Rows[0].Cells[2].Value);

            grid.Rows[0].Cells[2].Value = ioTypes[0].Value<string>("Name");
            Save(grid);
            Assert.Equal(ioTypes[0].Value<string>("Value"), ((JArray)App.Request("/MQTT/Default/GetVariableList", topicId)).Single().Value<string>("IOType"));

            Form single = App.Session.GetAppBean("UpdateDefaultMQTTVariablePageForm").GetValue<Form>();
            single.Tag = ((JArray)App.Request("/MQTT/Default/GetVariableList", topicId)).Single();
            single.Show();
            ((Button)single.Controls.Find("cancelBtn", true)[0]).PerformClick();
            Assert.False(single.Visible);
        }

        /// <summary>
        /// Sytavik's batch-add, edit and system variable screens save a chosen IO type and QoS as their values, and the
        /// batch-add screen offers its lists from the grid's first row on.
        /// </summary>
        [Fact]
        public void SytavikVariableScreensSaveTheChosenIOTypeAndQoS()
        {
            string id = AddMQTT("4", "Sytavik1");
            string topicId = ((JArray)App.Request("/MQTT/Sytavik/PUB/GetTopicList", id)).Single().Value<string>("Id");
            JArray ioTypes = (JArray)App.Request("/Config/MQTT/Sytavik/GetIOTypeList");
            JArray qos = (JArray)App.Request("/Config/MQTT/GetAllQosList");
            string Name(JArray list, int index) => list[index].Value<string>("Name");
            string Value(JArray list, int index) => list[index].Value<string>("Value");
            JToken Saved() => ((JArray)App.Request("/MQTT/Sytavik/GetVariableList", topicId)).Single();

            // The batch-add screen closes through the add-in's root control, which is on screen in the host.
            System.IntPtr shown = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").RootGUI.Handle;
            DataGridView grid = Show("AddSytavikMQTTVariableListPageForm", new JObject { ["Id"] = topicId });
            Assert.NotNull(((DataGridViewComboBoxCell)grid.Rows[0].Cells[2]).DataSource);
            grid.Rows.Add("Speed", "INT", Name(ioTypes, 1), Name(qos, 2), "1000", false, false, "motor");
            Save(grid);
            Assert.Equal(new[] { Value(ioTypes, 1), Value(qos, 2) }, new[] { Saved().Value<string>("IOType"), Saved().Value<string>("QoS") });

            grid = Show("UpdateSytavikMQTTVariableListPageForm", new JArray(Saved()));
            grid.Rows[0].Cells[2].Value = Name(ioTypes, 2);
            grid.Rows[0].Cells[3].Value = Name(qos, 1);
            Save(grid);
            Assert.Equal(new[] { Value(ioTypes, 2), Value(qos, 1) }, new[] { Saved().Value<string>("IOType"), Saved().Value<string>("QoS") });

            JToken system = ((JArray)App.Request("/MQTT/Sytavik/System/GetTopicList", id)).Single();
            grid = Show("UpdateSytavikMQTTSystemVariableListPageForm", system);
            grid.Rows[0].Cells[3].Value = Name(qos, 2);
            Save(grid);
            Assert.Equal(Value(qos, 2), ((JArray)App.Request("/MQTT/Sytavik/System/GetVariableList", system.Value<string>("Id"))).Single().Value<string>("QoS"));
        }

        /// <summary>
        /// The Sytavik protocol screen warns of a port that is a lone minus sign, which its number box lets through, and
        /// stays open.
        /// </summary>
        [Fact]
        public void SytavikProtocolScreenWarnsOfAPortThatIsNoNumber()
        {
            Form form = App.Session.GetAppBean("UpdateSytavikMQTTProtocolPageForm").GetValue<Form>();
            form.Tag = new JObject { ["Id"] = AddMQTT("4", "Sytavik1", new JObject { ["DeviceId"] = "plc1" }) };
            form.Show();
            form.Controls.Find("portTB", true)[0].Text = "-";
            Assert.NotEmpty(Common.SystemVariablesTests.AnswerMessageBoxes(((Button)form.Controls.Find("okBtn", true)[0]).PerformClick));
            Assert.True(form.Visible);
            form.Close();
        }

        /// <summary>
        /// A Zallanex protocol's password is stored DES-encrypted and shown plain again on the edit screen;
        /// the publish topic's QoS is edited through the topic screen's route.
        /// </summary>
        [Fact]
        public void ZallanexProtocolPasswordIsStoredEncryptedAndTopicQoSIsEdited()
        {
            // The add screen's required fields, filled in.
            string id = AddMQTT("3", "Zallanex1", new JObject { ["ClientId"] = "plc1", ["UserName"] = "user", ["Password"] = "first" });
            JToken protocol = (JToken)App.Request("/Business/MQTT/Zallanex/GetProtocolByParentId", id);
            Assert.Equal("first", protocol.Value<string>("Password"));
            protocol["Password"] = "secret";
            App.Request("/Business/MQTT/Zallanex/UpdateProtocol", protocol);
            Assert.NotEqual("secret", ((JToken)App.Request("/MQTT/Zallanex/GetProtocolByParentId", id)).Value<string>("Password"));
            Assert.Equal("secret", ((JToken)App.Request("/Business/MQTT/Zallanex/GetProtocolByParentId", id)).Value<string>("Password"));

            string topicId = ((JArray)App.Request("/MQTT/Default/PUB/GetTopicList", id)).Single().Value<string>("Id");
            App.Request("/MQTT/Default/PUB/UpdateQoS", new JObject { ["TopicId"] = topicId, ["QoS"] = "1" });
            Assert.Equal("1", ((JToken)App.Request("/MQTT/Default/PUB/GetTopic", topicId)).Value<string>("QoS"));
        }
    }
}
