/*
 * After a Yes/No confirmation, sends the event server a reset request for the PU730 device at the
 * IPAddress held in the control's Tag JToken. RenderUI supplies the question's title and message,
 * so it has to run before any click. The confirmed click hands the work to a worker thread that
 * disables resetBtn, makes the request and enables resetBtn again.
 */
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "PU730ResetDevicePageControl", Type = typeof(PU730ResetDevicePageControl))]
    public class PU730ResetDevicePageControl : UserControl, IAppUI,IAppUIRender, IAppUICloser
    {
        #region AppResource
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        #endregion

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Held only while the click handler itself runs; each early return and the thread start
        /// clear it.
        /// </summary>
        private bool ShieldEvent = false;
        private string QuestionText;//问题标题
        private string MessageText;//消息提示

        private IContainer components = null;
        private Button resetBtn;
        private Label inofLB;
        private GroupBox groupBox;
        private TableLayoutPanel centerTLP;
        private TableLayoutPanel buttonTLP;

        public void RenderUI()
        {
            QuestionText = LanguageHelper.Translate("${P600.MessageType.Question}");
            MessageText = LanguageHelper.Translate("${P600.GUI.Reset}");
        }

        public void CloseUI()
        {
            // After CloseUI these are null; a worker thread still running uses the references
            // it took before it started.
            LanguageHelper = null;
            GUIStack = null;
            ServerClient = null;
        }

        public PU730ResetDevicePageControl()
        {
            InitializeComponent();
        }
        private void resetBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // The click needs a JToken Tag with a non-empty IPAddress string; anything else
                // returns with no request.
                JToken jToken = Tag as JToken;
                if (jToken == null)
                {
                    ShieldEvent = false;
                    return;
                }
                string ipAddress = jToken.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddress))
                {
                    ShieldEvent = false;
                    return;
                }
                // Shown over the form on top of GUIStack; No ends the click.
                DialogResult result = MessageBox.Show(GUIStack.Peek(), MessageText, QuestionText,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if(result != DialogResult.Yes)
                {
                    ShieldEvent = false;
                    return;
                }
                // 点击按钮后禁用
                var guiStack = GUIStack;
                var serverClient = ServerClient;
                // The worker reads guiStack and serverClient, copies made before it starts, not
                // the fields that CloseUI nulls.
                new System.Threading.Thread(() =>
                {
                    // Posted to the root window's thread. The disable is queued before the request
                    // and the re-enable after Request() returns, so they apply in that order.
                    guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                    {
                        resetBtn.Enabled = false;
                    }));
                    log.Debug("调用远程任务模块重置设备");
                    // The payload is the address string alone; the callbacks just log.
                    serverClient.CreateRequest("/Remoter/TSNMP/PU730/ResetDevice", ipAddress)
                    .Success((_) =>
                    {
                        log.Debug("远程任务模块成功重置设备");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "远程任务模块未能成功重置设备");
                    })
                    .Request();
                    guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                    {
                        resetBtn.Enabled = true;
                    }));
                }).Start();

                ShieldEvent = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only when disposing is true; base.Dispose handles
            // the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Settings come from the resource file by control name. centerTLP puts inofLB in row 0
        /// over buttonTLP, whose column 1 holds resetBtn.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PU730ResetDevicePageControl));
            this.resetBtn = new Button();
            this.inofLB = new Label();
            this.groupBox = new GroupBox();
            this.centerTLP = new TableLayoutPanel();
            this.buttonTLP = new TableLayoutPanel();
            this.groupBox.SuspendLayout();
            this.centerTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new EventHandler(this.resetBtn_Click);
            // 
            // inofLB
            // 
            resources.ApplyResources(this.inofLB, "inofLB");
            this.inofLB.Name = "inofLB";
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.centerTLP);
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.inofLB, 0, 0);
            this.centerTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.centerTLP.Name = "centerTLP";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.resetBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // PU730ResetDevicePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBox);
            this.Name = "ResetDevicePageControl";
            this.groupBox.ResumeLayout(false);
            this.centerTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
