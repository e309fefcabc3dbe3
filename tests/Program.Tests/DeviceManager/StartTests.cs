using System;
using System.Linq;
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
    }
}
