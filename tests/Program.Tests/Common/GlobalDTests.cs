using Host;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 058 PelmeDor.Common.Global.D: the CPU node's "refresh the variable list" writes the database's
    /// global variables back into the host.
    /// </summary>
    public class GlobalDTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp();

        [Fact]
        public void RefreshingWritesTheVariablesBackIntoTheHost()
        {
            App.Call("/CALVOMEX/AddGroup", new JObject { ["DataId"] = "G1", ["Name"] = "Channels" });
            GlobalTests.AddVariable(App, "V1", "Run", "BOOL", "I", 3, 4);
            GlobalTests.AddVariable(App, "V2", "Speed", "INT", "M3", 10, 0);
            HostVariables hostVariables = (HostVariables)App.Resource.Variables.Groups.Item("Channels").Variables;
            hostVariables.List.Clear();

            App.Call("/CALVOMEX/Remote/RefreshVariableList");
            // The refresh writes into the host on the GUI thread.
            for (int i = 0; i < 100 && GlobalTests.HostVariables(App, "Channels").Length < 2; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.Equal(new[] { "Run@%IX3.4", "Speed@%MW3.10" }, GlobalTests.HostVariables(App, "Channels"));
            Assert.Equal(hostVariables.List[1].Id, (int)((JToken)App.Call("/Global/GetVariableByDataId", "V2"))["VariableId"]);
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
