/*
 * Shows PLC, network port, SIM and GPS details stacked in one scrolling flow layout, each in its
 * own group box. RenderUI splits the JSON device record found in Tag into one piece per child
 * panel and then renders all four; CloseUI closes them in the same order. The ScrollTo methods
 * bring one group box into view and are what DeviceDetailForm calls from its tree.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    [AppUI(Name = "DeviceInfoPanel", Type = typeof(DeviceInfoPanel))]
    public partial class DeviceInfoPanel : UserControl, IAppUI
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

        [AppInjection]
        public GPSInfoPanel GPSInfoPanel
        {
            get
            {
                return gpsInfoPanel;
            }
        }

        [AppInjection]
        public SIMInfoPanel SIMInfoPanel
        {
            get
            {
                return simInfoPanel;
            }
        }
        public DeviceInfoPanel()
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

        public void ScrollToSIMCardInfo()
        {
            flowLP.ScrollControlIntoView(simInfoGB);
        }

        public void ScrollToGPSInfo()
        {
            flowLP.ScrollControlIntoView(gpsGB);
        }

        public void RenderUI()
        {
            var deviceRef = Tag as JToken;
            if(deviceRef != null)
            {
                plcInfoPanel.Tag = deviceRef;
                // Port data goes on only when ETHList is a non-empty array; otherwise the port
                // panel keeps its earlier Tag.
                JToken ethItem = deviceRef["ETHList"];
                if(ethItem is JArray)
                {
                    if(((JArray)ethItem).Count > 0)
                    {
                        ethInfoGroupPanel.Tag = (JArray)ethItem;
                    }
                }

                // A missing SIM or GPS key gives null and leaves that panel's Tag as it was; a key
                // holding JSON null yields a JValue, not null, so it is passed on.
                JToken simItem = deviceRef["SIM"];
                if(simItem != null)
                {
                    simInfoPanel.Tag = simItem;
                }

                JToken gpsItem = deviceRef["GPS"];
                if(gpsItem != null)
                {
                    gpsInfoPanel.Tag = gpsItem;
                }
            }
            // All four children render even when Tag is not a JToken.
            this.plcInfoPanel.RenderUI();
            this.ethInfoGroupPanel.RenderUI();
            this.simInfoPanel.RenderUI();
            this.gpsInfoPanel.RenderUI();
        }

        public void CloseUI()
        {
            this.plcInfoPanel.CloseUI();
            this.ethInfoGroupPanel.CloseUI();
            this.simInfoPanel.CloseUI();
            this.gpsInfoPanel.CloseUI();
        }


    }
}
