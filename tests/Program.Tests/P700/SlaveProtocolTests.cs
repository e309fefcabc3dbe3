using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.GUI;
using Xunit;

namespace Program.Tests.P700
{
    public class SlaveProtocolTests
    {
        /// <summary>
        /// A CM710 added as its Add form adds it keeps its protocol in the project and in truboot.xml.
        /// </summary>
        [Fact]
        public void ACM710KeepsItsProtocolInTheProjectAndTruboot()
        {
            using (var host = new AddInHost("P700"))
            {
                host.Request("/Hardware/SelectVersion", "V1");
                host.Request("/Business/CPU/AddCPUByName", "PU710");
                var cm710 = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", "CM710");
                cm710["ParentId"] = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
                string id = host.Request<string>("/Business/Slave/AddDevice", cm710);
                Assert.Equal("MODBUS_TCP", host.Request<JToken>("/Slave/GetDevice", id).Value<string>("Protocol"));
                bool errors = false;
                host.TR.GetDevice().CompileObserver.OnCompile(host.Project, SYRITIALib.SyritiaCompileType.syritiaCtMake, ref errors);
                Assert.Contains("name=\"CM710\" interface=\"MODBUS_TCP\"", File.ReadAllText(Path.Combine(host.ResourcePath, "truboot.xml")));
            }
        }

        /// <summary>
        /// A CM710's Add form, as the slave hub opens it, closed while its save still runs: the device is added, and the
        /// save's end leaves the closed form alone.
        /// </summary>
        [Fact]
        public void ACM710AddFormClosedWhileItsSaveRunsAddsTheDevice()
        {
            using (var host = new AddInHost("P700"))
            {
                var form = AddForm(host, out string cpuId);
                // On the GUI thread, as the program shows its pages; the close comes while the save's request runs.
                OnGUI(() =>
                {
                    form.Show();
                    ((Button)form.Controls.Find("saveBtn", true)[0]).PerformClick();
                    Thread.Sleep(50);
                    form.Close();
                });
                Thread.Sleep(3000);
                Assert.Single(host.Request<JArray>("/SlaveDeviceView/GetDeviceList", cpuId), d => d.Value<string>("DeviceTypeName") == "CM710");
            }
        }

        /// <summary>
        /// A CM710's edit form, as its node opens it, saved with a scan rate of "-" (its box takes it) that the update
        /// can't store: the form says the save failed and stays open with the edits.
        /// </summary>
        [Fact]
        public void ACM710EditFormWhoseUpdateFailsSaysSoAndStaysOpen()
        {
            using (var host = new AddInHost("P700"))
            {
                string cpuId = PU710(host);
                var cm710 = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", "CM710");
                cm710["ParentId"] = cpuId;
                host.Request("/Business/Slave/AddDevice", cm710);
                var form = host.Bean<UpdateCM710SlaveDevicePageForm>("UpdateCM710SlaveDevicePageForm");
                form.Tag = host.Request<JArray>("/SlaveDeviceView/GetDeviceList", cpuId).Single(d => d.Value<string>("DeviceTypeName") == "CM710");
                Assert.Single(Save(form, () => form.Controls.Find("rateTB", true)[0].Text = "-"));
                Assert.True(form.Visible);
                OnGUI(form.Close);
            }
        }

        /// <summary>
        /// A CM710's Add form saved twice before its first save ends adds the device once.
        /// </summary>
        [Fact]
        public void ACM710AddFormSavedTwiceAddsTheDeviceOnce()
        {
            using (var host = new AddInHost("P700"))
            {
                var form = AddForm(host, out string cpuId);
                // The project holds a slave already.
                host.Request("/Business/Slave/AddDeviceByName", new JObject { ["ParentId"] = cpuId, ["DeviceTypeName"] = "ModBus" });
                OnGUI(() =>
                {
                    form.Show();
                    ((Button)form.Controls.Find("saveBtn", true)[0]).PerformClick();
                    ((Button)form.Controls.Find("saveBtn", true)[0]).PerformClick();
                });
                Thread.Sleep(3000);
                Assert.Single(host.Request<JArray>("/SlaveDeviceView/GetDeviceList", cpuId), d => d.Value<string>("DeviceTypeName") == "CM710");
            }
        }

        /// <summary>
        /// A CM710's or CM720's Add form whose add fails (a 16th such slave finds no free slave memory) stays open and
        /// says so.
        /// </summary>
        [Theory]
        [InlineData("CM710")]
        [InlineData("CM720")]
        public void AnAddFormWhoseAddFailsStaysOpenAndSaysSo(string type)
        {
            using (var host = new AddInHost("P700"))
            {
                var form = AddForm(host, out string cpuId, type);
                // Fifteen slaves, each at a free position, take the slaves' fifteen memory pointers.
                for (int i = 0; i < 15; i++)
                {
                    var slave = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", type);
                    slave["ParentId"] = cpuId;
                    slave["PositionName"] = null;
                    host.Request("/Business/Slave/AddDevice", slave);
                }
                Assert.Single(Save(form));
                Assert.True(form.Visible);
                Assert.Equal(15, host.Request<JArray>("/SlaveDeviceView/GetDeviceList", cpuId).Count);
            }
        }

        /// <summary>
        /// A PU710 and a slave's Add form as the slave hub opens it, on a shown GUI stack root.
        /// </summary>
        private static Form AddForm(AddInHost host, out string cpuId, string type = "CM710")
        {
            cpuId = PU710(host);
            var slave = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", type);
            slave["ParentId"] = cpuId;
            slave["Redundance"] = false;
            slave["ETHList"][0]["IPAddress"] = "10.9.0.23";
            var form = host.Bean<Form>("Add" + type + "SlaveDevicePageForm");
            form.Tag = slave;
            return form;
        }

        /// <summary>
        /// A shown GUI stack root and a PU710 in the project; its id.
        /// </summary>
        private static string PU710(AddInHost host)
        {
            host.ShowRoot();
            host.Request("/Hardware/SelectVersion", "V1");
            host.Request("/Business/CPU/AddCPUByName", "PU710");
            return host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
        }

        /// <summary>
        /// A slave form shown, edited and saved on the GUI thread, waited for until it closes (3 s at most); the
        /// message boxes it showed.
        /// </summary>
        private static List<string> Save(Form form, MethodInvoker edit = null)
        {
            List<string> shown = null;
            OnGUI(() => shown = Common.SystemVariablesTests.AnswerMessageBoxes(() =>
            {
                form.Show();
                edit?.Invoke();
                ((Button)form.Controls.Find("saveBtn", true)[0]).PerformClick();
                for (int i = 0; i < 300 && form.Visible; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }));
            return shown;
        }

        /// <summary>
        /// On the GUI thread, as the program shows its pages.
        /// </summary>
        private static void OnGUI(MethodInvoker action) => TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").RootGUI.Invoke(action);
    }
}
