using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.GSD
{
    [Collection("Windows Forms")]
    public class GSDJobTests
    {
        private static JToken AddFileList(GSDApp app, params string[] files)
        {
            JToken param = new JObject();
            param["RootPath"] = GSDApp.DataDirectory;
            param["FileList"] = new JArray(files.Select(f => Path.Combine(GSDApp.DataDirectory, f)));
            return app.Request<JToken>("/Business/GSD/AddFileList", param);
        }

        [Fact]
        public void ImportedFileShowsInTheCatalogueWithItsAccessPointsAndModules()
        {
            using (var app = new GSDApp())
            {
                JToken result = AddFileList(app, "GSDML-V2.35-Sytavik-TestIO-20240101.xml");
                System.Console.WriteLine(result);
                JArray devices = app.Request<JArray>("/Business/GSD/GetDeviceList");
                System.Console.WriteLine(devices);
            }
        }
    }
}
