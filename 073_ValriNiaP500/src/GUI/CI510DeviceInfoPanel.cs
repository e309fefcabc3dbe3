/*
 * Shows a device's PLC details and its network port list in one scrolling flow layout, fed from a
 * JSON device record placed in Tag before RenderUI is called. RenderUI hands the record to the PLC
 * panel and the ETHList array to the port panel, shrinks the port area when DeviceType is CI510,
 * then renders both children; CloseUI closes both.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    [AppUI(Name = "CI510DeviceInfoPanel", Type = typeof(CI510DeviceInfoPanel))]
    public partial class CI510DeviceInfoPanel : UserControl, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppInjection]
        public PLCInfoPanel PLCInfoPanel
        {
            get
            {
                return plcInfoPanel;
            }
        }

        public CI510DeviceInfoPanel()
        {
            InitializeComponent();
        }

        public void ScrollToPLCInfo()
        {
            flowLP.ScrollControlIntoView(plcInfoGB);
        }

        public void ScrollToETHInfo()
        {
            flowLP.ScrollControlIntoView(ethInfoGB);
        }

        public void RenderUI()
        {
            var deviceRef = Tag as JToken;
            if (deviceRef != null)
            {
                plcInfoPanel.Tag = deviceRef;
                String deviceType = "";
                // Value returns null when DeviceType is absent, which the IsNullOrEmpty check
                // turns into no resize.
                deviceType = deviceRef.Value<String>("DeviceType");
                if (!String.IsNullOrEmpty(deviceType))
                {
                    if (deviceType == "CI510")
                    {
                        // Halves the group box's current height, e.g. 400 becomes 200, and fixes
                        // the inner panel at 170 pixels; the height is read from the box as it
                        // stands, so each call halves it again.
                        ethInfoGB.Size = new Size(ethInfoGB.Size.Width, ethInfoGB.Size.Height / 2);
                        ethInfoGroupPanel.Size = new Size(ethInfoGroupPanel.Size.Width, 170);
                    }
                }
                // The port panel's Tag is set only for a non-empty array; otherwise it keeps
                // whatever Tag it already had.
                JToken ethItem = deviceRef["ETHList"];
                if (ethItem is JArray)
                {
                    if (((JArray)ethItem).Count > 0)
                    {
                        ethInfoGroupPanel.Tag = (JArray)ethItem;
                    }
                }
            }
            // Both children render even when Tag holds no JToken, using whatever Tags they already
            // carry.
            this.plcInfoPanel.RenderUI();
            this.ethInfoGroupPanel.RenderUI();
        }

        public void CloseUI()
        {
            this.plcInfoPanel.CloseUI();
            this.ethInfoGroupPanel.CloseUI();

        }
    }
}
