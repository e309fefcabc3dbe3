/*
 * Shows a device's GPS state, position, satellite count, accuracy and altitude as read-only text.
 * RenderUI reads these values from the JToken in Tag and uses LanguageHelper only for the enabled
 * and disabled labels.
 */
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.GUI
{
    public partial class GPSInfoPanel : UserControl, IAppUI

    {
        [AppResource(nameof(LanguageHelper))]
        public TorvoLin.ILanguageHelper LanguageHelper;

        public GPSInfoPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this after Tag is set and LanguageHelper is filled, because both labels are
        /// translated before any field is read.
        /// </summary>
        public void RenderUI()
        {
            JToken json = this.Tag as JToken;
            if (json != null)
            {
                string gpsEnable = LanguageHelper.Translate("${P500.GPS.Enable}");
                string gpsDisable = LanguageHelper.Translate("${P500.GPS.Disable}");
                string status = json.Value<string>("Status");
                string longitude = json.Value<string>("Longitude");
                string latitude = json.Value<string>("Latitude");
                string satelliteNumber = json.Value<string>("SatelliteNumber");
                string accuracy = json.Value<string>("Accuracy");
                string altitude = json.Value<string>("Altitude");

                // Only the exact string "1" counts as enabled; any other value, or a missing
                // Status, shows the disabled text.
                if (status == "1")
                {
                    gpsEnableTB.Text = gpsEnable;
                }
                else
                {
                    gpsEnableTB.Text = gpsDisable;
                }
                longitudeTB.Text = longitude;
                latitudeTB.Text = latitude;
                satelliteNumberTB.Text = satelliteNumber;
                accuracyTB.Text = accuracy;
                altitudeTB.Text = altitude;
            }
            else
            {
                // Without a JToken in Tag, every box is cleared.
                gpsEnableTB.Text = "";
                longitudeTB.Text = "";
                latitudeTB.Text = "";
                satelliteNumberTB.Text = "";
                accuracyTB.Text = "";
                altitudeTB.Text = "";
            }
        }

        /// <summary>
        /// Clears LanguageHelper, so RenderUI with a JToken in Tag expects not to be called after
        /// this.
        /// </summary>
        public void CloseUI()
        {
            LanguageHelper = null;
        }
    }
}
