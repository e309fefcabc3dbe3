/*
 * Each test opens its own GSDApp, whose GSD library starts empty, and sends route requests to it
 * as the screens and PROFINET pages do. A file must first be imported into the library from
 * DataDirectory with AddFileList before AddFileByName can add it to the project, and the project
 * routes then use the returned file Id as ParentId. Routes that find nothing answer null rather
 * than an empty list. The host is disposed at the end of each test, so no library or project state
 * passes from one test to the next.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.GSD
{
    /// <summary>
    /// The GSD manager's jobs through the routes its screens and the PROFINET pages call.
    /// </summary>
    [Collection("Windows Forms")]
    public class GSDJobTests
    {
        /// <summary>
        /// The file that most tests import; the assertions expect one device, DAP1, with modules
        /// M_DI8 and M_DO8.
        /// </summary>
        public const string TestIO = "GSDML-V2.35-Sytavik-TestIO-20240101.xml";

        /// <summary>
        /// Joins each name to DataDirectory, so TestIO is sent as DataDirectory/TestIO. The answer
        /// carries FileList, with IsInstalled for each file, and CheckReport, which stays null when
        /// every file passes.
        /// </summary>
        public static JToken AddFileList(GSDApp app, params string[] files)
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
                JToken folder = AddFileList(app, TestIO);
                Assert.True(folder["FileList"].Single(f => (string)f["FileName"] == TestIO).Value<bool>("IsInstalled"));
                Assert.Null(folder["CheckReport"]);

                // SelectTokens gathers DeviceList entries at any depth of the answer, and Single
                // proves that the library holds exactly the one imported device.
                JToken device = app.Request<JArray>("/Business/GSD/GetDeviceList").SelectTokens("$..DeviceList[*]").Single();
                Assert.Equal(new[] { "DAP1", "TestIO head", "Sytavik", TestIO },
                    new[] { "GSDId", "Name", "VendorName", "FileName" }.Select(k => (string)device[k]));
                // The installed file keeps the modules' GSD ids (M_…), while the project's module
                // view further down shows their text ids (T_…).
                JToken file = app.Request<JToken>("/Hardware/GSD/Installed/GetFileByName", TestIO);
                Assert.Equal(new[] { "M_DI8", "M_DO8" }, file.SelectTokens("ProfileBody.ApplicationProcess.ModuleList[*].GSDId").Select(t => (string)t));
            }
        }

        [Fact]
        public void BrokenFileIsLeftOutAndItsCheckReported()
        {
            using (var app = new GSDApp())
            {
                JToken folder = AddFileList(app, "GSDML-V2.35-Sytavik-Broken-20240101.xml");
                // The broken file yields exactly one report entry, of type Error, whose message
                // names VendorID; the file is listed but not installed.
                JToken report = folder["CheckReport"].Single();
                Assert.Equal("GSDML-V2.35-Sytavik-Broken-20240101.xml", (string)report["FileName"]);
                Assert.Equal("Error", (string)report["Type"]);
                Assert.Contains("VendorID", (string)report["Message"]);
                Assert.False(folder["FileList"].Single(f => (string)f["FileName"] == (string)report["FileName"]).Value<bool>("IsInstalled"));
                // With nothing installed, the device list route answers null, not an empty array.
                Assert.Null(app.Request<JArray>("/Business/GSD/GetDeviceList"));
            }
        }

        [Fact]
        public void DevicesFileIsAddedToTheProjectWithItsModules()
        {
            using (var app = new GSDApp())
            {
                AddFileList(app, TestIO);
                // AddFileByName reads the file from the library, so AddFileList must come first;
                // the Id it returns is the ParentId for every later project route.
                string fileId = app.Request<string>("/Business/Project/GSD/AddFileByName", TestIO);
                Assert.Equal(fileId, (string)app.Request<JToken>("/Project/GSD/GetFileByName", TestIO)["Id"]);

                JToken device = app.Request<JToken>("/Project/GSD/GetDeviceByGSDId", new JObject { ["ParentId"] = fileId, ["GSDId"] = "DAP1" });
                JArray modules = app.Request<JArray>("/View/Project/GSD/GetModuleList", new JObject { ["ParentId"] = device["Id"], ["GSDFileId"] = fileId });
                // The device offers slots 0 through 2, but its modules may go only into slots 1
                // and 2.
                Assert.Equal("0..2", (string)device["PhysicalSlots"]);
                Assert.Equal(new[] { "T_DI8", "T_DO8" }, modules.Select(m => (string)m["NameTextId"]).OrderBy(t => t));
                Assert.All(modules, m => Assert.Equal("1..2", (string)m["AllowedInSlots"]));
            }
        }

        [Fact]
        public void UnusedFileIsDeletedFromTheProject()
        {
            using (var app = new GSDApp())
            {
                AddFileList(app, TestIO);
                string fileId = app.Request<string>("/Business/Project/GSD/AddFileByName", TestIO);
                // A file just added, with nothing in the project using it, counts as unused.
                JArray unused = app.Request<JArray>("/Business/Project/GSD/GetUnusedFileList");
                Assert.Equal(fileId, (string)unused.Single()["Id"]);
                Assert.NotNull(app.Request<JArray>("/Project/GSD/GetCategoryList", fileId));
                JToken device = app.Request<JToken>("/Project/GSD/GetDeviceByGSDId", new JObject { ["ParentId"] = fileId, ["GSDId"] = "DAP1" });
                string[] modules = app.Request<JArray>("/View/Project/GSD/GetModuleList", new JObject { ["ParentId"] = device["Id"], ["GSDFileId"] = fileId }).Select(m => (string)m["Id"]).ToArray();
                Assert.NotEmpty(modules);
                // Each module's sub module list is shown to exist before the delete, so the null
                // answers afterwards prove that the delete removed them.
                Assert.All(modules, m => Assert.NotNull(app.Request<JArray>("/Project/GSD/Sub/GetModuleList", m)));

                // DeleteFileList takes an array of file ids, here a single one.
                app.Request<JToken>("/Business/Project/GSD/DeleteFileList", new JArray(fileId));
                Assert.All(modules, m => Assert.Null(app.Request<JArray>("/Project/GSD/Sub/GetModuleList", m)));
                Assert.Null(app.Request<JToken>("/Project/GSD/GetFileList"));
                Assert.Null(app.Request<JArray>("/Project/GSD/GetCategoryList", fileId));
                Assert.Null(app.Request<JToken>("/Project/GSD/GetDeviceByGSDId", new JObject { ["ParentId"] = fileId, ["GSDId"] = "DAP1" }));
            }
        }

        [Fact]
        public void DeletedFileTakesItsInterfaceNameReferenceAlong()
        {
            using (var app = new GSDApp())
            {
                const string portIO = "GSDML-V2.35-Sytavik-PortIO-20240102.xml";
                AddFileList(app, portIO);
                string fileId = app.Request<string>("/Business/Project/GSD/AddFileByName", portIO);
                JToken device = app.Request<JToken>("/Project/GSD/GetDeviceByGSDId", new JObject { ["ParentId"] = fileId, ["GSDId"] = "DAP2" });
                // DAP2 has exactly one interface sub module; its Id is the parent of the
                // interface's name reference.
                string interfaceId = (string)app.Request<JArray>("/Project/GSD/Interface/Sub/GetModuleList", (string)device["Id"]).Single()["Id"];
                JToken name = new JObject { ["ParentId"] = interfaceId, ["Category"] = "Name" };
                Assert.Equal("T_IF", (string)app.Request<JToken>("/Project/GSD/Text/GetReferenceByCategory", name)["TextId"]);

                app.Request<JToken>("/Business/Project/GSD/DeleteFileList", new JArray(fileId));
                // Deleting the file removes the text reference along with it, so the lookup now
                // answers null.
                Assert.Null(app.Request<JToken>("/Project/GSD/Text/GetReferenceByCategory", name));
            }
        }
    }
}
