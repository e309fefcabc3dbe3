using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 035 PelmeDor.Common.TextResource: text kept for an item, and named text references.
    /// </summary>
    public class TextResourceTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp("PelmeDor.Common.TextResource");

        [Fact]
        public void TextIsKeptReadAndDeleted()
        {
            App.Call("/Business/Text/AddResource", new JObject { ["ParentId"] = "CPU1", ["Category"] = "Notes", ["Data"] = "Line 1\r\nLine 2" });

            Assert.Equal("Line 1\r\nLine 2", App.Call("/Business/Text/GetResourceByKey", new JObject { ["ParentId"] = "CPU1", ["Category"] = "Notes" }));

            App.Call("/Business/Text/DeleteResourceList", "CPU1");
            Assert.Null(App.Call("/Business/Text/GetResourceByParentId", "CPU1"));
        }

        [Fact]
        public void AReferenceIsNamedAndRenamed()
        {
            JObject key = new JObject { ["ParentId"] = "CPU1", ["Category"] = "Alias" };
            App.Call("/Business/Text/UpdateReferenceByKey", new JObject(key) { ["Name"] = "Pump" });
            App.Call("/Business/Text/UpdateReferenceByKey", new JObject(key) { ["Name"] = "Main pump" });

            Assert.Equal("Main pump", App.Call("/Business/Text/Reference/GetNameByKey", key));
            Assert.Equal("Main pump", App.Call("/Business/Text/Reference/GetNameByParentId", "CPU1"));
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
