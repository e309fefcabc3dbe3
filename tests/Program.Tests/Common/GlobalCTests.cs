/*
 * Checks that renaming or deleting a global group through the CALVOMEX calls reaches both the
 * host's variable groups and the database records. The constructor gives every test group G1,
 * "Channels", holding V1, a BOOL at input byte 3 bit 4.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 055 PelmeDor.Common.Global.C: the device parts rename and delete global groups in the
    /// database and the host.
    /// </summary>
    public class GlobalCTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp();

        public GlobalCTests()
        {
            App.Call("/CALVOMEX/AddGroup", new JObject { ["DataId"] = "G1", ["Name"] = "Channels" });
            GlobalTests.AddVariable(App, "V1", "Run", "BOOL", "I", 3, 4);
        }

        [Fact]
        public void ARenamedGroupIsRenamedInTheHostAndForItsVariables()
        {
            App.Call("/CALVOMEX/UpdateGroup", new JObject { ["DataId"] = "G1", ["Name"] = "Motors" });

            Assert.Null(GlobalTests.HostVariables(App, "Channels"));
            Assert.Equal(new[] { "Run@%IX3.4" }, GlobalTests.HostVariables(App, "Motors"));
            // The variable's own record now names the new group.
            Assert.Equal("Motors", (string)((JToken)App.Call("/Global/GetVariableByDataId", "V1"))["GroupName"]);
        }

        [Fact]
        public void ADeletedGroupLeavesTheHostAndTheDatabase()
        {
            App.Call("/CALVOMEX/DeleteGroupByDataId", "G1");

            Assert.Null(GlobalTests.HostVariables(App, "Channels"));
            Assert.Null(App.Call("/Global/GetGroupByDataId", "G1"));
            // Deleting the group also removes its variables' records.
            Assert.Null(App.Call("/Global/GetVariableByDataId", "V1"));
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
