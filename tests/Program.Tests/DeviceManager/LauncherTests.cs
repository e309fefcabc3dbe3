using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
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
        /// launcher comes back, counts the run and lets the user start one again. A short script
        /// stands in for ValriNia.exe.
        /// </summary>
        [Fact]
        public void UdpButtonStartsTheDeviceManagerAndReturnsWhenItExits()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string folder in new[] { "UDPDeviceManager", "DCPDeviceManager" })
            {
                Directory.CreateDirectory(Path.Combine(baseDir, folder));
                File.WriteAllText(Path.Combine(baseDir, folder, "ValriNia.exe"), "#!/bin/sh\nsleep 4\n");
                Process.Start("chmod", "+x " + Path.Combine(baseDir, folder, "ValriNia.exe")).WaitForExit();
            }

            Frm_Launcher launcher = null;
            var shown = new ManualResetEvent(false);
            var ui = new Thread(() =>
            {
                launcher = new Frm_Launcher();
                launcher.Shown += (sender, e) => shown.Set();
                Application.Run(launcher);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            try
            {
                Assert.True(shown.WaitOne(20000));
                // Forward slashes: under Mono a backslash path starts the program with the wrong base.
                Set(launcher, "_UDPDeviceManagerFilePath", Path.Combine(baseDir, "UDPDeviceManager", "ValriNia.exe"));
                Button udp = Get<Button>(launcher, "btn_UDP");
                launcher.Invoke(new Action(() => udp.PerformClick()));

                Assert.False((bool)launcher.Invoke(new Func<bool>(() => udp.Enabled)));
                Assert.True(WaitFor(() => !(bool)launcher.Invoke(new Func<bool>(() => launcher.Visible))));
                Assert.True(WaitFor(() => Get<int>(launcher, "_UDPStartCount") == 1));
                Assert.True(WaitFor(() => (bool)launcher.Invoke(new Func<bool>(() => udp.Enabled && launcher.Visible))));
            }
            finally
            {
                launcher.Invoke(new Action(() => launcher.Close()));
                ui.Join(10000);
            }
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

        private static T Get<T>(Frm_Launcher launcher, string name)
        {
            return (T)typeof(Frm_Launcher).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(launcher);
        }

        private static void Set(Frm_Launcher launcher, string name, object value)
        {
            typeof(Frm_Launcher).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(launcher, value);
        }
    }
}
