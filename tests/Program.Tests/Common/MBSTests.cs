using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 014 MBSModule: the CPU's Modbus slave and its variables, through the module's routes.
    /// </summary>
    [Collection("Windows Forms")]
    public class MBSTests : System.IDisposable
    {
        private readonly PlugInApp App = new PlugInApp();

        public void Dispose() => App.Dispose();

        [Fact]
        public void SlaveVariablesExportToCSVAndImportBack()
        {
            // The CPU adds its slave from the shipped MBS.xml, as the plug-ins' CPU services do.
            App.Session.GetAppBean("DataLinkMBSDService").GetValue<IDataLinkMBSDService>().AddMBS(new JObject { ["ParentId"] = "CPU1" }, null);
            JToken mbs = (JToken)App.Request("/MBS/GetMBSByParentId", "CPU1");
            string id = mbs.Value<string>("Id");
            App.Request("/Business/MBS/Enable", id);
            Assert.True(((JToken)App.Request("/MBS/GetMBS", id)).Value<bool>("Enable"));

            var variable = new JObject { ["ParentId"] = id, ["Name"] = "Speed", ["DataType"] = "INT", ["IOType"] = "1", ["AddrOffset"] = 4, ["BitOffset"] = 0, ["OPC"] = true, ["Description"] = "motor" };
            string variableId = (string)App.Request("/Business/MBS/AddVariable", variable);
            string csv = Path.Combine(App.ResourcePath, "mbs.csv");
            App.Request("/Business/MBS/ExportVariableList", new JObject { ["FileType"] = "MCGSPro", ["FilePath"] = csv, ["ParentId"] = id });
            App.Request("/Business/MBS/DeleteVariable", variableId);
            Assert.Equal(0, App.Request("/MBS/GetVariableCount", id));

            // Imported rows fill the add-list screen, whose OK adds them.
            JArray imported = (JArray)App.Request("/Business/MBS/ImportVariableList", new JObject { ["FileType"] = "MCGSPro", ["FilePath"] = csv, ["ParentId"] = id });
            App.Request("/Business/MBS/AddVariableList", new JObject { ["ParentId"] = id, ["VariableList"] = imported });
            JToken back = ((JArray)App.Request("/MBS/GetVariableList", id)).Single();
            // MCGSPro files carry no OPC column.
            Assert.Equal(new object[] { "Speed", "INT", 4, false, "motor" },
                new object[] { back.Value<string>("Name"), back.Value<string>("DataType"), back.Value<int>("AddrOffset"), back.Value<bool>("OPC"), back.Value<string>("Description") });
        }
    }
}
