using System.IO;
using Newtonsoft.Json.Linq;
using Program.Tests.GSD;
using SYRITIALib;
using Xunit;

namespace Program.Tests.ProfiNet
{
    [Collection("Windows Forms")]
    public class ProfiNetJobTests
    {
        /// <summary>
        /// A CPU from the catalogue, as the resource's tree adds it: it brings its PROFINET controller.
        /// </summary>
        private static string AddCPU(ProfiNetApp app)
        {
            app.Request("/Business/CPU/AddDeviceByName", "PU620");
            return app.Request<JToken>("/View/ProfiNet/GetCPU").Value<string>("Id");
        }

        /// <summary>
        /// The PROFINET controller's name and address, saved as its edit page (015) saves them.
        /// </summary>
        private static void UpdateCPU(ProfiNetApp app, string id)
        {
            app.Request("/Business/ProfiNet/UpdateCPU", new JObject { ["CPUId"] = id, ["PNName"] = "line-1",
                ["IPAddress"] = "10.0.0.5", ["SubNetMask"] = "255.0.0.0", ["Gateway"] = "10.0.0.1", ["SyncNetCardAddr"] = false });
        }

        private const string PortIO = "GSDML-V2.35-Sytavik-PortIO-20240102.xml";

        /// <summary>
        /// A slave device added from the GSD catalogue, as the add page sends it, at the first free position.
        /// </summary>
        private static string AddDevice(ProfiNetApp app, string cpuId, string name, string file = GSDJobTests.TestIO, string dap = "DAP1")
        {
            app.Request<JToken>("/Business/GSD/AddFileList", new JObject { ["RootPath"] = GSDApp.DataDirectory,
                ["FileList"] = new JArray(Path.Combine(GSDApp.DataDirectory, file)) });
            JToken position = app.Request<JArray>("/Config/ProfiNet/Slave/Device/GetFreePositionList", cpuId)[0];
            return app.Request<string>("/Business/ProfiNet/Slave/AddDevice", new JObject { ["ParentId"] = cpuId, ["PNName"] = name,
                ["FileName"] = file, ["GSDId"] = dap, ["PositionId"] = position["Id"], ["PositionName"] = position["Name"],
                ["IPAddress"] = "10.0.0.9", ["SubNetMask"] = "255.0.0.0" });
        }

        /// <summary>
        /// A module of the device's GSD file, added at a free slot as the module add page sends it (the module hub
        /// node holds the device).
        /// </summary>
        private static string AddModule(ProfiNetApp app, string deviceId, string gsdId)
        {
            JToken hub = app.Request<JToken>("/ProfiNet/Sub/Module/GetHubByParentId", deviceId);
            JToken module = System.Linq.Enumerable.Single(app.Request<JToken>("/Business/Project/GSD/GetModuleListByReference", (string)hub["TGSDId"])["ModuleList"], m => (string)m["GSDId"] == gsdId);
            JToken slot = app.Request<JArray>("/Config/ProfiNet/Module/GetFreePositionList", new JObject { ["ParentId"] = deviceId, ["GSDId"] = module["GSDId"] })[0];
            return app.Request<string>("/Business/ProfiNet/AddModule", new JObject { ["ParentId"] = deviceId, ["TGSDId"] = module["Id"],
                ["PositionId"] = slot["Id"], ["PositionName"] = slot["Name"] });
        }

        /// <summary>
        /// A module added to a device is listed under it until it is deleted.
        /// </summary>
        [Fact]
        public void AddAndDeleteModule()
        {
            using (var app = new ProfiNetApp())
            {
                string deviceId = AddDevice(app, AddCPU(app), "io-1");
                string moduleId = AddModule(app, deviceId, "M_DO8");
                JArray modules = app.Request<JArray>("/Business/ProfiNet/GetModuleList", deviceId);
                Assert.Equal("M_DO8", (string)System.Linq.Enumerable.Single(modules, m => (string)m["Id"] == moduleId)["GSDId"]);
                app.Request<object>("/Business/ProfiNet/DeleteModule", moduleId);
                modules = app.Request<JArray>("/Business/ProfiNet/GetModuleList", deviceId);
                Assert.DoesNotContain(moduleId, System.Linq.Enumerable.Select(modules ?? new JArray(), m => (string)m["Id"]));
            }
        }

        /// <summary>
        /// Compiling the CPU, its address set, with a slave device runs the configuration program on the files written for it and
        /// leaves its driver file as pnboot.xml in the resource folder.
        /// </summary>
        [Fact]
        public void CompileWritesPnboot()
        {
            using (var app = new ProfiNetApp())
            {
                string cpuId = AddCPU(app);
                UpdateCPU(app, cpuId);
                Assert.NotNull(AddDevice(app, cpuId, "io-1"));
                bool errors = false;
                app.TR.GetDevice().CompileObserver.OnCompile(app.Project, SyritiaCompileType.syritiaCtMake, ref errors);
                Assert.False(errors);
                string pnboot = Path.Combine(app.Folder, "pnboot.xml");
                Assert.True(File.Exists(pnboot));
                Assert.Contains("io-1", File.ReadAllText(pnboot));
            }
        }

