/*
 * Shows a restart page for one PU730 device and, after the user confirms, sends the restart
 * request. The host injects the resource fields, calls RenderUI for the translated dialog texts,
 * and puts the device in Tag as a JToken. A click reads its IPAddress, asks Yes/No, and on Yes
 * sends the request from a new thread. While the request runs, the button is disabled. CloseUI
 * releases the injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    /// <summary>
    /// PU730设备重启页
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "PU730RestartDevicePageControl", Type = typeof(PU730RestartDevicePageControl))]
    public partial class PU730RestartDevicePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 防止用户重复提交操作。
        /// </summary>
        private bool ShieldEvent = false;

        private string QuestionText;

        private string MessageText;


        public PU730RestartDevicePageControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// LanguageHelper must be injected before this runs. The cached texts serve as the
        /// confirmation dialog's message and caption.
        /// </summary>
        public void RenderUI()
        {
            // 渲染UI时对需要通过多语言转译进行渲染的资源进行语言转译并持久渲染。
            QuestionText = LanguageHelper.Translate("${P600.MessageType.Question}");


            MessageText = LanguageHelper.Translate("${P600.GUI.Restart}");
        }


        private void restartBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
                return;

            // Reset at the end of this handler, just after the thread starts, not when the remote
            // call completes.
            ShieldEvent = true;

            // If there is no JToken in Tag, or it has an empty IPAddress, nothing happens and no
            // dialog appears.
            var device = this.Tag as JToken;
            if (device != null)
            {
                var ipAddress = device.Value<string>("IPAddress");
                if (!string.IsNullOrEmpty(ipAddress)
                    && MessageBox.Show(GUIStack.Peek(), MessageText, QuestionText, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The root window is captured here rather than read through GUIStack later, so
                    // the thread still works if CloseUI nulls GUIStack.
                    var rootGUI = GUIStack.RootGUI;
                    var serverClient = ServerClient;
                    new Thread(() =>
                    {
                        // Controls belong to the UI thread, so the worker thread posts the enable
                        // change there instead of setting it itself.
                        rootGUI.BeginInvoke(new MethodInvoker(() => restartBtn.Enabled = false));

                        log.Debug("调用远程任务模块重启设备");
                        // The IP address is the request argument. The outcome only goes to the
                        // log, not to the screen.
                        serverClient.CreateRequest("/Remoter/TSNMP/PU730/RestartDevice", ipAddress)
                            .Success(_ => log.Debug("远程任务模块成功重启设备"))
                            .Error(ex => log.Error(ex, "远程任务模块未能成功重启设备"))
                            .Request();

                        rootGUI.BeginInvoke(new MethodInvoker(() => restartBtn.Enabled = true));
                    }).Start();
                }
            }

            ShieldEvent = false;
        }


        public void CloseUI()
        {
            LanguageHelper = null;
            GUIStack = null;
            ServerClient = null;
        }
    }
}
