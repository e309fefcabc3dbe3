using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using ValriNia;
using ValriNia.Instance.GUI;
using Xunit;

namespace Program.Tests.DeviceManager
{
    /// <summary>
    /// The Instance plug-in, loaded from Plugins like the deployed one. (Only this plug-in: the
    /// TUDP2019 one would scan on this machine's card.)
    /// </summary>
    [Collection("Windows Forms")]
    public class ToolbarTests
    {
        [Fact]
        public void InstancePluginPutsItsToolsOnTheMainWindow()
        {
            WithInstancePlugin(app => { }, (app, toolbar) =>
            {
                string[] tools = toolbar.Items.OfType<ITTSI>().Select(tool => tool.TName).ToArray();

                Assert.Equal(new[] { "RefreshTDDListButton", "RefreshTSIButton", "TDTFilterButton", "TDTSeparator", "TEFSeparator",
                    "TFBUButton", "TMFSeparator", "TNTPButton", "TSIComboBox", "TSTComboBox", "TSTSeparator" }, tools.OrderBy(name => name, StringComparer.Ordinal));
            });
        }

        /// <summary>
        /// Every device type starts checked (shown); unchecking one in the filter menu and closing the
        /// menu hides that type and keeps the others.
        /// </summary>
        [Fact]
        public void DeviceTypeFilterHidesTheUncheckedType()
        {
            // The device types are registered before the start, as the device-type plug-ins do.
            WithInstancePlugin(app =>
            {
                ITDTManager types = app.GetService<ITDTManager>("TDTManager");
                types.AddTDT(DeviceType("PU510"));
                types.AddTDT(DeviceType("CI510"));
            }, (app, toolbar) =>
            {
                TDTFilterButton filter = toolbar.Items.OfType<TDTFilterButton>().Single();
                ToolStripMenuItem pu510 = filter.DropDownItems.OfType<ToolStripMenuItem>().Single(item => item.Text == "PU510");
                Assert.True(pu510.Checked);

                Handler(filter, "TDTFilterButton_DropDownItemClicked", new ToolStripItemClickedEventArgs(pu510));
                Handler(filter, "TDTFilterButton_DropDownClosed", EventArgs.Empty);

                ITDDFManager filters = app.GetService<ITDDFManager>("TDDFManager");
                Assert.False(filters.IsFilter(DeviceType("PU510")));
                Assert.True(filters.IsFilter(DeviceType("CI510")));
            });
        }

        private static JToken DeviceType(string name)
        {
            JObject type = new JObject();
            type["Name"] = name;
            type["Value"] = name;
            type["ScanType"] = "Network";
            type["ProductFamily"] = "P500";
            type["DeviceType"] = name;
            type["Protocol"] = "TUDP2019";
            return type;
        }

        private static void Handler(TDTFilterButton filter, string name, EventArgs args)
        {
            typeof(TDTFilterButton).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(filter, new object[] { filter, args });
        }

        private static void WithInstancePlugin(Action<ValriNia.ITApp> prepare, Action<ValriNia.ITApp, ToolStrip> check)
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string plugins = Path.Combine(baseDir, "Plugins");
            Directory.CreateDirectory(plugins);
            File.Copy(Path.Combine(baseDir, "ValriNia.Instance.Hardware.dll"), Path.Combine(plugins, "ValriNia.Instance.Hardware.dll"), true);
            try
            {
                ValriNia.ITApp app = new TAppFactoryImpl().Generate();
                prepare(app);
                TorvoLin.TAppManager.Startup(app);
                MainWindowForm window = app.GetService<MainWindowForm>("MainWindowForm");
                check(app, window.Controls.OfType<ToolStrip>().First(strip => !(strip is MenuStrip)));
            }
            finally
            {
                TorvoLin.TAppManager.Shutdown();
                Directory.Delete(plugins, true);
            }
        }
    }
}
