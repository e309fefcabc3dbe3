using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.P700
{
    public class SlaveProtocolTests
    {
        /// <summary>
        /// Each catalogue slave's protocol is one that its Add and Edit forms offer (they select it in their protocol
        /// list, else refuse to save with "Protocol null"), and a CM710 added as its Add form adds it keeps that protocol
        /// in the project and in truboot.xml.
        /// </summary>
        [Fact]
        public void ACatalogueSlavesProtocolIsOneItsFormsOfferAndTrubootKeepsIt()
        {
            using (var host = new AddInHost("P700"))
            {
                host.Request("/Hardware/SelectVersion", "V1");
                host.Request("/Business/CPU/AddCPUByName", "PU710");
                foreach (string type in new[] { "CI710", "CM710", "CM720", "ModBus" })
                    Assert.Contains(host.Request<JToken>("/Hardware/Slave/GetDeviceByName", type).Value<string>("Protocol"),
                        host.Request<JArray>("/Slave/" + type + "/Protocol/GetProtocolList").Select(p => p.Value<string>("Value")));

                var cm710 = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", "CM710");
                cm710["ParentId"] = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
                string id = host.Request<string>("/Business/Slave/AddDevice", cm710);
                Assert.Equal("MODBUS_TCP", host.Request<JToken>("/Slave/GetDevice", id).Value<string>("Protocol"));
                bool errors = false;
                host.TR.GetDevice().CompileObserver.OnCompile(host.Project, SYRITIALib.SyritiaCompileType.syritiaCtMake, ref errors);
                Assert.Contains("name=\"CM710\" interface=\"MODBUS_TCP\"", File.ReadAllText(Path.Combine(host.ResourcePath, "truboot.xml")));
            }
        }
    }
}
