using System.Linq;
using Newtonsoft.Json.Linq;
using Program.Tests.DeviceManager;
using Xunit;

namespace Program.Tests.P700
{
    public class CI710AutoConfigTests
    {
        /// <summary>
        /// A CI710 slave's auto-configure, as its tree node asks for it: the request reaches the CI710 at its Ethernet
        /// address (a stand-in device, which reports its IO configuration: one DI710), and the modules it reports are
        /// added under the slave.
        /// </summary>
        [Fact]
        public void AutoConfigureAddsTheModulesTheCI710Reports()
        {
            using (var host = new AddInHost("P700"))
            using (var device = new StandInDevice("CI710:ci710"))
            {
                host.ShowRoot();
                host.Request("/Hardware/SelectVersion", "V1");
                host.Request("/Business/CPU/AddCPUByName", "PU710");
                var ci710 = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", "CI710");
                ci710["ParentId"] = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
                ci710["ETHList"][0]["IPAddress"] = device.Addresses[0];
                string deviceId = host.Request<string>("/Business/Slave/AddDevice", ci710);

                host.Request("/Remote/Slave/CI710/ChannelGroup/GetModuleList", new JObject { ["DeviceId"] = deviceId });

                Assert.Equal(new[] { "DI710" }, host.Request<JArray>("/ChannelGroup/GetGroupList", deviceId).Select(g => g.Value<string>("ModuleTypeName")));
            }
        }
    }
}
