using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Host;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor;
using SYRITIALib;
using TorvoLin;
using Xunit;

namespace Program.Tests.P500
{
    /// <summary>
    /// A P500 resource added to the demo project in the add-in started in the stand-in host, opened through the P500
    /// plug-in (048, with 064, 065, 041 and 007) from Sytavik\Factory; its routes are asked as its screens ask them.
    /// </summary>
    public class P500Tests : IDisposable
    {
        private readonly AddInHost Host = new AddInHost();

        internal ITRInstance Open(string resource) => Host.Open(resource, "P500");

        /// <summary>
        /// Asks a route of the resource's plug-in; a refused request gives null.
        /// </summary>
        internal static object Request(ITRInstance tr, string uri, object param = null)
        {
            object result = null;
            AddInHost.Field<IEventServerClient>(tr, "ServerClient").CreateRequest(uri, param).Success(r => result = r).Error(e => { }).Request();
            return result;
        }

        internal static string AddCPU(ITRInstance tr)
        {
            Request(tr, "/Business/CPU/AddCPUByName", "P500");
            return ((JToken)Request(tr, "/CPU/GetCPU")).Value<string>("Id");
        }

        [Fact]
        public void ACPUFromTheCatalogueIsEditedWithItsPorts()
        {
            ITRInstance tr = Open("Resource3");
            string cpuId = AddCPU(tr);
            Request(tr, "/CPU/UpdateCPU", new JObject { ["CPUId"] = cpuId, ["Name"] = "PLC1", ["OPCUAEnable"] = true });
            Assert.Equal("PLC1", ((JToken)Request(tr, "/CPU/GetCPU")).Value<string>("Name"));

            var eth = (JArray)Request(tr, "/ETH/GetPortList", cpuId);
            Assert.Equal(new[] { "LAN", "WLAN", "4G" }, eth.Select(p => p.Value<string>("PortTypeName")));
            JToken fourG = eth.Single(p => p.Value<string>("PortTypeName") == "4G");
            Assert.Equal("300", fourG.Value<string>("Time"));
            Request(tr, "/ETH/UpdateEnable", new JObject { ["PortId"] = fourG["Id"], ["Enable"] = true });
            Assert.Equal(2, ((JArray)Request(tr, "/ETH/GetPortListByEnable", new JObject { ["ParentId"] = cpuId, ["Enable"] = true })).Count);
            Assert.Equal(3, ((JArray)Request(tr, "/COM/GetPortList", cpuId)).Count);

            // The first COM port's screen, a stray minus sign typed as its master id: the screen says so and stays open.
            Host.ShowRoot();
            Form form = AddInHost.Field<IAppSession>(tr, "AppSession").GetAppBean("UpdateCOMPortPageForm").GetValue<Form>();
            form.Tag = ((JArray)Request(tr, "/COM/GetPortList", cpuId))[0];
            form.Show();
            ((ComboBox)form.Controls.Find("brandCBB", true)[0]).SelectedValue = "Modbus";
            ((ComboBox)form.Controls.Find("deviceTypeCBB", true)[0]).SelectedIndex = 0;
            form.Controls.Find("masterIdTB", true)[0].Text = "-";
            Assert.Equal(new[] { "Warning: Enter the master ID." }, Common.SystemVariablesTests.AnswerMessageBoxes(((Button)form.Controls.Find("okBtn", true)[0]).PerformClick));
            Assert.False(form.IsDisposed);
        }

