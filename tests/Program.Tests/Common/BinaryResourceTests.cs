using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 001 PelmeDor.Common.BinaryResource: binary data kept for an item in the resource folder.
    /// </summary>
    public class BinaryResourceTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp("PelmeDor.Common.BinaryResource");

        [Fact]
        public void BinaryDataIsKeptReadAndDeleted()
        {
            App.Call("/Business/Binary/AddResource", new JObject { ["ParentId"] = "Module1", ["Category"] = "Firmware", ["Data"] = new JArray(1, 2, 255) });

            Assert.Equal(new JArray(1, 2, 255), App.Call("/Business/Binary/GetResourceByKey", new JObject { ["ParentId"] = "Module1", ["Category"] = "Firmware" }));
            Assert.Single(Directory.GetFiles(Path.Combine(App.ResourcePath, "P600", "Binary"), "*.bin"));

            App.Call("/Business/Binary/DeleteResourceList", "Module1");
            Assert.Null(App.Call("/Business/Binary/GetResourceByParentId", "Module1"));
            Assert.Empty(Directory.GetFiles(Path.Combine(App.ResourcePath, "P600", "Binary")));
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
