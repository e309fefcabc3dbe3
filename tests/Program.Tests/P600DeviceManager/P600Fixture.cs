using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Program.Tests.DeviceManager;
using ValriNia.P600.GUI;

namespace Program.Tests.P600DeviceManager
{
    /// <summary>
    /// Stand-in P600 devices (one for each job that changes a device), then the DCP device manager started as
    /// ValriNia.exe starts it; requests go to the P600 plug-in's routes through a listed device's node, as its screens
    /// send them.
    /// </summary>
    public sealed class P600Fixture : IDisposable
    {
        public static readonly string[] Names = { "press-left", "press-move", "press-name", "press-fw", "batch-1", "batch-2", "io-modbus", "unit-fw", "unit-log" };
        public readonly StandInDevice Devices = new StandInDevice(Names.Select(name => (name.StartsWith("io-") ? "CI610:" : name.StartsWith("unit-") ? "PU730:" : "PU620:") + name).ToArray());
        public readonly DeviceManagerStart Start = new DeviceManagerStart(DeviceManagerStart.Dcp);

        /// <summary>The titles of the message boxes the jobs showed, each closed as its user would.</summary>
        public readonly BlockingCollection<string> Messages = new BlockingCollection<string>();
        readonly System.Threading.Timer closer;

        public P600Fixture()
        {
            closer = new System.Threading.Timer(_ =>
            {
                try
                {
                    Start.Invoke(() =>
                    {
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox") && f.Visible).ToList())
                        {
                            Messages.Add(box.Text);
                            box.Close();
                        }
                        return 0;
                    });
                }
                catch (InvalidOperationException) { }
            }, null, 200, 200);
        }

        public string Address(string name) { return Devices.Addresses[Array.IndexOf(Names, name)]; }

        /// <summary>The next message box's title, within a few seconds.</summary>
        public string NextMessage()
        {
            string message;
            return Messages.TryTake(out message, 8000) ? message : null;
        }

        /// <summary>Sends a request to the plug-in's route; returns its result, or throws its error.</summary>
        public object Request(string url, object param)
        {
            object result = null;
            Exception error = null;
            IEventServerClient client = ((PU620DeviceNode)Start.Node(Start.Device("press-left"))).ServerClient;
            client.CreateRequest(url, param).Success(d => result = d).Error(e => error = e).Request();
            if (error != null) { throw error; }
            return result;
        }

        public void Dispose()
        {
            closer.Dispose();
            Start.Dispose();
            Devices.Dispose();
        }
    }
}