        [Fact]
        public void ALOCBringsItsModulesAndChannelsAndAnUnknownOneIsRefused()
        {
            ITRInstance tr = Open("Resource3");
            string hubId = ((JToken)Request(tr, "/LOC/GetHubByParentId", AddCPU(tr))).Value<string>("Id");
            Assert.Null(Request(tr, "/Business/LOC/AddLOCByName", new JObject { ["ParentId"] = hubId, ["Name"] = "LOC999" }));
            Request(tr, "/Business/CPU/AddCPUIOByName", new JObject { ["CPUName"] = "P500", ["ParentId"] = hubId });
            var locId = (string)Request(tr, "/Business/LOC/AddLOCByName", new JObject { ["ParentId"] = hubId, ["Name"] = "LOC510" });

            var groups = (JArray)Request(tr, "/Channel/GetGroupList", locId);
            Assert.Equal(new[] { "DI510", "AI530" }, groups.Select(g => g.Value<string>("ModuleTypeName")));
            // Each DI510 (the CPU's, the CPU IO's and the LOC510's) keeps its own eight channel variables in the host.
            var hostGroups = ((HostVariableGroups)Host.Configuration.HostResources.Item("Resource3").Variables.Groups).List.Cast<HostVariableGroup>();
            Assert.Equal(new[] { 8, 8, 8 }, hostGroups.Where(g => g.Name.Contains("DI510")).Select(g => ((HostVariables)g.Variables).List.Count));
            var channels = (JArray)Request(tr, "/Channel/GetChannelList", groups[1].Value<string>("Id"));
            Assert.Equal(4, channels.Count);
            // The AI530's channels on their screen: a type shows its name, a first edit keeps it, a type picked is saved by its code.
            Host.ShowRoot();
            Form form = AddInHost.Field<IAppSession>(tr, "AppSession").GetAppBean("UpdateDefaultChannelListPageForm").GetValue<Form>();
            form.Tag = groups[1];
            form.Show();
            DataGridView grid = (DataGridView)form.Controls.Find("dataGridView", true)[0];
            Assert.Equal("4-20 mA", grid.Rows[1].Cells[3].Value);
            grid.CurrentCell = grid.Rows[1].Cells[3];
            grid.BeginEdit(true);
            grid.EndEdit();
            Assert.Equal("4-20 mA", grid.Rows[1].Cells[3].Value);
            grid.Rows[0].Cells[3].Value = "0-10 V";
            grid.Rows[0].Cells[2].Value = true;
            Common.PlugInApp.OK(form);
            JToken saved = (JToken)Request(tr, "/Channel/GetChannel", channels[0].Value<string>("Id"));
            Assert.Equal(new object[] { "2", true }, new object[] { saved.Value<string>("ChannelType"), saved.Value<bool>("OPC") });
        }

        [Fact]
        public void SlaveDevicesComeFromTheCatalogue()
        {
            ITRInstance tr = Open("Resource3");
            string cpuId = AddCPU(tr);
            foreach (string name in new[] { "CI510", "ModBus" })
            {
                var device = (JToken)Request(tr, "/Hardware/Slave/GetDeviceByName", name);
                device["ParentId"] = cpuId;
                device["Name"] = "S_" + name;
                device["IPAddress"] = "127.0.0.2";
                var position = ((JArray)Request(tr, "/Slave/Position/GetPositionList", cpuId))[0];
                device["PositionId"] = position["Id"];
                device["PositionName"] = position["Name"];
                Request(tr, "/Business/Slave/AddDevice", device);
            }
            Assert.Equal(new[] { "S_CI510", "S_ModBus" }, ((JArray)Request(tr, "/Views/Slave/GetDeviceList", cpuId)).Select(d => d.Value<string>("Name")).Where(n => n != null && n.StartsWith("S_")));
        }

        /// <summary>
        /// A ModBus slave's variables, saved as its variable screen saves them, each get a global variable; the P500
        /// gives ModBus no memory, so its storage area is None.
        /// </summary>
        [Fact]
        public void ModBusSlaveVariablesGetGlobalVariables()
        {
            ITRInstance tr = Open("Resource3");
            string cpuId = AddCPU(tr);
            var device = (JToken)Request(tr, "/Hardware/Slave/GetDeviceByName", "ModBus");
            var position = ((JArray)Request(tr, "/Slave/Position/GetPositionList", cpuId))[0];
            device["ParentId"] = cpuId;
            device["IPAddress"] = "127.0.0.2";
            device["PositionId"] = position["Id"];
            device["PositionName"] = position["Name"];
            string deviceId = (string)Request(tr, "/Business/Slave/AddDevice", device);

            Request(tr, "/Business/Slave/ModBus/UpdateVariableList", new JObject { ["ParentId"] = deviceId, ["VariableList"] = Variables("Flow", "Level") });

            JToken global = (JToken)Request(tr, "/CALVOMEX/GetVariableByDataId", VariableIds(tr, deviceId)[1]);
            Assert.Equal(new[] { "A01_Level", "None" }, new[] { global.Value<string>("Name"), global.Value<string>("StorageArea") });
        }