        /// <summary>
        /// Two slave devices at one IP address: the configuration program's consistency errors fail the compile.
        /// </summary>
        [Fact]
        public void CompileReportsConsistencyErrors()
        {
            using (var app = new ProfiNetApp())
            {
                string cpuId = AddCPU(app);
                UpdateCPU(app, cpuId);
                AddDevice(app, cpuId, "io-1");
                AddDevice(app, cpuId, "io-2");
                bool errors = false;
                app.TR.GetDevice().CompileObserver.OnCompile(app.Project, SyritiaCompileType.syritiaCtMake, ref errors);
                Assert.True(errors);
                Assert.False(File.Exists(Path.Combine(app.Folder, "pnboot.xml")));
            }
        }

        /// <summary>
        /// A slave device's name and address, changed as its edit page sends them, are read back from the project.
        /// </summary>
        [Fact]
        public void UpdateSlaveDevice()
        {
            using (var app = new ProfiNetApp())
            {
                string deviceId = AddDevice(app, AddCPU(app), "io-1");
                JToken device = app.Request<JToken>("/View/ProfiNet/Slave/GetDevice", deviceId);
                app.Request<object>("/Business/ProfiNet/Slave/UpdateDevice", new JObject { ["DeviceId"] = deviceId, ["PNName"] = "io-2",
                    ["PositionId"] = device["PositionId"], ["PositionName"] = device["PositionName"], ["IPAddress"] = "10.0.0.10", ["SubNetMask"] = "255.0.0.0" });
                device = app.Request<JToken>("/View/ProfiNet/Slave/GetDevice", deviceId);
                Assert.Equal("io-2", (string)device["PNName"]);
                Assert.Equal("10.0.0.10", (string)device["IPAddress"]);
            }
        }

        /// <summary>
        /// A parameter of a module's record, changed as the argument page sends it, is read back from the project.
        /// </summary>
        [Fact]
        public void EditParameterRecord()
        {
            using (var app = new ProfiNetApp())
            {
                string moduleId = AddModule(app, AddDevice(app, AddCPU(app), "io-1", file: PortIO, dap: "DAP2"), "M_AI2");
                string hubId = (string)app.Request<JToken>("/ProfiNet/Sub/Module/GetHubByParentId", moduleId)["Id"];
                string subModuleId = (string)app.Request<JArray>("/Business/ProfiNet/Sub/GetModuleList", hubId)[0]["Id"];
                JToken argument = app.Request<JArray>("/Business/ProfiNet/Argument/GetGroupList", subModuleId)[0]["ArgumentList"][0];
                Assert.Equal("1", (string)argument["Value"]);
                app.Request<object>("/Business/ProfiNet/UpdateArgumentList", new JArray(new JObject { ["ArgumentId"] = argument["Id"], ["Value"] = "2" }));
                argument = app.Request<JArray>("/Business/ProfiNet/Argument/GetGroupList", subModuleId)[0]["ArgumentList"][0];
                Assert.Equal("2", (string)argument["Value"]);
            }
        }

        /// <summary>
        /// A submodule moved to another subslot, as its update page sends it, keeps its name and description
        /// from its module, with the new subslot.
        /// </summary>
        [Fact]
        public void MoveSubModule()
        {
            using (var app = new ProfiNetApp())
            {
                string moduleId = AddModule(app, AddDevice(app, AddCPU(app), "io-1", file: PortIO, dap: "DAP2"), "M_MOD");
                JToken hub = app.Request<JToken>("/ProfiNet/Sub/Module/GetHubByParentId", moduleId);
                JToken subModule = System.Linq.Enumerable.Single(app.Request<JToken>("/Business/Project/GSD/Sub/GetModuleListByReference", (string)hub["TGSDId"])["SubModuleList"], m => (string)m["GSDId"] == "S_DI4");
                JArray slots = app.Request<JArray>("/Config/ProfiNet/Sub/Module/GetFreePositionList", new JObject { ["ParentId"] = hub["Id"], ["GSDId"] = subModule["GSDId"] });
                string subModuleId = app.Request<string>("/Business/ProfiNet/Sub/AddModule", new JObject { ["ParentId"] = hub["Id"], ["TGSDId"] = subModule["Id"],
                    ["PositionId"] = slots[0]["Id"], ["PositionName"] = slots[0]["Name"] });
                app.Request<object>("/Business/ProfiNet/Sub/UpdateModule", new JObject { ["ModuleId"] = subModuleId, ["PositionId"] = slots[1]["Id"], ["PositionName"] = slots[1]["Name"] });
                JToken moved = app.Request<JToken>("/ProfiNet/Sub/GetModule", subModuleId);
                Assert.Equal("PN01_M01_SM02", (string)moved["Name"]);
                Assert.Equal("ProfiNet Slave Device(1) Module(1) Sub Module(2)", (string)moved["Description"]);
            }
        }

