using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 018 PelmeDor.Common.Global.B: the host gets groups and variables only while the service is
    /// on; a decompile switches it off and fills the database alone.
    /// </summary>
    public class GlobalBTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp();

        [Fact]
        public void WithTheServiceOffOnlyTheDatabaseIsFilled()
        {
            ITGVMConfiguration configuration = App.Bean<ITGVMConfiguration>("CALVOMEXConfiguration");
            configuration.ServiceEnable = false;
            App.Call("/CALVOMEX/AddGroup", new JObject { ["DataId"] = "G1", ["Name"] = "Channels" });
            GlobalTests.AddVariable(App, "V1", "Run", "BOOL", "I", 3, 4);
            Assert.Null(GlobalTests.HostVariables(App, "Channels"));
            Assert.Equal("Run", (string)((JToken)App.Call("/Global/GetVariableByDataId", "V1"))["Name"]);

            configuration.ServiceEnable = true;
            GlobalTests.AddVariable(App, "V2", "Stop", "BOOL", "I", 3, 5);
            Assert.Equal(new[] { "Stop@%IX3.5" }, GlobalTests.HostVariables(App, "Channels"));
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