        /// <summary>
        /// A Modbus RTU device on a COM port: its variable screen (064's, opened by 041's device node) saves a row typed
        /// into it, its description left empty and its OPC box clicked last, through the route it chooses by the device's
        /// brand (041's actuator, whose task page runs on the GUI stack's root).
        /// </summary>
        [Fact]
        public void AModbusRTUDevicesVariableTypedIntoItsScreenIsSaved()
        {
            (ITRInstance tr, string deviceId, Form form) = ModbusRTUScreen();
            DataGridView grid = (DataGridView)form.Controls.Find("dataGridView", true)[0];
            DataGridViewRow row = grid.Rows[grid.Rows.Add()];
            row.Cells[1].Value = "4";
            row.Cells[0].Value = "Power";
            row.Cells[3].Value = "REAL";
            row.Cells[4].Value = "10";
            // Its address edited in the grid, then its OPC box clicked last: leaving the grid for Save ends that edit.
            form.ActiveControl = grid;
            grid.CurrentCell = row.Cells[4];
            grid.BeginEdit(true);
            grid.CurrentCell = row.Cells[5];
            grid.BeginEdit(false);
            ((IDataGridViewEditingCell)row.Cells[5]).EditingCellFormattedValue = true;
            Button save = (Button)form.Controls.Find("saveBtn", true)[0];
            form.ActiveControl = save;

            save.PerformClick();
            // The screen shows the saved rows again (each row then holds its variable) once the save is done.
            for (int i = 0; i < 500 && row.DataGridView != null; i++)
                Thread.Sleep(10);
            // The save's RenderUI runs on the root window's thread: the grid is used once it has ended.
            TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI.Invoke((MethodInvoker)(() => { }));
            // A click into the grid after the save.
            grid.CurrentCell = grid.Rows[0].Cells[0];
            // Its register list opened and left by a click elsewhere, without a pick: the row keeps its code and data type.
            grid.CurrentCell = grid.Rows[0].Cells[1];
            grid.BeginEdit(true);
            ((ComboBox)grid.EditingControl).DroppedDown = true;
            grid.CurrentCell = grid.Rows[0].Cells[0];
            Assert.Equal(new object[] { "4", "REAL" }, new[] { grid.Rows[0].Cells[1].Value, grid.Rows[0].Cells[3].Value });
            JToken saved = ((JArray)Request(tr, "/ModBusVariable/GetVariableList", deviceId)).Single();
            Assert.Equal(new object[] { "Power", true }, new object[] { saved.Value<string>("Name"), saved.Value<bool>("OPC") });
        }

        /// <summary>
        /// The device properties on the Modbus RTU device's screen: a byte order picked is saved by its code (Mono's combo
        /// cell keeps the name it shows).
        /// </summary>
        [Fact]
        public void AModbusRTUDevicesPropertiesAreSavedByTheirCodes()
        {
            (ITRInstance tr, string deviceId, Form form) = ModbusRTUScreen();
            ((TabControl)form.Controls.Find("tabControl", true)[0]).SelectedIndex = 1;
            ((DataGridView)form.Controls.Find("dataGridViewProperty", true)[0]).Rows[1].Cells[1].Value = "2-2143";
            Common.SystemVariablesTests.AnswerMessageBoxes(((Button)form.Controls.Find("btnPropSave", true)[0]).PerformClick);
            form.Close();
            Assert.Equal("2", ((JToken)Request(tr, "/ModBus/GetPropertyByParentId", deviceId)).Value<string>("Byte32Order"));
        }

        /// <summary>
        /// A Modbus RTU device's variables keep the descriptions typed for them when the device is edited.
        /// </summary>
        [Fact]
        public void AModbusRTUDevicesVariablesKeepTheirDescriptionsWhenItIsEdited()
        {
            ITRInstance tr = Open("Resource3");
            string portId = ((JArray)Request(tr, "/COM/GetPortList", AddCPU(tr)))[0].Value<string>("Id");
            string deviceId = (string)Request(tr, "/Business/P500PLC/AddDevice", new JObject { ["ParentId"] = portId, ["Brand"] = "Modbus",
                ["DeviceType"] = "Modbus", ["Name"] = "Meter1", ["SlaveId"] = "3", ["Timeout"] = "500", ["Description"] = "energy meter" });
            Request(tr, "/Business/P500PLC/ModbusRTU/UpdateVariableList", new JObject { ["ParentId"] = deviceId, ["ParentName"] = "Meter1",
                ["ParentDescription"] = "energy meter", ["VariableList"] = Variables("Power") });

            Request(tr, "/Business/P500PLC/UpdateDevice", new JObject { ["Brand"] = "Modbus", ["DeviceId"] = deviceId, ["Name"] = "Meter2",
                ["SlaveId"] = "3", ["Timeout"] = "500", ["Changed"] = false, ["Description"] = "meter" });

            Assert.Equal("power", ((JArray)Request(tr, "/ModBusVariable/GetVariableList", deviceId)).Single().Value<string>("Description"));
        }

