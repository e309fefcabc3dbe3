using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 034 PelmeDor.Common.JsonResource: JSON data kept for an item in the resource folder.
    /// </summary>
    public class JsonResourceTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp("PelmeDor.Common.JsonResource");

        [Fact]
        public void JsonDataIsKeptReadAndDeleted()
        {
            JObject data = new JObject { ["Baud"] = 9600, ["Parity"] = "None" };
            App.Call("/Business/JSON/AddResource", new JObject { ["ParentId"] = "Port1", ["Category"] = "Settings", ["Data"] = data });

            Assert.Equal(data, App.Call("/Business/JSON/GetResourceByParentId", "Port1"));

            App.Call("/Business/JSON/DeleteResourceList", "Port1");
            Assert.Null(App.Call("/Business/JSON/GetResourceByKey", new JObject { ["ParentId"] = "Port1", ["Category"] = "Settings" }));
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
