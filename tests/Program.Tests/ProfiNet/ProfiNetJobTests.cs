using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.ProfiNet
{
    public class ProfiNetJobTests
    {
        /// <summary>
        /// The CPU's PROFINET name and IP address, set as 022's CPU page sets them, are read back from the project.
        /// </summary>
        [Fact]
        public void SetCPUAddress()
        {
            using (var app = new ProfiNetApp())
            {
                var cpu = JObject.Parse("{ 'DeviceType': 'P600', 'PNId': 'PN_1', 'PNName': 'plc', 'PNVersion': 'v2.2', 'Name': 'CPU', 'Description': '',"
                    + " 'ETH': { 'IPAddress': '192.168.0.1', 'SubNetMask': '255.255.255.0', 'Gateway': '0.0.0.0', 'SyncNetCardAddr': false } }");
                string id = app.Bean<PelmeDor.Common.Service.IDataLinkProfiNetCPUAService>("DataLinkProfiNetCPUAService")
                    .AddCPU(new JObject { ["DeviceType"] = "P600", ["PNName"] = "controller" }, cpu);
                app.Request<object>("/Business/ProfiNet/UpdateCPU", new JObject { ["CPUId"] = id, ["PNName"] = "line-1",
                    ["IPAddress"] = "10.0.0.5", ["SubNetMask"] = "255.0.0.0", ["Gateway"] = "10.0.0.1", ["SyncNetCardAddr"] = false });
                Assert.Equal("line-1", app.Request<JToken>("/ProfiNet/GetCPU", id).Value<string>("PNName"));
                Assert.Equal("10.0.0.5", app.Request<JToken>("/Business/ProfiNet/CPU/ETH/GetPort").Value<string>("IPAddress"));
            }
        }
    }
}
