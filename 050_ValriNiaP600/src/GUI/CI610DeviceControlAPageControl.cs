/*
 * Hosts three child page controls stacked in one column. RenderUI hands its own JToken Tag to the
 * log, restart and reset controls, renders each one and docks it into its panel from the designer,
 * and CloseUI later shuts them down. RenderUI needs the three fields already set and a JToken in
 * Tag.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "CI610DeviceControlAPageControl", Type = typeof(CI610DeviceControlAPageControl))]
    public partial class CI610DeviceControlAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {

        [AppResource("CI610DeviceLogPageControl")] public CI610DeviceLogPageControl DeviceLogPageControl;
        [AppResource("CI610RestartDevicePageControl")] public CI610RestartDevicePageControl RestartDevicePageControl;
        [AppResource("CI610ResetDevicePageControl")] public CI610ResetDevicePageControl ResetDevicePageControl;

        public void RenderUI()
        {
            // Without a JToken Tag no child is rendered or attached, so the three panels stay
            // empty.
            if (!(this.Tag is JToken jtk))
                return;

            // Each child gets the Tag before its own RenderUI runs, so all three render from the
            // same token; this one fills the 45-pixel table row.
            DeviceLogPageControl.Tag = jtk;
            DeviceLogPageControl.RenderUI();
            DeviceLogPageControl.Dock = DockStyle.Fill;
            DeviceLogPageControl.Margin = new Padding() { All = 0 };
            deviceLogPanel.Controls.Add(DeviceLogPageControl);

            // The restart and reset controls fill the two 130-pixel rows, each placed after a
            // 10-pixel spacer row.
            RestartDevicePageControl.Tag = jtk;
            RestartDevicePageControl.RenderUI();
            RestartDevicePageControl.Dock = DockStyle.Fill;
            RestartDevicePageControl.Margin = new Padding() { All = 0 };
            restartPanel.Controls.Add(RestartDevicePageControl);

            ResetDevicePageControl.Tag = jtk;
            ResetDevicePageControl.RenderUI();
            ResetDevicePageControl.Dock = DockStyle.Fill;
            ResetDevicePageControl.Margin = new Padding() { All = 0 };
            resetPanel.Controls.Add(ResetDevicePageControl);
        }

        public void CloseUI()
        {
            // Each field is nulled after closing, so a second CloseUI call closes nothing twice.
            if (DeviceLogPageControl != null)
            {
                DeviceLogPageControl.CloseUI();
                DeviceLogPageControl = null;
            }

            if (RestartDevicePageControl != null)
            {
                RestartDevicePageControl.CloseUI();
                RestartDevicePageControl = null;
            }

            if (ResetDevicePageControl != null)
            {
                ResetDevicePageControl.CloseUI();
                ResetDevicePageControl = null;
            }
        }

        public CI610DeviceControlAPageControl()
        {
            InitializeComponent();
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
