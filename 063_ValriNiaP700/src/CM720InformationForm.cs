/*
 * Shows read-only device details taken from a JSON token stored in the form's Tag, and opens
 * configuration and management dialogs for the same device. When the form loads, it pushes itself
 * onto the application's "GUIStack" service and then fills the text boxes. When it closes, it pops
 * that stack, so the load and close handlers must stay paired. Both button handlers fetch a form
 * through AppSession and give it this form's Tag, so AppSession must be set before either button
 * is clicked.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using System.Threading;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;

namespace ValriNia.P700
{
     [AppUI(Names = new [] { "CM720InformationForm" }, Types = new[] { typeof(CM720InformationForm)})]
    public partial class CM720InformationForm : Form, IAppUI
    {
        [AppResource]
        public IAppSession AppSession;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public CM720InformationForm()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
        }

        public void CloseUI()
        {
            // The button handlers dereference AppSession, so they need it assigned again after
            // this call.
            AppSession = null;
        }

        private void CM720InformationForm_Load(object sender, EventArgs e)
        {
            // The push happens before Fill, so this form is on top of the stack that
            // configButton_Click peeks for its dialog owner.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);
            Fill();
        }

        /// <summary>
        /// convert seconds to day hour minute second.
        /// </summary>
        private string ConvertSecondsToDay(string secondStr)
        {
            if (secondStr == null || secondStr.Length < 1)
                return null;
            // Only null or empty input returns null; non-numeric text makes Int64.Parse throw.
            // Example: 90061 gives 1 day, leaving 3661, which gives 1 hour, leaving 61, which
            // gives 1 minute and 1 second.
            long seconds = Int64.Parse(secondStr);
            long day = seconds / 86400;
            seconds -= day * 60 * 60 * 24;
            long hour = seconds / 3600;
            seconds -= hour * 3600;
            long minute = seconds / 60;
            long second = seconds % 60;
            string dayStr = " Day(s) ";
            string hourStr = " Hour(s) ";
            string minuteStr = " Minute(s) ";
            string seccondStr = " Second(s)";
            // Only the zh-CN UI culture gets Chinese unit words; every other culture gets the
            // English ones.
            if (Thread.CurrentThread.CurrentUICulture.Name == "zh-CN")
            {
                dayStr = "天";
                hourStr = "时";
                minuteStr = "分";
                seccondStr = "秒";
            }
            StringBuilder builder = new StringBuilder();
            builder.Append(day.ToString());
            builder.Append(dayStr);
            builder.Append(hour.ToString());
            builder.Append(hourStr);
            builder.Append(minute.ToString());
            builder.Append(minuteStr);
            builder.Append(second.ToString());
            builder.Append(seccondStr);

            return builder.ToString();
        }

        private void Fill()
        {
            // If Tag is not a JToken, nothing is filled and the boxes keep their designer text.
            JToken deviceInfo = Tag as JToken;
            if (deviceInfo != null)
            { 
                this.deviceTypeTB.Text = deviceInfo.Value<string>("DeviceType");
                this.deviceNameTB.Text = deviceInfo.Value<string>("Name");
                this.hardwareVersionTB.Text = deviceInfo.Value<string>("HardwareVersion");
                this.serialNumberTB.Text = deviceInfo.Value<string>("SerialNumber");
                this.softwareVersionTB.Text = deviceInfo.Value<string>("SoftwareVersion");
                this.softwareBuildTimeTB.Text = deviceInfo.Value<string>("SoftwareBuildTime");
                this.currentTimeTB.Text = deviceInfo.Value<string>("CurrentTime");
                // RunTime is read as a string count of seconds and shown as days, hours, minutes
                // and seconds.
                this.runTimeTB.Text = ConvertSecondsToDay(deviceInfo.Value<string>("RunTime"));
            }
        }

        private void CM720InformationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }

        private void configButton_Click(object sender, EventArgs e)
        {
            CM720ConfigurationForm form = AppSession.GetAppBean("CM720ConfigurationForm").GetValue<CM720ConfigurationForm>();
            form.Tag = this.Tag;

            // The owner is the stack's top form, while manageBtn_Click uses this form directly.
            form.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
        }

        private void manageBtn_Click(object sender, EventArgs e)
        {
            CM720ManageForm form = AppSession.GetAppBean("CM720ManageForm").GetValue<CM720ManageForm>();
            form.Tag = this.Tag;

            form.ShowDialog(this);
        }
    }
}
