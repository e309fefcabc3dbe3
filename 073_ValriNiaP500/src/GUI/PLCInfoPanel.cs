/*
 * Shows device information from a JSON token in Tag in read-only boxes. RenderUI copies seven
 * string fields as they are and passes RunTime, a count of seconds, through ConvertSecondsToDay.
 * That method uses LanguageHelper for the unit words. CloseUI drops LanguageHelper, so any
 * RenderUI with a non-empty RunTime must run before it.
 */
using System;
using System.Linq;
using System.Text;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.GUI
{
    /// <summary>
    /// PLC信息显示面板
    /// </summary>
    public partial class PLCInfoPanel : UserControl, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        public PLCInfoPanel()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            JToken devInfo = this.Tag as JToken;
            if (devInfo != null)
            {
                string deviceType = devInfo.Value<string>("DeviceType");
                string name = devInfo.Value<string>("Name");
                string hardwareVersion = devInfo.Value<string>("HardwareVersion");
                string softwareVersion = devInfo.Value<string>("SoftwareVersion");
                string serialNumber = devInfo.Value<string>("SerialNumber");
                string softwareTime = devInfo.Value<string>("SoftwareTime");
                string currentTime = devInfo.Value<string>("CurrentTime");
                string runTime = devInfo.Value<string>("RunTime");

                deviceTypeTB.Text = deviceType;
                deviceNameTB.Text = name;
                hardwareVersionTB.Text = hardwareVersion;
                serialNumberTB.Text = serialNumber;
                softwareVersionTB.Text = softwareVersion;
                softwareBuildTimeTB.Text = softwareTime;
                currentTimeTB.Text = currentTime;
                // If RunTime is empty or missing, the conversion returns null, which leaves the
                // box empty.
                runTimeTB.Text = ConvertSecondsToDay(runTime);
            }
            else
            {
                deviceTypeTB.Text = "";
                deviceNameTB.Text = "";
                hardwareVersionTB.Text = "";
                serialNumberTB.Text = "";
                softwareVersionTB.Text = "";
                softwareBuildTimeTB.Text = "";
                currentTimeTB.Text = "";
                runTimeTB.Text = "";
            }
        }

        /// <summary>
        /// Splits a whole number of seconds into days, hours, minutes and seconds and joins each
        /// number to its translated unit word, with no spaces added. For example, 90061 / 86400
        /// gives 1 day with 3661 left; 3661 / 3600 gives 1 hour with 61 left; 61 gives 1 minute and
        /// 1 second. Null or empty input returns before LanguageHelper is used.
        /// </summary>
        private string ConvertSecondsToDay(string secondStr)
        {
            if (secondStr == null || secondStr.Length < 1)
                return null;

            string days = LanguageHelper.Translate("${P500.Info.Days}");
            string hours = LanguageHelper.Translate("${P500.Info.Hours}");
            string mins = LanguageHelper.Translate("${P500.Info.Minutes}");
            string secs = LanguageHelper.Translate("${P500.Info.Seconds}");

            // Int64.Parse throws on text that is not an integer. Since runTimeTB is filled last,
            // the other boxes already show their new values by then.
            long seconds = Int64.Parse(secondStr);
            long d = seconds / (24 * 3600);
            seconds = seconds - d * 3600 * 24;
            long hh = seconds / 3600;
            seconds = seconds - hh * 3600;
            long mm = seconds / 60;
            long ss = seconds % 60;

            StringBuilder sb = new StringBuilder();
            sb.Append(d.ToString());
            sb.Append(days);
            sb.Append(hh.ToString());
            sb.Append(hours);
            sb.Append(mm.ToString());
            sb.Append(mins);
            sb.Append(ss.ToString());
            sb.Append(secs);

            return sb.ToString();
        }
        /// <summary>
        /// 必须实现的方法
        /// </summary>
        public void CloseUI()
        {
            LanguageHelper = null;
        }
    }
}
