/*
 * Drives the P700 add-in through its request routes in this order: a hardware version is chosen, a
 * PU710 CPU is added, and the CM710 template is fetched, tied to the CPU through ParentId and
 * added. A make compile must then write the device's protocol into truboot.xml. The CPU must exist
 * first, since its id becomes the device's parent.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.P700
{
    public class SlaveProtocolTests
    {
        /// <summary>
        /// A CM710 added as its Add form adds it keeps its protocol in the project and in truboot.xml.
        /// </summary>
        [Fact]
        public void ACM710KeepsItsProtocolInTheProjectAndTruboot()
        {
            using (var host = new AddInHost("P700"))
            {
                host.Request("/Hardware/SelectVersion", "V1");
                host.Request("/Business/CPU/AddCPUByName", "PU710");
                var cm710 = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", "CM710");
                cm710["ParentId"] = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
                string id = host.Request<string>("/Business/Slave/AddDevice", cm710);
                // The protocol is read back from the stored device by its new id, not from the
                // template that was passed in.
                Assert.Equal("MODBUS_TCP", host.Request<JToken>("/Slave/GetDevice", id).Value<string>("Protocol"));
                bool errors = false;
                // errors is passed by reference for the compile observer to report through, and
                // the test checks only the written file.
                host.TR.GetDevice().CompileObserver.OnCompile(host.Project, SYRITIALib.SyritiaCompileType.syritiaCtMake, ref errors);
                Assert.Contains("name=\"CM710\" interface=\"MODBUS_TCP\"", File.ReadAllText(Path.Combine(host.ResourcePath, "truboot.xml")));
            }
        }
    }
}
