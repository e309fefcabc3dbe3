using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ValriNia;
using Xunit;

namespace Program.Tests.DeviceManager
{
    [Collection("Windows Forms")]
    public class ToolbarTests
    {
        /// <summary>
        /// The Instance plug-in, loaded from Plugins like the deployed one, puts its tools on the main
        /// window's toolbar. (Only this plug-in: the TUDP2019 one would scan on this machine's card.)
        /// </summary>
        [Fact]
        public void InstancePluginPutsItsToolsOnTheMainWindow()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string plugins = Path.Combine(baseDir, "Plugins");
            Directory.CreateDirectory(plugins);
            File.Copy(Path.Combine(baseDir, "ValriNia.Instance.Hardware.dll"), Path.Combine(plugins, "ValriNia.Instance.Hardware.dll"), true);
            try
            {
                ValriNia.ITApp app = new TAppFactoryImpl().Generate();
                TorvoLin.TAppManager.Startup(app);
                MainWindowForm window = app.GetService<MainWindowForm>("MainWindowForm");
                ToolStrip toolbar = window.Controls.OfType<ToolStrip>().First(strip => !(strip is MenuStrip));
                string[] tools = toolbar.Items.OfType<ITTSI>().Select(tool => tool.TName).ToArray();

                Assert.Equal(new[] { "RefreshTDDListButton", "RefreshTSIButton", "TDTFilterButton", "TDTSeparator", "TEFSeparator",
                    "TFBUButton", "TMFSeparator", "TNTPButton", "TSIComboBox", "TSTComboBox", "TSTSeparator" }, tools.OrderBy(name => name, StringComparer.Ordinal));
            }
            finally
            {
                TorvoLin.TAppManager.Shutdown();
                Directory.Delete(plugins, true);
            }
        }
    }
}