        /// <summary>
        /// A row added on the Modbus RTU device's screen without a name, then deleted: its deletion is asked.
        /// </summary>
        [Fact]
        public void AModbusRTUDevicesVariableRowWithoutANameIsDeleted()
        {
            (ITRInstance tr, string deviceId, Form form) = ModbusRTUScreen();
            DataGridView grid = (DataGridView)form.Controls.Find("dataGridView", true)[0];
            grid.Rows[grid.Rows.Add()].Selected = true;
            Assert.Single(Common.SystemVariablesTests.AnswerMessageBoxes(((Button)form.Controls.Find("btn_delete", true)[0]).PerformClick));
            form.Close();
        }

        /// <summary>
        /// The Modbus RTU device's screen closed while its save runs: the variable is saved, and the save's end leaves the
        /// closed screen alone.
        /// </summary>
        [Fact]
        public void AModbusRTUDevicesScreenClosedWhileItsSaveRunsSavesTheVariable()
        {
            (ITRInstance tr, string deviceId, Form form) = ModbusRTUScreen();
            DataGridView grid = (DataGridView)form.Controls.Find("dataGridView", true)[0];
            DataGridViewRow row = grid.Rows[grid.Rows.Add()];
            row.Cells[1].Value = "4";
            row.Cells[0].Value = "Power";
            row.Cells[3].Value = "REAL";
            row.Cells[4].Value = "10";
            ((Button)form.Controls.Find("saveBtn", true)[0]).PerformClick();
            form.Close();
            for (int i = 0; i < 500 && !((Request(tr, "/ModBusVariable/GetVariableList", deviceId) as JArray)?.Count > 0); i++)
                Thread.Sleep(10);
            Thread.Sleep(1000);
            TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI.Invoke((MethodInvoker)(() => { }));
            Assert.Equal("Power", ((JArray)Request(tr, "/ModBusVariable/GetVariableList", deviceId)).Single().Value<string>("Name"));
        }

        /// <summary>
        /// A Modbus RTU device added on the CPU's first COM port, and its screen (064's, opened by 041's device node) shown.
        /// </summary>
        private (ITRInstance, string, Form) ModbusRTUScreen()
        {
            ITRInstance tr = Open("Resource3");
            Host.ShowRoot();
            string portId = ((JArray)Request(tr, "/COM/GetPortList", AddCPU(tr)))[0].Value<string>("Id");
            string deviceId = (string)Request(tr, "/Business/P500PLC/AddDevice", new JObject { ["ParentId"] = portId, ["Brand"] = "Modbus",
                ["DeviceType"] = "Modbus", ["Name"] = "Meter1", ["SlaveId"] = "3", ["Timeout"] = "500", ["Description"] = "energy meter" });
            Form form = AddInHost.Field<IAppSession>(tr, "AppSession").GetAppBean("ModBusSlaveVariableListPageForm").GetValue<Form>();
            form.Tag = ((JArray)Request(tr, "/View/ModbusRTU/GetDeviceListByParentId", portId)).Single(d => d.Value<string>("Id") == deviceId);
            form.Show();
            return (tr, deviceId, form);
        }

        /// <summary>
        /// Read-only INT variables of a holding register (function code 3), two registers apart, as the variable
        /// screen sends them.
        /// </summary>
        private static JArray Variables(params string[] names) => new JArray(names.Select((name, i) => new JObject { ["Name"] = name, ["DataType"] = "INT",
            ["ModBusStorageArea"] = "3", ["IOType"] = "0", ["AddrOffset"] = 10 + 2 * i, ["OPC"] = false, ["Description"] = name.ToLower() }));

        private static string[] VariableIds(ITRInstance tr, string deviceId) =>
            ((JArray)Request(tr, "/ModBusVariable/GetVariableList", deviceId)).OrderBy(v => v.Value<int>("AddrOffset")).Select(v => v.Value<string>("Id")).ToArray();

        [Fact]
        public void CompileWritesTrubootXmlThatANewResourceImports()
        {
            ITRInstance tr = Open("Resource3");
            string hubId = ((JToken)Request(tr, "/LOC/GetHubByParentId", AddCPU(tr))).Value<string>("Id");
            Request(tr, "/Business/CPU/AddCPUIOByName", new JObject { ["CPUName"] = "P500", ["ParentId"] = hubId });
            bool errors = false;
            tr.GetDevice().CompileObserver.OnCompile(Host.Project, SyritiaCompileType.syritiaCtMake, ref errors);
            Assert.False(errors);
            string truboot = File.ReadAllText(Path.Combine("Hardware.Configuration1.Resource3", "truboot.xml"));
            Assert.Contains("<channel name=\"A00_LOC0_2_DI510_CH7\"", truboot);

            Directory.CreateDirectory("Hardware.Configuration1.Resource4");
            File.WriteAllText(Path.Combine("Hardware.Configuration1.Resource4", "truboot.xml"), truboot);
            ITRInstance imported = Open("Resource4");
            string importedHub = ((JToken)Request(imported, "/LOC/GetHubByParentId", ((JToken)Request(imported, "/CPU/GetCPU")).Value<string>("Id"))).Value<string>("Id");
            Assert.Equal(((JArray)Request(tr, "/LOC/GetLOCList", hubId)).Count, ((JArray)Request(imported, "/LOC/GetLOCList", importedHub)).Count);
        }

