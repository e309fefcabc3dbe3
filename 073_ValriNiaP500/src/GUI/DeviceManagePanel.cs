/*
 * A user control that stacks five device sections (VPN, activation, firmware, log, reset) in a
 * flow panel and feeds each child panel from one JSON device record held in Tag. RenderUI assigns
 * every child's Tag first and only then renders each child, so each child sees its data. CloseUI
 * forwards to the same five children, and the Scroll methods jump the flow panel to one section.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    [AppUI(Name = "DeviceManagePanel", Type = typeof(DeviceManagePanel))]
    public partial class DeviceManagePanel : UserControl, IAppUI
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        public DeviceManagePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the designer-created child itself, so the caller and this control share one
        /// instance.
        /// </summary>
        [AppInjection]
        public VPNManagePanel VPNManagePanel { get { return vpnActManagePanel; } }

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
        public void ScrollToVPNAct()
        {
            flowLP.ScrollControlIntoView(vpnActGB);
        }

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
                // The VPN panel gets the whole record before Activation is modified, but because
                // it is the same object it also sees the merged fields.
                vpnActManagePanel.Tag = deviceInfo;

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
                firmwareVersionManagePanel.Tag = deviceInfo;
                deviceResetManagePanel.Tag = deviceInfo;
                deviceLogManagePanel.Tag = deviceInfo;
            }
            // Runs even when Tag is not a JToken; the children then render with whatever Tag they
            // already held.
            vpnActManagePanel.RenderUI();
            productActManagePanel.RenderUI();
            firmwareVersionManagePanel.RenderUI();
            deviceResetManagePanel.RenderUI();
            deviceLogManagePanel.RenderUI();
        }

        public void CloseUI()
        {
            // Closes the children in the same order they were rendered.
            vpnActManagePanel.CloseUI();
            productActManagePanel.CloseUI();
            firmwareVersionManagePanel.CloseUI();
            deviceResetManagePanel.CloseUI();
            deviceLogManagePanel.CloseUI();
        }

        #endregion
    }
}
