using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Program.Tests.P700DeviceManager;
using Program.Tests.TATK;
using Xunit;

namespace Program.Tests.P700
{
    /// <summary>
    /// Slaves added to a P700 CPU from network devices, as the slave hub's "from the network" menu adds them: a CI710,
    /// a CM710 and a CM720, each as the stand-in P700 device on TATK's veth pair sends its configuration.
    /// </summary>
    public class SlaveFromNetworkTests : IClassFixture<VethFixture>
    {
        private const string Address = VethFixture.Address;

        [Fact]
        public void ASlaveFromTheNetworkKeepsItsAddressInTheProjectAndInTruboot()
        {
            using (var host = new AddInHost("P700"))
            using (var device = new P700StandInDevice(Address))
            {
                host.ShowRoot();
                host.Request("/Hardware/SelectVersion", "V1");
                host.Request("/Business/CPU/AddCPUByName", "PU710");
                string cpuId = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
                var configs = new[] {
                    ("CI710", "<Root_Node><CI model=\"CI710\" id=\"1\"><ARG><SLAVE_MODE mode=\"0\" /><NET mode=\"ETH\" port=\"eth0\" slot=\"1\" ipaddr=\"" + Address + "\" /></ARG></CI></Root_Node>"),
                    ("CM710", "<Root_Node><CM model=\"CM710\" id=\"2\"><ARG><SLAVE_MODE mode=\"0\" /><NET mode=\"ETH\" port=\"eth0\" slot=\"1\" ipaddr=\"" + Address + "\" /></ARG></CM></Root_Node>"),
                    ("CM720", "<Root_Node><CM model=\"CM720\" id=\"3\"><ARG><SLAVE_MODE mode=\"0\" /><NET mode=\"ETH\" port=\"eth0\" slot=\"1\" ipaddr=\"" + Address + "\" /></ARG></CM></Root_Node>") };
                foreach (var (type, config) in configs)
                {
                    device.Config = config;
                    host.Request("/Remote/Slave/AddDevice", new JObject { ["ParentId"] = cpuId, ["NetworkCardId"] = VethFixture.Card, ["IPAddress"] = Address, ["DeviceType"] = type });
                }

                var slaves = (JArray)host.Request("/SlaveDeviceView/GetDeviceList", cpuId);
                Assert.Equal(new[] { "CI710", "CM710", "CM720" }, slaves.Select(s => s.Value<string>("DeviceTypeName")));
                foreach (JToken slave in slaves)
                {
                    string id = slave.Value<string>("Id");
                    Assert.Equal(Address, host.Request<JToken>("/Slave/GetDevice", id).Value<string>("IPAddress"));
                    Assert.Equal(Address, ((JArray)host.Request("/ETHProtocol/GetProtocolList", id))[0].Value<string>("IPAddress"));
                }
                bool errors = false;
                host.TR.GetDevice().CompileObserver.OnCompile(host.Project, SYRITIALib.SyritiaCompileType.syritiaCtMake, ref errors);
                Assert.False(errors);
                string truboot = File.ReadAllText(Path.Combine(host.ResourcePath, "truboot.xml"));
                Assert.Equal(3, truboot.Split(new[] { " addr=\"" + Address + "\"" }, System.StringSplitOptions.None).Length - 1);
            }
        }
    }
}
