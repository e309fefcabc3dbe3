using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using ValriNia;

namespace Program.Tests.DeviceManager
{
    /// <summary>
    /// The device manager started as ValriNia.exe starts it: its Program.Main on a GUI thread of its own (the splash
    /// builds and starts the app with the start's user role and language, the plug-in loader loads
    /// Plugins\ValriNia.*.Hardware.dll, then the main window runs), with one deployment's plug-ins in Plugins. It scans
    /// the first card at start: start the stand-in devices first.
    /// </summary>
    public sealed class DeviceManagerStart : IDisposable
    {
        public static readonly string[] Udp = { "Instance", "Protocol.TUDP2019", "P500", "P700" };
        public static readonly string[] Dcp = { "Instance", "Protocol.TUDP2019", "P600" };

        public readonly ITApp App;
        public readonly MainWindowForm Main;
        readonly Thread gui;
        readonly string plugins = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");

        public DeviceManagerStart(params string[] deployment)
        {
            if (Directory.Exists(plugins)) { Directory.Delete(plugins, true); }
            Directory.CreateDirectory(plugins);
            foreach (string plugin in deployment)
            {
                string name = "ValriNia." + plugin + ".Hardware.dll";
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(plugins, name), true);
            }
            // The user's language, as the README's start gives it (LANG=en_US.UTF-8): the start takes the GUI thread's.
            gui = new Thread(() => ValriNia.Program.Main()) { IsBackground = true, CurrentUICulture = new System.Globalization.CultureInfo("en-US") };
            gui.SetApartmentState(ApartmentState.STA);
            gui.Start();
            for (int i = 0; i < 300 && Main == null; i++)
            {
                Thread.Sleep(100);
                // The main window that the GUI thread made and opened: asking the app for it here would make it on this thread.
                MainWindowForm main = null;
                try { main = Application.OpenForms.OfType<MainWindowForm>().FirstOrDefault(); } catch (InvalidOperationException) { }
                if (main != null && main.IsHandleCreated && (bool)main.Invoke(() => main.Visible)) { App = TorvoLin.TAppManager.TApp as ITApp; Main = main; }
            }
            if (Main == null) { throw new InvalidOperationException("the device manager did not show its main window"); }
        }

        public T Invoke<T>(Func<T> job) { return (T)Main.Invoke(job); }

        public ToolStrip Toolbar { get { return Invoke(() => Main.Controls.OfType<ToolStrip>().First(strip => !(strip is MenuStrip))); } }

        /// <summary>The devices the main window's list shows.</summary>
        public JToken[] Listed()
        {
            return Invoke(() =>
            {
                ITDDLV list = All(Main).OfType<ITDDLV>().FirstOrDefault();
                return list?.GetTDDList(null)?.ToArray() ?? new JToken[0];
            });
        }

        /// <summary>The listed device of that name, once the list shows it.</summary>
        public JToken Device(string name)
        {
            for (int i = 0; i < 150; i++)
            {
                JToken device = Listed().FirstOrDefault(d => d.Value<string>("Name") == name);
                if (device != null) { return device; }
                Thread.Sleep(100);
            }
            throw new InvalidOperationException(name + " is not listed: " + string.Join(", ", Listed().Select(d => d.Value<string>("Name"))));
        }

        /// <summary>The listed device's node, as a double click on its row finds it.</summary>
        public ITDN Node(JToken device)
        {
            var key = new JObject
            {
                ["ScanType"] = device["ScanType"], ["ScanProtocol"] = device["ScanProtocol"], ["ScanInterface"] = device["ScanInterface"],
                ["ProductFamily"] = device["ProductFamily"], ["DeviceType"] = device["DeviceType"], ["DeviceId"] = device["Id"],
            };
            return App.GetService<ITDNCManager>("TDNCManager").GetTDN(key);
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in All(child)) { yield return grandchild; }
            }
        }

        /// <summary>The texts of the message boxes that WaitFor answered, in their order.</summary>
        public readonly System.Collections.Generic.List<string> Answered = new System.Collections.Generic.List<string>();

        /// <summary>Waits for the condition, answering any message box the program shows; returns their count.</summary>
        public int WaitFor(Func<int, bool> done)
        {
            int boxes = 0;
            for (int i = 0; i < 300 && !done(boxes); i++)
            {
                Thread.Sleep(50);
                boxes += Invoke(() =>
                {
                    var open = Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList();
                    open.ForEach(f => { Answered.Add((string)f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(f)); f.Close(); });
                    return open.Count;
                });
            }
            return boxes;
        }

        /// <summary>Clicks a task page's Cancel once the task enables it, then waits for the page to close.</summary>
        public void Cancel(Form page)
        {
            Control cancel = Invoke(() => page.Controls["cancelBtn"]);
            WaitFor(b => Invoke(() => cancel.Enabled));
            Invoke(() => typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(cancel, new object[] { EventArgs.Empty }));
            WaitFor(b => !page.Visible);
        }

        /// <summary>Closes the main window: the app shuts down and the start ends.</summary>
        public void Close()
        {
            Invoke(() => { Main.Close(); return 0; });
            gui.Join(10000);
        }

        /// <summary>
        /// Closes the windows a job left open, as their user would. The main window stays until the test process ends
        /// (its GUI thread is a background one): a job's task that is still counting its time reports to it.
        /// </summary>
        public void Dispose()
        {
            // Without waiting: a task page that is closed waits for its task, which may wait for the GUI thread.
            if (gui.IsAlive)
            {
                Main.BeginInvoke((MethodInvoker)(() => Application.OpenForms.Cast<Form>().Where(f => f != Main).Reverse().ToList().ForEach(f => f.Close())));
            }
        }
    }
}