        /// <summary>
        /// A CI510's LOC with an argument, imported from truboot.xml, keeps it for the next compile.
        /// </summary>
        [Fact]
        public void ACI510sLOCArgumentIsKeptOnImport()
        {
            ITRInstance tr = Open("Resource3");
            string cpuId = AddCPU(tr);
            var device = (JToken)Request(tr, "/Hardware/Slave/GetDeviceByName", "CI510");
            var position = ((JArray)Request(tr, "/Slave/Position/GetPositionList", cpuId))[0];
            device["ParentId"] = cpuId;
            device["IPAddress"] = "127.0.0.2";
            device["PositionId"] = position["Id"];
            device["PositionName"] = position["Name"];
            string hubId = ((JToken)Request(tr, "/LOC/GetHubByParentId", (string)Request(tr, "/Business/Slave/AddDevice", device))).Value<string>("Id");
            Request(tr, "/Business/LOC/AddLOCByName", new JObject { ["ParentId"] = hubId, ["Name"] = "LOC510" });
            bool errors = false;
            tr.GetDevice().CompileObserver.OnCompile(Host.Project, SyritiaCompileType.syritiaCtMake, ref errors);
            var doc = new System.Xml.XmlDocument();
            doc.Load(Path.Combine("Hardware.Configuration1.Resource3", "truboot.xml"));
            System.Xml.XmlNode loc = doc.SelectSingleNode("//SLAVE/LOC");
            loc.PrependChild(doc.CreateElement("ARG")).InnerXml = "<BUS rate=\"100\" />";

            Directory.CreateDirectory("Hardware.Configuration1.Resource4");
            doc.Save(Path.Combine("Hardware.Configuration1.Resource4", "truboot.xml"));
            ITRInstance imported = Open("Resource4");
            imported.GetDevice().CompileObserver.OnCompile(Host.Project, SyritiaCompileType.syritiaCtMake, ref errors);
            Assert.Contains("<BUS rate=\"100\" />", File.ReadAllText(Path.Combine("Hardware.Configuration1.Resource4", "truboot.xml")));
        }

        [Fact]
        public void ARenamedResourceKeepsItsCPU()
        {
            string cpuId = AddCPU(Open("Resource3"));
            Host.Application.ChangeResource((HostResource)Host.Configuration.HostResources.Item("Resource3"), "Resource4", "P500");
            Assert.Equal(cpuId, ((JToken)Request(Host.Instance("Resource4"), "/CPU/GetCPU")).Value<string>("Id"));
        }

        /// <summary>
        /// The CPU's channel variables in the host, as the host's user deletes or renames one.
        /// </summary>
        [Fact]
        public void AChannelVariableCantBeDeletedInTheHost()
        {
            HostVariable variable = ChannelVariable("A00_LOC0_2_DI510_CH0");
            Assert.Single(Common.SystemVariablesTests.AnswerMessageBoxes(() => Host.Application.DeleteVariable(variable)));
            Assert.Same(variable, Host.Configuration.HostResources.Item("Resource3").Variables.Item("A00_LOC0_2_DI510_CH0"));
        }

        [Fact]
        public void AChannelVariableRenamedInTheHostRenamesTheChannel()
        {
            HostVariable variable = ChannelVariable("A00_LOC0_2_DI510_CH0");
            Host.Application.ChangeVariable(variable, "Start", variable.IecAddress);
            Assert.Equal("Start", ((JToken)Request(Host.Instance("Resource3"), "/CALVOMEX/GetVariableById", variable.Id)).Value<string>("Name"));
        }

        private HostVariable ChannelVariable(string name)
        {
            AddCPU(Open("Resource3"));
            return (HostVariable)Host.Configuration.HostResources.Item("Resource3").Variables.Item(name);
        }

        public void Dispose()
        {
            Host.Dispose();
        }
    }
}
