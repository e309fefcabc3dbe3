using System.Linq;
using Newtonsoft.Json.Linq;
using Program.Tests.P700DeviceManager;
using Program.Tests.TATK;
using Xunit;

namespace Program.Tests.P700
{
    public class CI710AutoConfigTests : IClassFixture<VethFixture>
    {
        /// <summary>
        /// A CI710 slave's auto-configure, as its tree node asks for it: the request reaches the CI710 at its Ethernet
        /// address (the stand-in P700 device on TATK's veth pair, sending its IO list), and the modules it reports are
        /// added under the slave.
        /// </summary>
        [Fact]
        public void AutoConfigureAddsTheModulesTheCI710Reports()
        {
            using (var host = new AddInHost("P700"))
            using (var device = new P700StandInDevice(VethFixture.Address))
            {
                device.IO = "<Root_Node><LOC type=\"3\" name=\"CI710\" interface=\"TRUBUS_TCP\" id=\"1\" count=\"2\" slot=\"0\">"
                    + "<DI type=\"1\" name=\"DI710\" id=\"1\" DI=\"2\" addr_in=\"0\" slot=\"1\"><channel slot=\"1\" name=\"CH1\" type=\"0\" /><channel slot=\"2\" name=\"CH2\" type=\"0\" /></DI>"
                    + "<DO type=\"3\" name=\"DO710\" id=\"2\" DO=\"2\" addr_out=\"0\" slot=\"2\"><channel slot=\"1\" name=\"CH1\" type=\"0\" /><channel slot=\"2\" name=\"CH2\" type=\"0\" /></DO>"
                    + "</LOC></Root_Node>";
                host.ShowRoot();
                host.Request("/Hardware/SelectVersion", "V1");
                host.Request("/Business/CPU/AddCPUByName", "PU710");
                var ci710 = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", "CI710");
                ci710["ParentId"] = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
                ci710["ETHList"][0]["IPAddress"] = VethFixture.Address;
                string deviceId = host.Request<string>("/Business/Slave/AddDevice", ci710);

                host.Request("/Remote/Slave/CI710/ChannelGroup/GetModuleList", new JObject { ["DeviceId"] = deviceId });

                Assert.Equal(new[] { "DI710", "DO710" }, host.Request<JArray>("/ChannelGroup/GetGroupList", deviceId).Select(g => g.Value<string>("ModuleTypeName")));
            }
        }
    }
}
