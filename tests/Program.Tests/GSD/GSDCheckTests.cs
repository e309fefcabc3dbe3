/*
 * Drives the GSD check and library routes of a GSDApp and asserts what they report. Check writes a
 * file into the app's folder, clears the report list, runs the file check, and returns the reports
 * collected since the clear. The theories vary either the name or the schema reference of the
 * shared TestIO text, and each expects one report whose message holds a given phrase. The facts
 * import TestIO through GSDJobTests.AddFileList and watch the device list and the project's
 * unused-file list as copies are added, deleted or referenced.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.GSD
{
    /// <summary>
    /// The rules the import rests on: the file name and schema checks, one installed copy, and which
    /// project files count as unused.
    /// </summary>
    [Collection("Windows Forms")]
    public class GSDCheckTests
    {
        /// <summary>
        /// Read afresh on each use, so every test starts from the unedited TestIO content, which
        /// FileNamesAnInstalledSchema then edits with Replace.
        /// </summary>
        private static string TestIOText => File.ReadAllText(Path.Combine(GSDApp.DataDirectory, GSDJobTests.TestIO));

        /// <summary>
        /// The report list is cleared before the check so the returned array holds only this file's
        /// reports; a passing file gives a null list, as the first theory asserts.
        /// </summary>
        private static JArray Check(GSDApp app, string name, string text, out bool passed)
        {
            string path = Path.Combine(app.Folder, name);
            File.WriteAllText(path, text);
            app.Request<object>("/GSD/Check/ClearReportList");
            passed = app.Request<bool>("/GSD/File/Check", path);
            return app.Request<JArray>("/GSD/Check/GetReportList");
        }

        /// <summary>
        /// Each row carries the valid TestIO content, so only the name decides the outcome: a
        /// lowercase prefix, a version without its V, a name lacking one part, an impossible date
        /// and an impossible time each fail, while the last row adds a valid time part and passes.
        /// </summary>
        [Theory]
        [InlineData("gsdml-V2.35-Sytavik-TestIO-20240101.xml", "does not start with GSDML")]
        [InlineData("GSDML-2.35-Sytavik-TestIO-20240101.xml", "wrong GSDML version [2.35]")]
        [InlineData("GSDML-V2.35-TestIO-20240101.xml", "is not a GSDML file name")]
        [InlineData("GSDML-V2.35-Sytavik-TestIO-20240230.xml", "wrong date [20240230]")]
        [InlineData("GSDML-V2.35-Sytavik-TestIO-20240101-250000.xml", "wrong time [250000]")]
        [InlineData("GSDML-V2.35-Sytavik-TestIO-20240101-153000.xml", null)]
        public void FileNameFollowsTheGSDMLScheme(string name, string error)
        {
            using (var app = new GSDApp())
            {
                JArray reports = Check(app, name, TestIOText, out bool passed);
                // passed and reports must agree: a pass leaves no report at all, and each failure
                // leaves exactly one, which Single enforces.
                Assert.Equal(error == null, passed);
                if (error == null)
                    Assert.Null(reports);
                else
                    Assert.Contains(error, (string)reports.Single()["Message"]);
            }
        }

        /// <summary>
        /// Each row edits the TestIO text: removing the schemaLocation attribute, pointing it at a
        /// schema version that isn't installed, or cutting the closing root tag so the XML is no
        /// longer well formed; each must fail with one report.
        /// </summary>
        [Theory]
        [InlineData(" xsi:schemaLocation=\"http://www.profibus.com/GSDML/2003/11/DeviceProfile ..\\xsd\\GSDML-DeviceProfile-V2.35.xsd\"", "", "names no schema")]
        [InlineData("GSDML-DeviceProfile-V2.35.xsd", "GSDML-DeviceProfile-V9.99.xsd", "[GSDML-DeviceProfile-V9.99.xsd] of file")]
        [InlineData("</ISO15745Profile>", "", "ISO15745Profile")]
        public void FileNamesAnInstalledSchema(string text, string replacement, string error)
        {
            using (var app = new GSDApp())
            {
                // The file keeps the valid TestIO name so the name checks pass and only the edited
                // content can fail.
                JArray reports = Check(app, GSDJobTests.TestIO, TestIOText.Replace(text, replacement), out bool passed);
                Assert.False(passed);
                Assert.Contains(error, (string)reports.Single()["Message"]);
            }
        }

        [Fact]
        public void LibraryKeepsOneCopyOfAFileUntilItIsDeleted()
        {
            using (var app = new GSDApp())
            {
                // Importing the same file twice must leave one device in the library, not two.
                GSDJobTests.AddFileList(app, GSDJobTests.TestIO);
                GSDJobTests.AddFileList(app, GSDJobTests.TestIO);
                Assert.Single(app.Request<JArray>("/Business/GSD/GetDeviceList").SelectTokens("$..DeviceList[*]"));

                // The delete takes names relative to RootPath, while AddFileList sends full paths
                // under the same directory.
                JToken param = new JObject { ["RootPath"] = GSDApp.DataDirectory, ["FileList"] = new JArray(GSDJobTests.TestIO) };
                JToken folder = app.Request<JToken>("/Business/GSD/DeleteFileList", param);
                Assert.False(folder["FileList"].Single(f => (string)f["FileName"] == GSDJobTests.TestIO).Value<bool>("IsInstalled"));
                // With its only file gone, the device list comes back null rather than as an empty
                // array.
                Assert.Null(app.Request<JArray>("/Business/GSD/GetDeviceList"));
            }
        }

        [Fact]
        public void FileThatADeviceUsesIsNotUnused()
        {
            using (var app = new GSDApp())
            {
                GSDJobTests.AddFileList(app, GSDJobTests.TestIO);
                string fileId = app.Request<string>("/Business/Project/GSD/AddFileByName", GSDJobTests.TestIO);
                // The reference ties the project file to a device id, which takes it off the
                // unused list; adding the same name again must then return the existing id instead
                // of making a second copy.
                app.Request<object>("/Project/GSD/File/AddReference", new JObject { ["FileId"] = fileId, ["DataId"] = "device1" });
                Assert.Null(app.Request<JArray>("/Business/Project/GSD/GetUnusedFileList"));
                Assert.Equal(fileId, app.Request<string>("/Business/Project/GSD/AddFileByName", GSDJobTests.TestIO));
            }
        }
    }
}
