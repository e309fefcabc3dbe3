/*
 * Fills read-only text boxes with device details taken from a JToken stored in the form's Tag, and
 * opens configuration, channel-group and manage dialogs for the same device. Load pushes the form
 * onto the shared GUI stack service and then renders, and FormClosing pops it, so every shown form
 * adds and removes one stack entry. Each button handler resolves its dialog by name through
 * AppSession and hands on the same Tag.
 */
using ICSharpCode.SharpZipLib.Core;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using System.Windows.Forms;

namespace ValriNia.P700
{
    [AppUI(Names = new[] { "CI710InformationForm" }, Types = new[] { typeof(CI710InformationForm) })]
    public partial class CI710InformationForm : Form, IAppUI
    {
        // Used by all three button handlers to resolve dialog forms by name; CloseUI sets it to
        // null.
        [AppResource]
        public IAppSession AppSession;

        private static Logger log = LogManager.GetCurrentClassLogger();
        public CI710InformationForm()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // If Tag is not a JToken, the text boxes keep their current text; a missing key yields
            // null, which leaves that box empty.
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
                this.runTimeTB.Text = ConvertSecondsToDay(deviceInfo.Value<string>("RunTime"));
            }
        }

        // Splits a whole-second count into days, hours, minutes and seconds with translated unit
        // labels; null or empty input returns null, and non-numeric text makes long.Parse throw.
        private string ConvertSecondsToDay(string secondStr)
        {
            if (secondStr == null || secondStr.Length < 1)
            {
                return null;
            }
            else
            {
                long seconds = long.Parse(secondStr);
                // Example: 90061 seconds gives 1 day (86400), leaving 3661, which is 1 hour, 1
                // minute and 1 second.
                long day = seconds / 24 / 3600;
                seconds = seconds - day * 3600 * 24;
                long hour = seconds / 3600;
                seconds = seconds - hour * 3600;
                long min = seconds / 60;
                long second = seconds % 60;
                // The unit labels are looked up from the language helper on every call, so they
                // follow the current language.
                string dayStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Time.Days}");
                string hourStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Time.Hours}");
                string minStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Time.Minutes}");
                string secondStr1 = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Time.Seconds}");
                StringBuilder sb = new StringBuilder();
                sb.Append(day.ToString());
                sb.Append(dayStr);
                sb.Append(hour.ToString());
                sb.Append(hourStr);
                sb.Append(min.ToString());
                sb.Append(minStr);
                sb.Append(second.ToString());
                sb.Append(secondStr1);
                return sb.ToString();
            }
        }

        public void CloseUI()
        {
            this.AppSession = null;
        }
        #region Event handling
        private void CI710InformationForm_Load(object sender, EventArgs e)
        {
            // Pairs with the Pop in FormClosing; the stack top then serves as owner for the
            // configuration dialog.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);
            RenderUI();
        }

        private void CI710InformationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }
        private void configButton_Click(object sender, EventArgs e)
        {
            var configForm = this.AppSession.GetAppBean("CI710ConfigurationForm").GetValue<CI710ConfigurationForm>();
            configForm.Tag = this.Tag;
            // The owner is whatever window the GUI stack holds on top, not necessarily this form.
            configForm.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
        }

        private void channelGroupBtn_Click(object sender, EventArgs e)
        {
            ChannelGroupForm form = this.AppSession.GetAppBean("ChannelGroupForm").GetValue<ChannelGroupForm>();
            form.Tag = this.Tag;
            var deviceInfo = this.Tag as JToken;
            if (deviceInfo != null)
            {
                // Devices that are not the host get a read-only channel-group dialog.
                bool isHost = deviceInfo.Value<bool>("IsHost");
                if (!isHost)
                    form.ReadOnly = true;
            }
            form.ShowDialog(this);
        }

        private void manageBtn_Click(object sender, EventArgs e)
        {
            var manageForm = this.AppSession.GetAppBean("CI710ManageForm").GetValue<CI710ManageForm>();
            manageForm.Tag = this.Tag;
            manageForm.ShowDialog(this);
        }

        #endregion
    }
}
