using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Program.Tests.DeviceManager;
using Xunit;

namespace Program.Tests.P700
{
    /// <summary>
    /// Slaves added to a P700 CPU from network devices, as the slave hub's "from the network" menu adds them: a CI710,
    /// a CM710 and a CM720, each as its stand-in device (stubs/Devices) sends its configuration; and a CPU found there.
    /// </summary>
    public class SlaveFromNetworkTests
    {
        [Fact]
        public void ASlaveFromTheNetworkKeepsItsAddressInTheProjectAndInTruboot()
        {
            using (var host = new AddInHost("P700"))
            using (var devices = new StandInDevice("CI710:ci710", "CM710:cm710", "CM720:cm720"))
            {
                host.ShowRoot();
                host.Request("/Hardware/SelectVersion", "V1");
                host.Request("/Business/CPU/AddCPUByName", "PU710");
                string cpuId = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
                string[] types = { "CI710", "CM710", "CM720" };
                for (int i = 0; i < types.Length; i++)
                    host.Request("/Remote/Slave/AddDevice", new JObject { ["ParentId"] = cpuId, ["NetworkCardId"] = devices.Card, ["IPAddress"] = devices.Addresses[i], ["DeviceType"] = types[i] });

                var slaves = (JArray)host.Request("/SlaveDeviceView/GetDeviceList", cpuId);
                Assert.Equal(types, slaves.Select(s => s.Value<string>("DeviceTypeName")));
                for (int i = 0; i < types.Length; i++)
                {
                    string id = slaves[i].Value<string>("Id");
                    Assert.Equal(devices.Addresses[i], host.Request<JToken>("/Slave/GetDevice", id).Value<string>("IPAddress"));
                    Assert.Equal(devices.Addresses[i], ((JArray)host.Request("/ETHProtocol/GetProtocolList", id))[0].Value<string>("IPAddress"));
                }
                bool errors = false;
                host.TR.GetDevice().CompileObserver.OnCompile(host.Project, SYRITIALib.SyritiaCompileType.syritiaCtMake, ref errors);
                Assert.False(errors);
                string truboot = File.ReadAllText(Path.Combine(host.ResourcePath, "truboot.xml"));
                Assert.All(devices.Addresses, address => Assert.Contains(" addr=\"" + address + "\"", truboot));
            }
        }

        /// <summary>
        /// A PU710 found on the network, added as the resource's "add device" dialog adds it: the CPU comes with the local IO
        /// its device reports (one DI710 with its 8 channels), its COM1 with the parity it reports, and with the
        /// catalogue PU710's MBS, on the serial port the CPU has.
        /// </summary>
        [Fact]
        public void AFoundCPUIsAddedWithItsLocalIO()
        {
            using (var host = new AddInHost("P700"))
            using (var device = new StandInDevice("PU710:pu710"))
            {
                host.ShowRoot();
                host.Request("/Hardware/SelectVersion", "V1");
                host.Request("/Remote/CPU/AddCPU", new JObject { ["NetworkCardId"] = device.Card, ["IPAddress"] = device.Addresses[0],
                    ["SubNetMask"] = "255.255.255.0", ["Gateway"] = "", ["CPUName"] = "line-1", ["PNName"] = "line-1" });

                string cpuId = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
                JToken loc = host.Request<JToken>("/LOC/GetIOCByParentId", cpuId);
                JToken di710 = host.Request<JArray>("/ChannelGroup/GetGroupList", loc.Value<string>("Id")).Single();
                Assert.Equal("DI710", di710.Value<string>("ModuleTypeName"));
                Assert.Equal(8, host.Request<JArray>("/Channel/GetChannelList", di710.Value<string>("Id")).Count);
                Assert.Equal("None", host.Request<JArray>("/COMPort/GetPortList", cpuId).Single().Value<string>("CheckBit"));
                Assert.Equal("ttymxc1", host.Request<JToken>("/View/MBS/GetMBSByParentId", cpuId)?.Value<string>("Path"));
            }
        }
    }
}
