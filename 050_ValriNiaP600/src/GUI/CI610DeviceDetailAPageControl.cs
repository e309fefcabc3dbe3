/*
 * Shows the details of one device, whose IP address comes from the JToken in Tag, and lets the
 * user rename the device or start a time sync. RenderUI fetches the detail object on a background
 * thread through the injected ServerClient and resolves translated texts through LanguageHelper.
 * It then posts to the UI thread with GUIStack.RootGUI.BeginInvoke, where RenderDetail fills the
 * read-only boxes. The button and name-box handlers check input on the UI thread and send requests
 * from new threads, and the NTP handler writes the returned time back the same way. The translated
 * strings are shared state filled by RenderUI and read by the handlers, and CloseUI drops the
 * injected references.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using NLog;
using Nunycode;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false)]
    [AppUIAttribute(Name = "CI610DeviceDetailAPageControl", Type = typeof(CI610DeviceDetailAPageControl))]
    public partial class CI610DeviceDetailAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set by the app framework through the AppResource attributes. All three are used without
        /// null checks, so they must be set before RenderUI or any handler runs. CloseUI clears
        /// them.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Re-entry guard shared by all three event handlers; each returns at once while another
        /// handler's synchronous part is still running.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// Translated texts, set on the worker thread in RenderUI only after a detail fetch
        /// succeeds. Until then they are null, including the texts the name checks pass to
        /// MessageBox.
        /// </summary>
        private String DaysText;
        private String HoursText;
        private String MinutesText;
        private String SecondsText;
        private String ErrorText;
        private String DeviceNameNULL;
        private String DeviceNameTooLongNULL;

        public void RenderUI()
        {
            // Tag must hold a JToken with an IPAddress string. Any other Tag, or a missing or
            // empty address, leaves the page blank and reports no error.
            if (!(Tag is JToken param))
            {
                return;
            }

            var ipAddress = param.Value<string>("IPAddress");

            if (string.IsNullOrEmpty(ipAddress))
            {
                return;
            }

            // Copied to locals so the worker thread keeps its references even if CloseUI nulls the
            // fields meanwhile.
            var serverClient = ServerClient;
            var languageHelper = LanguageHelper;
            var guiStack = GUIStack;

            new Thread(() =>
            {
                log.Debug("调用远程任务模块获取设备详情");

                JToken detailJToken = null;

                serverClient.CreateRequest("/Remoter/CI610/GetDeviceDetail", ipAddress)
                            .Success(detailObject =>
                            {
                                log.Debug("远程任务模块成功获取设备详情");

                                detailJToken = detailObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "远程任务模块未能成功获取设备详情");
                            })
                            .Request();

                // detailJToken is read right after Request() returns. If the Success callback has
                // not set it by then, or the request failed, the page is left unfilled.
                if (detailJToken == null)
                {
                    log.Error("无法获取设备详情");

                    return;
                }

                DaysText = languageHelper.Translate("${P600.Time.Days}");
                HoursText = languageHelper.Translate("${P600.Time.Hours}");
                MinutesText = languageHelper.Translate("${P600.Time.Minutes}");
                SecondsText = languageHelper.Translate("${P600.Time.Seconds}");
                ErrorText = languageHelper.Translate("${P600.MessageType.Error}");
                DeviceNameNULL = languageHelper.Translate("${P600.GUI.Device.Detail.DeviceNameNULL}");
                DeviceNameTooLongNULL = languageHelper.Translate("${P600.GUI.Device.Detail.DeviceNameTooLong}");

                // Control updates must run on the UI thread, so they are posted to RootGUI.
                // SuspendLayout and ResumeLayout(true) apply all the text changes with one layout
                // pass.
                guiStack.RootGUI.BeginInvoke((MethodInvoker)(() =>
                {
                    SuspendLayout();

                    RenderDetail(detailJToken);

                    ResumeLayout(true);
                }));
            }).Start();
        }

        /// <summary>
        /// 渲染设备详情
        /// </summary>
        /// <param name="param">设备详情</param>
        void RenderDetail(JToken param)
        {
            if (param == null)
            {
                return;
            }

            var deviceType       = param.Value<string>("DeviceType");
            var deviceName       = param.Value<string>("DeviceName");
            var hardwareVersion  = param.Value<string>("HardwareVersion");
            var softwareVersion  = param.Value<string>("SoftwareVersion");
            var softwareBuildTime = param.Value<string>("SoftwareBuildTime");
            var serialNumber     = param.Value<string>("SerialNumber");
            // Both times are longs: RunningTime is read as TimeSpan ticks and SystemTime as the
            // DateTime.ToBinary form.
            var runningTime      = param.Value<long>("RunningTime");
            var systemTime       = param.Value<long>("SystemTime");
            var devicePosition   = param.Value<string>("DevicePosition");

            deviceTypeTB.Text     = deviceType;
            deviceNameTB.Text     = deviceName;
            hardwareVersionTB.Text = hardwareVersion;
            softwareVersionTB.Text = softwareVersion;
            softwareBuildTimeTB.Text = softwareBuildTime;
            serialNumberTB.Text   = serialNumber;

            // Ticks are 100 ns units, so 36,610,000,000 ticks is 3661 seconds and renders as 0,
            // DaysText, 1, HoursText, 1, MinutesText, 1, SecondsText, with no separators. Hours,
            // Minutes and Seconds are the remainders within the day, not totals.
            var runningTimeTimeSpan = new TimeSpan(runningTime);
            var days                = runningTimeTimeSpan.Days;
            var hours               = runningTimeTimeSpan.Hours;
            var minutes             = runningTimeTimeSpan.Minutes;
            var seconds             = runningTimeTimeSpan.Seconds;
            var runningTimeStrBuder = new StringBuilder();

            runningTimeStrBuder.Append(days.ToString());
            runningTimeStrBuder.Append(DaysText);
            runningTimeStrBuder.Append(hours.ToString());
            runningTimeStrBuder.Append(HoursText);
            runningTimeStrBuder.Append(minutes.ToString());
            runningTimeStrBuder.Append(MinutesText);
            runningTimeStrBuder.Append(seconds.ToString());
            runningTimeStrBuder.Append(SecondsText);

            var formattedRunningTime = runningTimeStrBuder.ToString();

            runningTimeTB.Text = formattedRunningTime;

            // FromBinary also restores the DateTime Kind stored in the value, and ToString formats
            // it without converting. The slashes in the pattern become the current culture's date
            // separator.
            var systemTimeDT = DateTime.FromBinary(systemTime);
            var formattedSystemTime = systemTimeDT.ToString("yyyy/MM/dd HH:mm:ss");

            systemTimeTB.Text = formattedSystemTime;

            devicePositionTB.Text = devicePosition;
        }

        private void updateDeviceNameBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }

            // ShieldEvent is cleared before the request thread finishes, so it only blocks
            // re-entry during the synchronous part, such as a click arriving while a modal
            // MessageBox pumps messages.
            ShieldEvent = true;

            if (Tag is JToken param)
            {
                var ipAddress = param.Value<string>("IPAddress");

                if (!string.IsNullOrEmpty(ipAddress))
                {
                    var updatedDeviceName = deviceNameTB.Text.Trim();

                    if (string.IsNullOrEmpty(updatedDeviceName))
                    {
                        MessageBox.Show(GUIStack.Peek(), DeviceNameNULL, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        var updatedDeviceNameLength = updatedDeviceName.Length;

                        // Length counts the UTF-16 code units of the trimmed name, so 32 is
                        // accepted and 33 rejected. The check in deviceNameTB_TextChanged measures
                        // the Punycode.ToAscii result instead.
                        if (updatedDeviceNameLength > 32)
                        {
                            MessageBox.Show(GUIStack.Peek(), DeviceNameTooLongNULL, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            log.Debug("调用远程任务模块修改设备名称");

                            var updateNameParam = new JObject();

                            updateNameParam["IPAddress"] = ipAddress;
                            updateNameParam["DeviceName"] = updatedDeviceName;

                            // This thread reads the ServerClient field when it runs, not a
                            // captured local. Neither outcome is shown in the UI, and the name box
                            // keeps what the user typed.
                            new Thread(() =>
                            {
                                ServerClient.CreateRequest("/Remoter/CI610/UpdateDeviceName", updateNameParam)
                                            .Success(_ =>
                                            {
                                                log.Debug("远程任务模块成功修改设备名称");
                                            })
                                            .Error(ex =>
                                            {
                                                log.Error(ex, "远程任务模块未能成功修改设备名称");
                                            })
                                            .Request();
                            }).Start();
                        }
                    }
                }
            }

            ShieldEvent = false;
        }

        private void ntpBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            if (Tag is JToken param)
            {
                var ipAddress = param.Value<string>("IPAddress");

                if (!string.IsNullOrEmpty(ipAddress))
                {
                    log.Debug("调用远程任务模块时间同步");

                    var serverClient = ServerClient;
                    var guiStack = GUIStack;

                    new Thread(() =>
                    {
                        // Zero marks failure. It stays zero when Success has not run by the time
                        // Request() returns, and a returned value of zero is handled the same way.
                        long systemTime1 = 0;

                        serverClient.CreateRequest("/Remoter/TSNMP/NTP/CI610/Startup", ipAddress)
                                    .Success(systemTimeObject =>
                                    {
                                        log.Debug("远程任务模块成功时间同步");

                                        systemTime1 = (long)systemTimeObject;
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, "远程任务模块未能成功时间同步");
                                    })
                                    .Request();

                        if (systemTime1 == 0)
                        {
                            log.Error("未能成功进行时间同步");

                            return;
                        }

                        var systemTime2 = DateTime.FromBinary(systemTime1);
                        var systemTime3 = systemTime2.ToString("yyyy/MM/dd HH:mm:ss");

                        // Only systemTimeTB is refreshed; the other boxes keep the values from the
                        // last RenderDetail.
                        guiStack.RootGUI.BeginInvoke((MethodInvoker)(() =>
                        {
                            systemTimeTB.Text = systemTime3;
                        }));
                    }).Start();
                }
            }

            ShieldEvent = false;
        }

        private void deviceNameTB_TextChanged(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            var deviceName = deviceNameTB.Text.Trim();

            if (!string.IsNullOrEmpty(deviceName))
            {
                var deviceNameAscii = Punycode.ToAscii(deviceName);

                if (!string.IsNullOrEmpty(deviceNameAscii))
                {
                    int deviceNameAsciiLen = deviceNameAscii.Length;

                    // The converted name over 32 characters raises a warning but the text is
                    // neither trimmed nor rejected. Each later change that keeps it over the limit
                    // warns again, while ShieldEvent stops nested TextChanged calls during the
                    // modal box.
                    if (deviceNameAsciiLen > 32)
                    {
                        MessageBox.Show(GUIStack.Peek(), DeviceNameTooLongNULL, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// Only drops the injected references. Threads already started by RenderUI and ntpBtn_Click
        /// keep the references they captured in locals.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            GUIStack = null;
            LanguageHelper = null;
        }
    }
}
