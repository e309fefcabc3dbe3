/*
 * A WinForms user control shows a PU620 device's activation state and lets the user submit an
 * activation code. RenderUI reads the IP address from the control's Tag, asks the event server for
 * the status on a worker thread, loads translated texts into fields, then posts RenderStatus to
 * the root GUI's thread. okBtn_Click checks the trimmed code, sends an activation request the same
 * way, and shows the returned status through RenderStatus. Both paths read the injected
 * ServerClient, LanguageHelper and GUIStack, which CloseUI clears.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    [AppUI(Name = "PU620DeviceActiveAPageControl", Type = typeof(PU620DeviceActiveAPageControl))]
    public class PU620DeviceActiveAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Set only while the synchronous part of RenderUI or okBtn_Click runs, so a click arriving
        /// then is ignored; it is cleared before the started worker thread finishes, so it does not
        /// cover the remote request.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// These texts are assigned only on RenderUI's worker thread and stay null until it has
        /// run; RenderStatus and the empty-code message box in okBtn_Click read them.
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

        public void RenderUI()
        {
            ShieldEvent = true;
            if (this.Tag is JToken viewJToken)
            {
                var ipAddress = viewJToken.Value<string>("IPAddress");
                if (!string.IsNullOrEmpty(ipAddress))
                {
                    // The request runs off the UI thread; controls are only touched later through
                    // BeginInvoke.
                    new Thread(() =>
                    {

                        log.Debug($"调用远程模块获取设备的激活状态");

                        // Stays null unless the Success callback set it to a JToken; RenderStatus
                        // treats null as the disabled state.
                        JToken statusJToken = null;

                        var param = new JObject();
                        param["IPAddress"] = ipAddress;
                        param["ShowUI"] = true;

                        ServerClient.CreateRequest("/Remoter/Device/Active/PU620/GetStatus", param)
                        .Success((statusObject) =>
                        {
                            log.Debug($"远程模块成功获取设备的激活状态");
                            statusJToken = statusObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, $"远程模块未能成功获取设备的激活状态");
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

                        // Text boxes must be changed on the thread that owns the window, so
                        // RenderStatus is queued there; BeginInvoke does not wait for it.
                        GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate ()
                        {
                            RenderStatus(statusJToken);
                        });

                    }).Start();
                }
            }
            ShieldEvent = false;
        }

        /// <summary>
        /// Drops the injected resources; RenderUI, okBtn_Click and their worker threads read these
        /// fields when they run.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        public PU620DeviceActiveAPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null result shows the disabled text, blanks all three time boxes and disables okBtn.
        /// </summary>
        private void RenderStatus(JToken param)
        {
            if (param == null)
            {
                statusTB.Text = DisableText;
                activeTimeTB.Text = null;
                expirationTimeTB.Text = null;
                remainingTimeTB.Text = null;
                okBtn.Enabled = false;
                return;
            }

            var statusValue = param.Value<string>("Status");
            string statusStr = null;

            // Any value not listed, including "Unenabled" or a missing Status, shows DisableText.
            switch (statusValue)
            {
                case "Trial":
                    statusStr = TrialText;
                    break;
                case "Activate":
                    statusStr = ActivateText;
                    break;
                case "Overdue":
                    statusStr = OverdueText;
                    break;
                case "Perpetual":
                    statusStr = PerpetualText;
                    break;
                default:
                    statusStr = DisableText;
                    break;
            }

            statusTB.Text = statusStr;

            // Only "Unenabled" skips the time fields; another unknown status still shows
            // DisableText and goes on to parse the times below.
            if (statusValue == "Unenabled")
            {
                activeTimeTB.Text = null;
                expirationTimeTB.Text = null;
                remainingTimeTB.Text = null;
                return;
            }

            var activeTimeValue = param.Value<long>("ActiveTime");
            // FromBinary decodes the 64-bit form that holds ticks plus the DateTimeKind bits, and
            // the result is shown with a 24-hour clock.
            var activeTime = DateTime.FromBinary(activeTimeValue);
            var activeTimeStr = activeTime.ToString("yyyy-MM-dd HH:mm:ss");
            activeTimeTB.Text = activeTimeStr;

            var expirationTimeValue = param.Value<long>("ExpirationTime");
            var expirationTime = DateTime.FromBinary(expirationTimeValue);
            var expirationTimeStr = expirationTime.ToString("yyyy-MM-dd HH:mm:ss");
            expirationTimeTB.Text = expirationTimeStr;

            // The value is a tick count of 100 ns. Example: 900000000000 ticks is 90000 s, so the
            // box shows "1", DaysText, "1", HoursText, "0", MinutesText, "0", SecondsText.
            var remainingTimeValue = param.Value<long>("RemainingTime");
            var remainingTime = new TimeSpan(remainingTimeValue);
            var remainingTimeSB = new StringBuilder();
            remainingTimeSB.Append(remainingTime.Days.ToString());
            remainingTimeSB.Append(DaysText);
            remainingTimeSB.Append(remainingTime.Hours.ToString());
            remainingTimeSB.Append(HoursText);
            remainingTimeSB.Append(remainingTime.Minutes.ToString());
            remainingTimeSB.Append(MinutesText);
            remainingTimeSB.Append(remainingTime.Seconds.ToString());
            remainingTimeSB.Append(SecondsText);
            remainingTimeTB.Text = remainingTimeSB.ToString();

        }

        /// <summary>
        /// Does nothing when the Tag is not a JToken or has no IPAddress; only a non-empty IP leads
        /// on to the code check.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent) return;
            ShieldEvent = true;

            if (this.Tag is JToken viewJToken)
            {
                var ipAddress = viewJToken.Value<string>("IPAddress");
                if (!string.IsNullOrEmpty(ipAddress))
                {
                    // The code is read here on the UI thread and captured by the worker, since the
                    // text box may not be read from another thread.
                    var code = codeTB.Text.Trim();

                    if(string.IsNullOrEmpty(code))
                    {
                        // The box is owned by the form on top of GUIStack; the flag is cleared
                        // before returning so the next click is handled.
                        MessageBox.Show(GUIStack.Peek(), CodeNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ShieldEvent = false;
                        return;
                    }

                    new Thread(() =>
                    {

                        log.Debug($"调用远程任务模块激活设备");

                        JToken statusJToken = null;
                        var param = new JObject();
                        param["IPAddress"] = ipAddress;
                        param["Code"] = code;

                        // Whatever this call leaves in statusJToken is shown like a status query,
                        // so a failed activation leads RenderStatus to show the disabled state and
                        // disable okBtn.
                        ServerClient.CreateRequest("/Remoter/Device/PU620/Activate", param)
                        .Success((statusObject) =>
                        {
                            log.Debug($"远程任务模块成功激活设备");
                            statusJToken = statusObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, $"远程任务模块未能成功激活设备");
                        })
                        .Request();

                        GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate ()
                        {
                            RenderStatus(statusJToken);
                        });

                    }).Start();
                    
                }
            }
            ShieldEvent = false;
        }

        private IContainer components = null;

        /// <summary>
        /// The container is disposed only when disposing is true; the base call then releases the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes, positions and layout rows come from the resource file through
        /// ApplyResources, keyed by each control's name. centerTLP holds topTLP in row 1 and
        /// contentTLP in row 2; in topTLP the labels sit in column 1 and the read-only values in
        /// column 3, with timeHyphenLB in column 4 between the activation and expiration times.
        /// Layout is suspended while children are added and resumed at the end so it is computed
        /// once.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PU620DeviceActiveAPageControl));
            this.centerTLP = new TableLayoutPanel();
            this.topTLP = new TableLayoutPanel();
            this.statusLBPanel = new Panel();
            this.statusLB = new Label();
            this.timeLBPanel = new Panel();
            this.timeLB = new Label();
            this.remainingTimeLBPanel = new Panel();
            this.remainingTimeLB = new Label();
            this.statusTBPanel = new Panel();
            this.statusTB = new TextBox();
            this.activeTimeLBPanel = new Panel();
            this.activeTimeTB = new TextBox();
            this.expirationTimeTBPanel = new Panel();
            this.expirationTimeTB = new TextBox();
            this.remainingTimeTBPanel = new Panel();
            this.remainingTimeTB = new TextBox();
            this.timeHyphenLB = new Label();
            this.contentTLP = new TableLayoutPanel();
            this.codeLBPanel = new Panel();
            this.codeLB = new Label();
            this.codeTBPanel = new Panel();
            this.codeTB = new TextBox();
            this.okBtn = new Button();
            this.centerTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.statusLBPanel.SuspendLayout();
            this.timeLBPanel.SuspendLayout();
            this.remainingTimeLBPanel.SuspendLayout();
            this.statusTBPanel.SuspendLayout();
            this.activeTimeLBPanel.SuspendLayout();
            this.expirationTimeTBPanel.SuspendLayout();
            this.remainingTimeTBPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.codeLBPanel.SuspendLayout();
            this.codeTBPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.topTLP, 0, 1);
            this.centerTLP.Controls.Add(this.contentTLP, 0, 2);
            this.centerTLP.Name = "centerTLP";
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.statusLBPanel, 1, 0);
            this.topTLP.Controls.Add(this.timeLBPanel, 1, 2);
            this.topTLP.Controls.Add(this.remainingTimeLBPanel, 1, 4);
            this.topTLP.Controls.Add(this.statusTBPanel, 3, 0);
            this.topTLP.Controls.Add(this.activeTimeLBPanel, 3, 2);
            this.topTLP.Controls.Add(this.expirationTimeTBPanel, 5, 2);
            this.topTLP.Controls.Add(this.remainingTimeTBPanel, 3, 4);
            this.topTLP.Controls.Add(this.timeHyphenLB, 4, 2);
            this.topTLP.Name = "topTLP";
            // 
            // statusLBPanel
            // 
            this.statusLBPanel.Controls.Add(this.statusLB);
            resources.ApplyResources(this.statusLBPanel, "statusLBPanel");
            this.statusLBPanel.Name = "statusLBPanel";
            // 
            // statusLB
            // 
            resources.ApplyResources(this.statusLB, "statusLB");
            this.statusLB.Name = "statusLB";
            // 
            // timeLBPanel
            // 
            this.timeLBPanel.Controls.Add(this.timeLB);
            resources.ApplyResources(this.timeLBPanel, "timeLBPanel");
            this.timeLBPanel.Name = "timeLBPanel";
            // 
            // timeLB
            // 
            resources.ApplyResources(this.timeLB, "timeLB");
            this.timeLB.Name = "timeLB";
            // 
            // remainingTimeLBPanel
            // 
            this.remainingTimeLBPanel.Controls.Add(this.remainingTimeLB);
            resources.ApplyResources(this.remainingTimeLBPanel, "remainingTimeLBPanel");
            this.remainingTimeLBPanel.Name = "remainingTimeLBPanel";
            // 
            // remainingTimeLB
            // 
            resources.ApplyResources(this.remainingTimeLB, "remainingTimeLB");
            this.remainingTimeLB.Name = "remainingTimeLB";
            // 
            // statusTBPanel
            // 
            this.statusTBPanel.Controls.Add(this.statusTB);
            resources.ApplyResources(this.statusTBPanel, "statusTBPanel");
            this.statusTBPanel.Name = "statusTBPanel";
            // 
            // statusTB
            // 
            resources.ApplyResources(this.statusTB, "statusTB");
            this.statusTB.Name = "statusTB";
            this.statusTB.ReadOnly = true;
            // 
            // activeTimeLBPanel
            // 
            this.activeTimeLBPanel.Controls.Add(this.activeTimeTB);
            resources.ApplyResources(this.activeTimeLBPanel, "activeTimeLBPanel");
            this.activeTimeLBPanel.Name = "activeTimeLBPanel";
            // 
            // activeTimeTB
            // 
            resources.ApplyResources(this.activeTimeTB, "activeTimeTB");
            this.activeTimeTB.Name = "activeTimeTB";
            this.activeTimeTB.ReadOnly = true;
            // 
            // expirationTimeTBPanel
            // 
            this.expirationTimeTBPanel.Controls.Add(this.expirationTimeTB);
            resources.ApplyResources(this.expirationTimeTBPanel, "expirationTimeTBPanel");
            this.expirationTimeTBPanel.Name = "expirationTimeTBPanel";
            // 
            // expirationTimeTB
            // 
            resources.ApplyResources(this.expirationTimeTB, "expirationTimeTB");
            this.expirationTimeTB.Name = "expirationTimeTB";
            this.expirationTimeTB.ReadOnly = true;
            // 
            // remainingTimeTBPanel
            // 
            this.remainingTimeTBPanel.Controls.Add(this.remainingTimeTB);
            resources.ApplyResources(this.remainingTimeTBPanel, "remainingTimeTBPanel");
            this.remainingTimeTBPanel.Name = "remainingTimeTBPanel";
            // 
            // remainingTimeTB
            // 
            resources.ApplyResources(this.remainingTimeTB, "remainingTimeTB");
            this.remainingTimeTB.Name = "remainingTimeTB";
            this.remainingTimeTB.ReadOnly = true;
            // 
            // timeHyphenLB
            // 
            resources.ApplyResources(this.timeHyphenLB, "timeHyphenLB");
            this.timeHyphenLB.Name = "timeHyphenLB";
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.codeLBPanel, 1, 0);
            this.contentTLP.Controls.Add(this.codeTBPanel, 3, 0);
            this.contentTLP.Controls.Add(this.okBtn, 5, 0);
            this.contentTLP.Name = "contentTLP";
            // 
            // codeLBPanel
            // 
            this.codeLBPanel.Controls.Add(this.codeLB);
            resources.ApplyResources(this.codeLBPanel, "codeLBPanel");
            this.codeLBPanel.Name = "codeLBPanel";
            // 
            // codeLB
            // 
            resources.ApplyResources(this.codeLB, "codeLB");
            this.codeLB.Name = "codeLB";
            // 
            // codeTBPanel
            // 
            this.codeTBPanel.Controls.Add(this.codeTB);
            resources.ApplyResources(this.codeTBPanel, "codeTBPanel");
            this.codeTBPanel.Name = "codeTBPanel";
            // 
            // codeTB
            // 
            resources.ApplyResources(this.codeTB, "codeTB");
            this.codeTB.Name = "codeTB";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // PU620DeviceActiveAPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "PU620DeviceActiveAPageControl";
            this.centerTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.statusLBPanel.ResumeLayout(false);
            this.statusLBPanel.PerformLayout();
            this.timeLBPanel.ResumeLayout(false);
            this.timeLBPanel.PerformLayout();
            this.remainingTimeLBPanel.ResumeLayout(false);
            this.remainingTimeLBPanel.PerformLayout();
            this.statusTBPanel.ResumeLayout(false);
            this.statusTBPanel.PerformLayout();
            this.activeTimeLBPanel.ResumeLayout(false);
            this.activeTimeLBPanel.PerformLayout();
            this.expirationTimeTBPanel.ResumeLayout(false);
            this.expirationTimeTBPanel.PerformLayout();
            this.remainingTimeTBPanel.ResumeLayout(false);
            this.remainingTimeTBPanel.PerformLayout();
            this.contentTLP.ResumeLayout(false);
            this.codeLBPanel.ResumeLayout(false);
            this.codeLBPanel.PerformLayout();
            this.codeTBPanel.ResumeLayout(false);
            this.codeTBPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Designer fields filled only by InitializeComponent; statusTB and the three time boxes
        /// are read-only and written by RenderStatus, while codeTB is the only editable box.
        /// </summary>
        private TableLayoutPanel centerTLP;
        private TableLayoutPanel topTLP;
        private Panel statusLBPanel;
        private Panel timeLBPanel;
        private Panel remainingTimeLBPanel;
        private Panel statusTBPanel;
        private Panel activeTimeLBPanel;
        private Panel expirationTimeTBPanel;
        private Panel remainingTimeTBPanel;
        private TableLayoutPanel contentTLP;
        private Panel codeLBPanel;
        private Panel codeTBPanel;
        private Label timeHyphenLB;
        private Button okBtn;
        private Label statusLB;
        private Label timeLB;
        private Label remainingTimeLB;
        private Label codeLB;
        private TextBox statusTB;
        private TextBox activeTimeTB;
        private TextBox expirationTimeTB;
        private TextBox remainingTimeTB;
        private TextBox codeTB;
    }
}
