using System.IO;
using System.Linq;
using System.Reflection;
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
                host.ShowRoot();
                host.Request("/Hardware/SelectVersion", "V1");
                host.Request("/Business/CPU/AddCPUByName", "PU710");
                string cpuId = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
                var cm710 = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", "CM710");
                cm710["ParentId"] = cpuId;
                cm710["Redundance"] = false;
                cm710["ETHList"][0]["IPAddress"] = "10.9.0.23";
                var form = host.Bean<AddCM710SlaveDevicePageForm>("AddCM710SlaveDevicePageForm");
                form.Tag = cm710;
                // On the GUI thread, as the program shows its pages; the close comes while the save's request runs.
                TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").RootGUI.Invoke((MethodInvoker)(() =>
                {
                    form.Show();
                    ((Button)form.Controls.Find("saveBtn", true)[0]).PerformClick();
                    Thread.Sleep(50);
                    form.Close();
                }));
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
                host.ShowRoot();
                host.Request("/Hardware/SelectVersion", "V1");
                host.Request("/Business/CPU/AddCPUByName", "PU710");
                string cpuId = host.Request<JToken>("/CPU/GetCPU").Value<string>("Id");
                var cm710 = host.Request<JToken>("/Hardware/Slave/GetDeviceByName", "CM710");
                cm710["ParentId"] = cpuId;
                host.Request("/Business/Slave/AddDevice", cm710);
                var form = host.Bean<UpdateCM710SlaveDevicePageForm>("UpdateCM710SlaveDevicePageForm");
                form.Tag = host.Request<JArray>("/SlaveDeviceView/GetDeviceList", cpuId).Single(d => d.Value<string>("DeviceTypeName") == "CM710");
                var root = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").RootGUI;
                root.Invoke((MethodInvoker)(() =>
                {
                    form.Show();
                    form.Controls.Find("rateTB", true)[0].Text = "-";
                    ((Button)form.Controls.Find("saveBtn", true)[0]).PerformClick();
                }));
                string[] boxes = new string[0];
                for (int wait = 0; wait < 100 && boxes.Length == 0; wait++)
                {
                    Thread.Sleep(100);
                    root.Invoke((MethodInvoker)(() =>
                    {
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                        {
                            boxes = boxes.Append((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box)).ToArray();
                            box.Close();
                        }
                    }));
                }
                Assert.Single(boxes);
                Assert.True(form.Visible);
                root.Invoke((MethodInvoker)form.Close);
            }
        }
    }
}
