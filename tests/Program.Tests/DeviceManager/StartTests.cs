using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ValriNia;
using Xunit;

namespace Program.Tests.DeviceManager
{
    [Collection("Windows Forms")]
    public class StartTests
    {
        /// <summary>
        /// The start loads the deployment's plug-ins from Plugins (their tools stand on the main window's toolbar); closing
        /// the main window shuts the app down and ends the start.
        /// </summary>
        [Fact]
        public void TheStartShowsThePluginsToolsAndClosingTheMainWindowShutsTheAppDown()
        {
            var start = new DeviceManagerStart(DeviceManagerStart.Udp);
            try
            {
                string[] tools = start.Invoke(() => start.Toolbar.Items.OfType<ITTSI>().Select(tool => tool.TName).ToArray());
                Assert.Equal(new[] { "RefreshTDDListButton", "RefreshTSIButton", "TDTFilterButton", "TDTSeparator", "TEFSeparator",
                    "TFBUButton", "TMFSeparator", "TNTPButton", "TSIComboBox", "TSTComboBox", "TSTSeparator" }, tools.OrderBy(name => name, StringComparer.Ordinal));
            }
            finally { start.Close(); }
            Assert.Null(TorvoLin.TAppManager.TApp);
        }

        /// <summary>
        /// A delayed task runs on the GUI thread and may queue a GUI task there.
        /// </summary>
        [Fact]
        public void ADelayedTaskCanQueueAGuiTask()
        {
            var stack = new GUIStackImpl();
            var queued = new ManualResetEvent(false);
            var gui = new Thread(() =>
            {
                var root = new Form();
                IntPtr handle = root.Handle;
                stack.RootGUI = root;
                stack.AddDelayTask(() => { stack.AddTask(() => true); queued.Set(); }, 0);
                Application.Run();
            });
            gui.IsBackground = true;
            gui.Start();
            bool done = queued.WaitOne(5000);
            stack.RootGUI.BeginInvoke((MethodInvoker)(() => Application.ExitThread()));
            Assert.True(done);
        }

        /// <summary>
        /// A GUI task may queue another GUI task, which runs on the next pass.
        /// </summary>
        [Fact]
        public void AGuiTaskCanQueueAnotherGuiTask()
        {
            var stack = new GUIStackImpl();
            int runs = 0;
            stack.AddTask(() => { stack.AddTask(() => ++runs > 0); return true; });
            stack.Exec();
            stack.Exec();
            Assert.Equal(1, runs);
        }
    }
}
