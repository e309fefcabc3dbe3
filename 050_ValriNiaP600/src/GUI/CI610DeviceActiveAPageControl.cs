/*
 * Shows a device's activation status and sends an activation code for it, using the JToken in Tag
 * for the device's IPAddress. RenderUI starts a worker thread that asks the event server for the
 * status, loads the translated texts into fields, and then queues RenderStatus onto the UI thread
 * through GUIStack.RootGUI.BeginInvoke. okBtn_Click sends the trimmed code the same way and
 * renders the returned status with the same method. The translated texts are set only by
 * RenderUI's thread, so it must have run before a click can show the empty-code message.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    [AppUI(Name = "CI610DeviceActiveAPageControl", Type = typeof(CI610DeviceActiveAPageControl))]
    public partial class CI610DeviceActiveAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These resources are never assigned here except to null in CloseUI, so they must be set
        /// from outside before RenderUI or a click runs.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Guards RenderUI and okBtn_Click, but only for their synchronous checks and thread start:
        /// it is cleared once the thread starts, not when the request ends.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Written on the worker thread in RenderUI and read by RenderStatus on the UI thread and
        /// by okBtn_Click.
        /// </summary>
        private string DaysText;
        private string HoursText;
        private string MinutesText;
        private string SecondsText;

        private string TrialText;
        private string ActivateText;
        private string OverdueText;
        private string PerpetualText;
        private string DisableText;

        private string ErrorText;
        private string CodeNULLText;

        public CI610DeviceActiveAPageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            ShieldEvent = true;

            // Without a JToken Tag holding a non-empty IPAddress, nothing is requested and the
            // fields keep their current text.
            if (!(Tag is JToken jToken))
                goto Return;
            var ipAddress = jToken.Value<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
                goto Return;

            // The request and the translations run off the UI thread, and controls are touched
            // only through the BeginInvoke below.
            var thread = new Thread(() =>
            {
                log.Debug("调用远程模块获取设备的激活状态");
                JToken statusJToken = null;
                JToken param = new JObject();
                {
                    param["IPAddress"] = ipAddress;
                    // ShowUI is sent with the status request only, not with the activation
                    // request.
                    param["ShowUI"] = true;
                }
                ServerClient.CreateRequest("/Remoter/Device/Active/CI610/GetStatus", param)
                .Success(statusObject =>
                {
                    log.Debug("远程模块成功获取设备的激活状态");
                    statusJToken = statusObject as JToken;
                })
                .Error(ex =>
                {
                    // On failure statusJToken stays null, so RenderStatus shows the disabled text
                    // and turns the button off.
                    log.Error(ex, "远程模块未能成功获取设备的激活状态");
                })
                .Request();

                DaysText = LanguageHelper.Translate("${P600.Time.Days}");
                HoursText = LanguageHelper.Translate("${P600.Time.Hours}");
                MinutesText = LanguageHelper.Translate("${P600.Time.Minutes}");
                SecondsText = LanguageHelper.Translate("${P600.Time.Seconds}");

                TrialText = LanguageHelper.Translate("${P600.GUI.Device.Active.Trial}");
                ActivateText = LanguageHelper.Translate("${P600.GUI.Device.Active.Activate}");
                OverdueText = LanguageHelper.Translate("${P600.GUI.Device.Active.Overdue}");
                PerpetualText = LanguageHelper.Translate("${P600.GUI.Device.Active.Perpetual}");
                DisableText = LanguageHelper.Translate("${P600.GUI.Device.Active.Disable}");

                ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");
                CodeNULLText = LanguageHelper.Translate("${P600.GUI.Device.Active.CodeNULL}");

                // BeginInvoke only queues the call, so the thread ends without waiting for the
                // controls to update.
                GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                {
                    RenderStatus(statusJToken);
                }));
            });
            thread.Start();

        Return:
            ShieldEvent = false;
        }

        /// <summary>
        /// Drops the injected resources; the methods here use them without null checks.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        private void RenderStatus(JToken param)
        {
            // A null status comes from a failed request or a result that is not a JToken; this is
            // the only place okBtn.Enabled is set.
            if (param == null)
            {
                statusTB.Text = DisableText;
                activeTimeTB.Text = null;
                expirationTimeTB.Text = null;
                remainingTimeTB.Text = null;
                okBtn.Enabled = false;
            }
            else
            {
                var status = param.Value<string>("Status");
                string statusText = null;
                // Any status outside the four listed, including "Unenabled" and a missing value,
                // shows the disabled text.
                switch (status)
                {
                    case "Trial":
                        statusText = TrialText;
                        break;
                    case "Activate":
                        statusText = ActivateText;
                        break;
                    case "Overdue":
                        statusText = OverdueText;
                        break;
                    case "Perpetual":
                        statusText = PerpetualText;
                        break;
                    default:
                        statusText = DisableText;
                        break;
                }
                statusTB.Text = statusText;
                // For "Unenabled" the time fields are emptied and no time values are read from the
                // status.
                if (status == "Unenabled")
                {
                    activeTimeTB.Text = null;
                    expirationTimeTB.Text = null;
                    remainingTimeTB.Text = null;
                    return;
                }

                // ActiveTime and ExpirationTime hold DateTime.ToBinary values, shown as 24-hour
                // local-style text without a time zone.
                var activeTimeBinary = param.Value<Int64>("ActiveTime");
                var activeTimeDateTime = DateTime.FromBinary(activeTimeBinary);
                var activeTimeText = activeTimeDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                activeTimeTB.Text = activeTimeText;

                var expirationTimeBinary = param.Value<Int64>("ExpirationTime");
                var expirationTimeDateTime = DateTime.FromBinary(expirationTimeBinary);
                var expirationTimeText = expirationTimeDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                expirationTimeTB.Text = expirationTimeText;

                // RemainingTime is a tick count. For example, 900610000000 ticks are 90061
                // seconds, giving 1 day, 1 hour, 1 minute and 1 second, so the text is "1"
                // DaysText "1" HoursText "1" MinutesText "1" SecondsText. The numbers are not
                // zero-padded, and a negative span gives negative parts.
                var remainingTimeTicks = param.Value<Int64>("RemainingTime");
                TimeSpan remainingTimeSpan = new TimeSpan(remainingTimeTicks);
                var stringBuilder = new StringBuilder();
                stringBuilder.Append(remainingTimeSpan.Days.ToString());
                stringBuilder.Append(DaysText);
                stringBuilder.Append(remainingTimeSpan.Hours.ToString());
                stringBuilder.Append(HoursText);
                stringBuilder.Append(remainingTimeSpan.Minutes.ToString());
                stringBuilder.Append(MinutesText);
                stringBuilder.Append(remainingTimeSpan.Seconds.ToString());
                stringBuilder.Append(SecondsText);
                var remainingTimeText = stringBuilder.ToString();
                remainingTimeTB.Text = remainingTimeText;
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
                return;
            ShieldEvent = true;

            if (!(Tag is JToken jToken))
                goto Return;
            var ipAddress = jToken.Value<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
                goto Return;
            // Surrounding spaces are trimmed, so a code made only of spaces counts as empty.
            var code = codeTB.Text.Trim();
            if (string.IsNullOrEmpty(code))
            {
                // The message box is owned by the top GUI from GUIStack.Peek(), and its texts are
                // null until RenderUI's thread has set them.
                MessageBox.Show(GUIStack.Peek(), CodeNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                goto Return;
            }
            var thread = new Thread(() =>
            {
                log.Debug("调用远程任务模块激活设备");
                JToken statusJToken = null;
                JToken param = new JObject();
                {
                    param["IPAddress"] = ipAddress;
                    param["Code"] = code;
                }
                // The activation reply is read with the same layout as the status reply, so both
                // go through RenderStatus.
                ServerClient.CreateRequest("/Remoter/Device/CI610/Activate", param)
                .Success(statusObject =>
                {
                    log.Debug("远程任务模块成功激活设备");
                    statusJToken = statusObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "远程任务模块未能成功激活设备");
                })
                .Request();
                GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                {
                    RenderStatus(statusJToken);
                }));
            });
            thread.Start();

        Return:
            ShieldEvent = false;
        }
    }
}
