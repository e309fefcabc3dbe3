/*
 * Shows details of one device whose JSON parameter, holding an IPAddress, is set in Tag. RenderUI
 * fetches the details on a worker thread through ServerClient, loads translated captions, then
 * hops to the UI thread with GUIStack.RootGUI.BeginInvoke to fill the controls in RenderDetail.
 * The two buttons send a name update and a time synchronisation the same way. The code reads each
 * callback's result right after Request() returns, so it expects Success or Error to have run by
 * then. CloseUI clears the injected references, and the worker threads check GUIStack and
 * LanguageHelper for null before touching the UI.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using Nunycode;
using System;
using System.Text;

namespace ValriNia.P600.GUI
{
    [AppUI(Name = "PU620DeviceDetailAPageControl", Type = typeof(PU620DeviceDetailAPageControl))]
    [System.ComponentModel.ToolboxItem(false)]
    public partial class PU620DeviceDetailAPageControl : System.Windows.Forms.UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Injected through the AppResource attribute; used by every remote request on this page.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Re-entry guard for the three handlers: set on entry and cleared on every exit path, so a
        /// handler that fires while another is running returns without doing anything.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// These translated captions stay null until RenderUI's worker loads them, so a message box
        /// shown before the details arrive has empty text.
        /// </summary>
        private string DaysText;
        private string HoursText;
        private string MinutesText;
        private string SecondsText;
        private string ErrorText;
        private string DeviceNameNULL;
        private string DeviceNameTooLongNULL;

        public void RenderUI()
        {
            // Nothing renders unless Tag is a JToken with a non-empty IPAddress.
            if (!(Tag is JToken parameter))
            {
                return;
            }
            var ipAddress = parameter.Value<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                return;
            }
            // The request runs off the UI thread so the page stays responsive while it waits.
            new System.Threading.Thread(() =>
            {
                log.Debug("调用远程任务模块获取设备详情");
                JToken detailJToken = null;
                ServerClient
                    .CreateRequest("/Remoter/PU620/GetDeviceDetail", ipAddress)
                    .Success((detailObject) =>
                    {
                        log.Debug("远程任务模块成功获取设备详情");
                        detailJToken = detailObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "远程任务模块未能成功获取设备详情");
                    })
                    .Request();
                // Still null if Error ran or if the Success payload was not a JToken.
                if (detailJToken == null)
                {
                    log.Error("无法获取设备详情");
                    return;
                }
                // Copied into locals once, because CloseUI may null the fields while this thread
                // runs.
                var languageHelper = this.LanguageHelper;
                var guiStack = this.GUIStack;
                if (languageHelper == null || guiStack == null)
                {
                    return;
                }
                // Loaded before the BeginInvoke, so RenderDetail already has the unit captions
                // when it formats the running time.
                this.DaysText = languageHelper.Translate("${P600.Time.Days}");
                this.HoursText = languageHelper.Translate("${P600.Time.Hours}");
                this.MinutesText = languageHelper.Translate("${P600.Time.Minutes}");
                this.SecondsText = languageHelper.Translate("${P600.Time.Seconds}");
                this.ErrorText = languageHelper.Translate("${P600.MessageType.Error}");
                this.DeviceNameNULL = languageHelper.Translate("${P600.GUI.Device.Detail.DeviceNameNULL}");
                this.DeviceNameTooLongNULL = languageHelper.Translate("${P600.GUI.Device.Detail.DeviceNameTooLong}");
                // The controls must be updated on the UI thread; suspending layout makes all ten
                // assignments cost a single layout pass.
                guiStack.RootGUI.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    SuspendLayout();
                    RenderDetail(detailJToken);
                    ResumeLayout(true);
                }));
            }).Start();
        }

        /// <summary>
        /// Threads still running stop at their null checks on GUIStack or LanguageHelper instead of
        /// touching the closed page.
        /// </summary>
        public void CloseUI()
        {
            this.ServerClient = null;
            this.GUIStack = null;
            this.LanguageHelper = null;
        }

        public PU620DeviceDetailAPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A key that is absent from the detail object leaves its string box empty, because the
        /// string value comes back null.
        /// </summary>
        private void RenderDetail(JToken param)
        {
            if (param is null)
            {
                return;
            }
            string deviceType = param.Value<string>("DeviceType");
            string deviceName = param.Value<string>("DeviceName");
            string hardwareVersion = param.Value<string>("HardwareVersion");
            string softwareVersion = param.Value<string>("SoftwareVersion");
            string softwareBuildTime = param.Value<string>("SoftwareBuildTime");
            string serialNumber = param.Value<string>("SerialNumber");
            var runningTime = param.Value<long>("RunningTime");
            var systemTime = param.Value<long>("SystemTime");
            var devicePosition = param.Value<string>("DevicePosition");
            var partNumber = param.Value<string>("PartNumber");

            deviceTypeTB.Text = deviceType;
            deviceNameTB.Text = deviceName;
            hardwareVersionTB.Text = hardwareVersion;
            softwareVersionTB.Text = softwareVersion;
            softwareBuildTimeTB.Text = softwareBuildTime;
            serialNumberTB.Text = serialNumber;

            // The long is taken as 100 ns ticks: 36,610,000,000 ticks is 3661 s, which gives Days
            // 0, Hours 1, Minutes 1, Seconds 1. The caption then reads "0", DaysText, "1",
            // HoursText, "1", MinutesText, "1", SecondsText.
            TimeSpan span = new TimeSpan(runningTime);
            int days = span.Days;
            int hours = span.Hours;
            int minutes = span.Minutes;
            int seconds = span.Seconds;
            var stringBulider = new StringBuilder();
            stringBulider.Append(days.ToString());
            stringBulider.Append(this.DaysText);
            stringBulider.Append(hours.ToString());
            stringBulider.Append(this.HoursText);
            stringBulider.Append(minutes.ToString());
            stringBulider.Append(this.MinutesText);
            stringBulider.Append(seconds.ToString());
            stringBulider.Append(this.SecondsText);
            string runningTimeCaption = stringBulider.ToString();
            this.runningTimeTB.Text = runningTimeCaption;

            // FromBinary reads the DateTimeKind from the top two bits and the ticks from the rest.
            // In the format, "/" is the culture's date separator and HH is a 24-hour clock.
            DateTime date = DateTime.FromBinary(systemTime);
            var systemTimeCaption = date.ToString("yyyy/MM/dd HH:mm:ss");
            this.systemTimeTB.Text = systemTimeCaption;

            this.devicePositionTB.Text = devicePosition;
            this.partNumberTB.Text = partNumber;
        }

        /// <summary>
        /// Sends the trimmed name only if it has 1 to 32 characters; the outcome is only logged,
        /// and the page is not refreshed.
        /// </summary>
        private void updateDeviceNameBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                if (!(Tag is JToken deviceDetailParam))
                {
                    ShieldEvent = false;
                    return;
                }
                var ipAddress = deviceDetailParam.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddress))
                {
                    ShieldEvent = false;
                    return;
                }
                var deviceName = this.deviceNameTB.Text.Trim();
                if (string.IsNullOrEmpty(deviceName))
                {
                    // The window on top of GUIStack owns the box, so it stays modal over the
                    // current screen.
                    System.Windows.Forms.MessageBox.Show(this.GUIStack.Peek(), this.DeviceNameNULL, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }
                var deviceNameLength = deviceName.Length;
                // Counts UTF-16 characters of the raw text, whereas deviceNameTB_TextChanged
                // counts the Punycode form, which is longer for non-ASCII names. A name can
                // therefore pass here after a warning there.
                if (deviceNameLength > 32)
                {
                    System.Windows.Forms.MessageBox.Show(this.GUIStack.Peek(), this.DeviceNameTooLongNULL, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }

                log.Debug("调用远程任务模块修改设备名称");
                var updateNameParam = new JObject();
                updateNameParam["IPAddress"] = ipAddress;
                updateNameParam["DeviceName"] = deviceName;
                new System.Threading.Thread(() =>
                {
                    ServerClient
                        .CreateRequest("/Remoter/PU620/UpdateDeviceName", updateNameParam)
                        .Success((_) =>
                        {
                            log.Debug("远程任务模块成功修改设备名称");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功修改设备名称");
                        })
                        .Request();
                }).Start();
                // Cleared as soon as the thread starts, not when the request finishes, so a second
                // click can send another request while the first is pending.
                ShieldEvent = false;
            }
        }

        private void ntpBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                if (!(Tag is JToken deviceDetailParam))
                {
                    ShieldEvent = false;
                    return;
                }
                var ipAddress = deviceDetailParam.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddress))
                {
                    ShieldEvent = false;
                    return;
                }
                log.Debug("调用远程任务模块时间同步");
                new System.Threading.Thread(() =>
                {
                    // 0 marks failure: it stays 0 if Error ran, and a successful result of exactly
                    // 0 is also treated as a failure.
                    var systemTime = 0L;
                    ServerClient
                        .CreateRequest("/Remoter/TSNMP/NTP/PU620/Startup", ipAddress)
                        .Success((systemTimeObject) =>
                        {
                            log.Debug("远程任务模块成功时间同步");
                            // A direct cast, so the result object must be a boxed long.
                            systemTime = (long)systemTimeObject;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功时间同步");
                        })
                        .Request();
                    if (systemTime == 0L)
                    {
                        log.Error("未能成功进行时间同步");
                        return;
                    }
                    DateTime date = DateTime.FromBinary(systemTime);
                    var systemTimeCaption = date.ToString("yyyy/MM/dd HH:mm:ss");
                    var guiStack = this.GUIStack;
                    if (guiStack == null)
                    {
                        return;
                    }
                    // The text box may only be set on the UI thread.
                    guiStack.RootGUI.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        systemTimeTB.Text = systemTimeCaption;
                    }));
                }).Start();
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Fires on every edit and also when RenderDetail assigns the loaded name. It only warns
        /// when the name is too long and never changes the text.
        /// </summary>
        private void deviceNameTB_TextChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                this.ShieldEvent = true;

                var text = this.deviceNameTB.Text.Trim();
                if (string.IsNullOrEmpty(text))
                {
                    this.ShieldEvent = false;
                    return;
                }
                // Nunycode's ASCII form of the text; the 32 limit is checked against this encoded
                // length.
                var punycode = Punycode.ToAscii(text);
                if (string.IsNullOrEmpty(punycode))
                {
                    this.ShieldEvent = false;
                    return;
                }
                var unicodeLength = punycode.Length;
                if (unicodeLength > 32)
                {
                    System.Windows.Forms.MessageBox.Show(this.GUIStack.Peek(), this.DeviceNameTooLongNULL, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                this.ShieldEvent = false;
            }
        }
    }
}
