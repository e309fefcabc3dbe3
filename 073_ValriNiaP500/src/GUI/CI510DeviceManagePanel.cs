/*
 * A user control that stacks four device sections (activation, firmware, log, reset) in a flow
 * panel and feeds each child panel from one JSON device record held in Tag. RenderUI hands the
 * record out first and then renders each child, CloseUI forwards to the same four children, and
 * the Scroll methods jump to one section.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    [AppUI(Name = "CI510DeviceManagePanel", Type = typeof(CI510DeviceManagePanel))]
    public partial class CI510DeviceManagePanel : UserControl, IAppUI
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        public CI510DeviceManagePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the designer-created child itself, so the caller and this control share one
        /// instance.
        /// </summary>
        [AppInjection]
        public ActivationManagePanel ActivationManagePanel { get { return productActManagePanel; } }

        [AppInjection]
        public FirmwareManagePanel FirmwareManagePanel { get { return firmwareVersionManagePanel; } }

        [AppInjection]
        public DeviceResetManagePanel DeviceResetManagePanel { get { return deviceResetManagePanel; } }

        [AppInjection]
        public DeviceLogManagePanel DeviceLogManagePanel { get { return deviceLogManagePanel; } }

        /// <summary>
        /// Scrolls flowLP rather than this control, because the group boxes are children of the
        /// flow panel.
        /// </summary>
        public void ScrollToProductAct()
        {
            flowLP.ScrollControlIntoView(productActGB);
        }

        public void ScrollToFirmwareUpdate()
        {
            flowLP.ScrollControlIntoView(firmwareUpdateGB);
        }

        public void ScrollToDeviceReset()
        {
            flowLP.ScrollControlIntoView(deviceResetGB);
        }

        public void ScrollToDeviceLog()
        {
            flowLP.ScrollControlIntoView(deviceLogGB);
        }

        #region AppUI

        public void RenderUI()
        {
            var deviceInfo = Tag as JToken;
            if (deviceInfo != null)
            {
                // Activation is edited in place, so the caller's JSON record is changed as well.
                var activation = deviceInfo["Activation"];
                if (activation != null)
                {
                    // Top-level NetworkCardId and IPAddress are copied into Activation and
                    // overwrite any entries with the same names there.
                    var networkCardId = deviceInfo.Value<string>("NetworkCardId");
                    var ipAddress = deviceInfo.Value<string>("IPAddress");
                    activation["NetworkCardId"] = networkCardId;
                    activation["IPAddress"] = ipAddress;

                    //配置设备
                    productActManagePanel.Tag = activation;
                }
                // The other three panels receive the whole record, not the Activation part.
                firmwareVersionManagePanel.Tag = deviceInfo;
                deviceResetManagePanel.Tag = deviceInfo;
                deviceLogManagePanel.Tag = deviceInfo;
            }
            // Runs even when Tag is not a JToken; the children then render with whatever Tag they
            // already held.
            productActManagePanel.RenderUI();
            firmwareVersionManagePanel.RenderUI();
            deviceResetManagePanel.RenderUI();
            deviceLogManagePanel.RenderUI();
        }

        public void CloseUI()
        {
            // Closes the children in the same order they were rendered.
            productActManagePanel.CloseUI();
            firmwareVersionManagePanel.CloseUI();
            deviceResetManagePanel.CloseUI();
            deviceLogManagePanel.CloseUI();
        }

        #endregion
    }
}