        /// <summary>
        /// OK clicked twice on a variable group's edit screen, the second click while the first one's update runs: the
        /// update runs once, with no error shown. (Under Mono the screen's close after the update is dropped when it comes
        /// while the update's wait page is still open, so whether the screen closed isn't asked.)
        /// </summary>
        [Fact]
        public void EditVariableGroupClickedTwice()
        {
            using (var app = new ProfiNetApp())
            {
                app.ShowRoot();
                string moduleId = AddModule(app, AddDevice(app, AddCPU(app), "io-1", file: PortIO, dap: "DAP2"), "M_AI2");
                string hubId = (string)app.Request<JToken>("/ProfiNet/Sub/Module/GetHubByParentId", moduleId)["Id"];
                string subModuleId = (string)app.Request<JArray>("/Business/ProfiNet/Sub/GetModuleList", hubId)[0]["Id"];
                var form = app.Bean<System.Windows.Forms.Form>("ProfiNetVariableGroupEditPageForm");
                form.Tag = app.Request<JArray>("/Business/ProfiNet/Variable/GetGroupList", subModuleId)[0];
                form.Show();
                var ok = (System.Windows.Forms.Button)form.Controls.Find("okBtn", true)[0];
                Assert.Empty(Common.SystemVariablesTests.AnswerMessageBoxes(() =>
                {
                    ok.PerformClick();
                    ok.PerformClick();
                    for (int i = 0; i < 500 && form.Visible; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                }));
            }
        }

        /// <summary>
        /// A variable group's edit screen closed while its update runs: the update's end leaves the closed screen alone,
        /// and the add-in keeps running.
        /// </summary>
        [Fact]
        public void EditVariableGroupClosedWhileItsUpdateRuns()
        {
            using (var app = new ProfiNetApp())
            {
                app.ShowRoot();
                string moduleId = AddModule(app, AddDevice(app, AddCPU(app), "io-1", file: PortIO, dap: "DAP2"), "M_AI2");
                string hubId = (string)app.Request<JToken>("/ProfiNet/Sub/Module/GetHubByParentId", moduleId)["Id"];
                string subModuleId = (string)app.Request<JArray>("/Business/ProfiNet/Sub/GetModuleList", hubId)[0]["Id"];
                var form = app.Bean<System.Windows.Forms.Form>("ProfiNetVariableGroupEditPageForm");
                form.Tag = app.Request<JArray>("/Business/ProfiNet/Variable/GetGroupList", subModuleId)[0];
                form.Show();
                ((System.Windows.Forms.Button)form.Controls.Find("okBtn", true)[0]).PerformClick();
                System.Threading.Thread.Sleep(50);
                form.Close();
                for (int i = 0; i < 300; i++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                Assert.True(form.IsDisposed);
                Assert.NotEmpty(app.Request<JArray>("/Business/ProfiNet/Variable/GetGroupList", subModuleId));
            }
        }

        /// <summary>
        /// A decimal parameter typed with a point on the argument page keeps its value where the user's decimal separator
        /// is a comma.
        /// </summary>
        [Fact]
        public void EditDecimalParameterUnderCommaCulture()
        {
            using (var app = new ProfiNetApp())
            {
                var page = app.Bean<PelmeDor.Common.GUI.IProfiNetArgumentPageControl>("FloatBoxProfiNetArgumentPageControl");
                page.Tag = new JObject { ["Id"] = "a1", ["Name"] = "Gain", ["DataType"] = "Float32", ["Value"] = "1.5", ["Changeable"] = true };
                page.RenderUI();
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    Assert.Equal("1.5", (string)page.GetArgument()["Value"]);
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        /// <summary>
        /// The CPU's PROFINET name and IP address, set as 022's CPU page sets them, are read back from the project.
        /// </summary>
        [Fact]
        public void SetCPUAddress()
        {
            using (var app = new ProfiNetApp())
            {
                string id = AddCPU(app);
                UpdateCPU(app, id);
                Assert.Equal("line-1", app.Request<JToken>("/ProfiNet/GetCPU", id).Value<string>("PNName"));
                Assert.Equal("10.0.0.5", app.Request<JToken>("/Business/ProfiNet/CPU/ETH/GetPort").Value<string>("IPAddress"));
            }
        }
    }
}
