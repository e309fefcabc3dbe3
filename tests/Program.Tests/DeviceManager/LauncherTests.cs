using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CysaZo;
using Xunit;

namespace Program.Tests.DeviceManager
{
    [Collection("Windows Forms")]
    public class LauncherTests
    {
        /// <summary>
        /// The UDP button starts the UDP device manager and hides the launcher; when it exits the
        /// launcher comes back and lets the user start one again. The launcher reads its shipped
        /// settings (031's App.config is this test assembly's config), which name the device managers
        /// from the folder it is started in; a short script stands in for ValriNia.exe there.
        /// </summary>
        [Fact]
        public void UdpButtonStartsTheDeviceManagerAndReturnsWhenItExits()
        {
            foreach (string folder in new[] { "UDPDeviceManager", "DCPDeviceManager" })
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "ValriNia.exe"), "#!/bin/sh\nsleep 4\n");
                Process.Start("chmod", "+x " + Path.Combine(folder, "ValriNia.exe")).WaitForExit();
            }

            Frm_Launcher launcher = null;
            // The test asks the launcher's GUI thread through a control of its own: under Mono the launcher's
            // window is made again as it hides and comes back, and meanwhile it takes no Invoke.
            Control thread = null;
            var shown = new ManualResetEvent(false);
            var ui = new Thread(() =>
            {
                thread = new Control();
                thread.CreateControl();
                launcher = new Frm_Launcher();
                launcher.Shown += (sender, e) => shown.Set();
                Application.Run(launcher);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            try
            {
                Assert.True(shown.WaitOne(20000));
                Button udp = null;
                bool enabled = On(thread, () => (udp = (Button)launcher.Controls.Find("btn_UDP", true).Single()).Enabled);
                Assert.True(enabled, "the launcher found no UDP device manager");
                On(thread, () => { udp.PerformClick(); return udp.Enabled; });

                Assert.False(On(thread, () => udp.Enabled));
                Assert.True(WaitFor(() => On(thread, () => !launcher.Visible)));
                Assert.True(WaitFor(() => On(thread, () => udp.Enabled && launcher.Visible)));
            }
            finally
            {
                if (thread != null) On(thread, () => { launcher?.Close(); return true; });
                ui.Join(10000);
            }
        }

        private static bool On(Control thread, Func<bool> job)
        {
            return (bool)thread.Invoke(job);
        }

        private static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(100);
            }
            return condition();
        }
    }
}
