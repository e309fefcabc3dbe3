using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Host;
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
            var channels = (JArray)Request(tr, "/Channel/GetChannelList", groups[1].Value<string>("Id"));
            Assert.Equal(4, channels.Count);
            Request(tr, "/Business/Channel/Default/UpdateChannelList", new JArray(new JObject { ["ChannelId"] = channels[0]["Id"], ["ChannelType"] = "1", ["OPC"] = true }));
            Assert.True(((JToken)Request(tr, "/Channel/GetChannel", channels[0].Value<string>("Id"))).Value<bool>("OPC"));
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
        /// A Modbus RTU device on a COM port: its variable screen (064's, opened by 041) saves through 041's actuator, which
        /// asks the business route asked here.
        /// </summary>
        [Fact]
        public void AModbusRTUDevicesVariablesAreSavedWithGlobalVariables()
        {
            ITRInstance tr = Open("Resource3");
            string portId = ((JArray)Request(tr, "/COM/GetPortList", AddCPU(tr)))[0].Value<string>("Id");
            string deviceId = (string)Request(tr, "/Business/P500PLC/AddDevice", new JObject { ["ParentId"] = portId, ["Brand"] = "Modbus",
                ["DeviceType"] = "Modbus", ["Name"] = "Meter1", ["SlaveId"] = "3", ["Timeout"] = "500", ["Description"] = "energy meter" });

            Request(tr, "/Business/P500PLC/ModbusRTU/UpdateVariableList", new JObject { ["ParentId"] = deviceId, ["VariableList"] = Variables("Power", "Energy") });

            string[] ids = VariableIds(tr, deviceId);
            Assert.Equal(2, ids.Length);
            Assert.Equal("Meter1_Energy", ((JToken)Request(tr, "/CALVOMEX/GetVariableByDataId", ids[1])).Value<string>("Name"));
        }

        /// <summary>
        /// The explorer's splitter distance, sent as the splitter is let go, is kept with the project.
        /// </summary>
        [Fact]
        public void TheExplorersSplitterDistanceIsKept()
        {
            ITRInstance tr = Open("Resource3");
            Request(tr, "/Project/UpdateSplitterDistance", 260);
            Assert.Equal(260, Convert.ToInt32(Request(tr, "/Project/GetSplitterDistance")));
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
            Assert.Contains("<channel name=\"DI7\"", truboot);

            Directory.CreateDirectory("Hardware.Configuration1.Resource4");
            File.WriteAllText(Path.Combine("Hardware.Configuration1.Resource4", "truboot.xml"), truboot);
            ITRInstance imported = Open("Resource4");
            string importedHub = ((JToken)Request(imported, "/LOC/GetHubByParentId", ((JToken)Request(imported, "/CPU/GetCPU")).Value<string>("Id"))).Value<string>("Id");
            Assert.Equal(((JArray)Request(tr, "/LOC/GetLOCList", hubId)).Count, ((JArray)Request(imported, "/LOC/GetLOCList", importedHub)).Count);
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
            HostVariable variable = ChannelVariable("DI0");
            Assert.Single(Common.SystemVariablesTests.AnswerMessageBoxes(() => Host.Application.DeleteVariable(variable)));
            Assert.Same(variable, Host.Configuration.HostResources.Item("Resource3").Variables.Item("DI0"));
        }

        [Fact]
        public void AChannelVariableRenamedInTheHostRenamesTheChannel()
        {
            HostVariable variable = ChannelVariable("DI0");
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
    
        /// <summary>
        /// A CI510 auto-configured from a stand-in device on the test card (TATK's veth pair): its extension modules
        /// are read from the device's IO list.
        /// </summary>
        public class Remote : IClassFixture<Program.Tests.TATK.VethFixture>
        {
            [Fact]
            public void ACI510IsAutoConfiguredFromTheDevice()
            {
                using (var tests = new P500Tests())
                using (var device = new UdpClient(new IPEndPoint(IPAddress.Parse(Program.Tests.TATK.VethFixture.Address), 1024)))
                {
                    new Thread(() => AnswerIO(device)) { IsBackground = true }.Start();
                    // The remote task's page is made on the GUI stack's root, which needs a running message loop.
                    var ready = new ManualResetEvent(false);
                    System.Windows.Forms.Form root = null;
                    var gui = new Thread(() => { root = new System.Windows.Forms.Form(); root.CreateControl(); ready.Set(); System.Windows.Forms.Application.Run(root); });
                    gui.SetApartmentState(ApartmentState.STA);
                    gui.Start();
                    ready.WaitOne();
                    TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI = root;
                    ITRInstance tr = tests.Open("Resource3");
                    string cpuId = AddCPU(tr);
                    var ci510 = (JToken)Request(tr, "/Hardware/Slave/GetDeviceByName", "CI510");
                    var position = ((JArray)Request(tr, "/Slave/Position/GetPositionList", cpuId))[0];
                    ci510["ParentId"] = cpuId;
                    ci510["Name"] = "CI1";
                    ci510["IPAddress"] = Program.Tests.TATK.VethFixture.Address;
                    ci510["PositionId"] = position["Id"];
                    ci510["PositionName"] = position["Name"];
                    Request(tr, "/Business/Slave/AddDevice", ci510);
                    string deviceId = ((JArray)Request(tr, "/Views/Slave/GetDeviceList", cpuId)).First(d => d.Value<string>("Name") == "CI1").Value<string>("Id");

                    Request(tr, "/Remote/Slave/CI510/LOC/GetLOCList", new JObject { ["DeviceId"] = deviceId });

                    string hubId = ((JToken)Request(tr, "/LOC/GetHubByParentId", deviceId)).Value<string>("Id");
                    var loc = ((JArray)Request(tr, "/LOC/GetLOCList", hubId)).Single();
                    Assert.Equal(new[] { "DI510", "AI530" }, ((JArray)Request(tr, "/Channel/GetGroupList", loc.Value<string>("Id"))).Select(g => g.Value<string>("ModuleTypeName")));
                    root.BeginInvoke((System.Windows.Forms.MethodInvoker)(() => System.Windows.Forms.Application.ExitThread()));
                }
            }

            /// <summary>
            /// The device's side of sytavik.event.get.io: the IO list in one chunk (method[64], id[64], file size, seek,
            /// length, data[1024]), then "end".
            /// </summary>
            private static void AnswerIO(UdpClient device)
            {
                byte[] io = Encoding.ASCII.GetBytes("<DEVICE><CI><LOC type=\"IO_MODULE\" name=\"LOC510\" interface=\"PGM\" DI=\"8\" AI=\"4\" id=\"1\">"
                    + "<DI type=\"0\" name=\"DI510\" DI=\"8\" id=\"1\"/><AI type=\"3\" name=\"AI530\" AI=\"4\" id=\"2\"/></LOC></CI></DEVICE>");
                try
                {
                    while (true)
                    {
                        var from = new IPEndPoint(IPAddress.Any, 0);
                        JObject request = JObject.Parse(Encoding.UTF8.GetString(device.Receive(ref from)));
                        var to = new IPEndPoint(from.Address, from.Port + 1);
                        byte[] reply;
                        if ((string)request["cmd"] == "begin")
                        {
                            reply = new byte[64 + 64 + 12 + 1024];
                            Encoding.ASCII.GetBytes((string)request["method"]).CopyTo(reply, 0);
                            Encoding.ASCII.GetBytes((string)request["id"]).CopyTo(reply, 64);
                            BitConverter.GetBytes(io.Length).CopyTo(reply, 128);
                            BitConverter.GetBytes(io.Length).CopyTo(reply, 136);
                            io.CopyTo(reply, 140);
                        }
                        else
                            reply = Encoding.UTF8.GetBytes(new JObject { ["id"] = request["id"], ["method"] = request["method"], ["code"] = 0, ["cmd"] = "end" }.ToString());
                        device.Send(reply, reply.Length, to);
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
