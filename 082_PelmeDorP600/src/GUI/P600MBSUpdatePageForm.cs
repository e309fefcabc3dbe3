/*
 * Hosts P600MBSUpdatePageControl in a dialog form and submits the edited MBS to
 * "/Business/MBS/UpdateMBS". Load runs RenderUI, which hands the form's Tag JToken to the page
 * control, docks the control into markPanel and pushes the form on GUIStack. FormClosing runs
 * CloseUI, which pops GUIStack and drops references. OK closes the form only after the bus reports
 * success; on failure the form stays open and shows the error.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using System.ComponentModel;
using System.Windows.Forms;
using NLog;
using System.Diagnostics;
using TorvoLin;

namespace PelmeDor.P600.GUI
{
    /// <summary>
    /// P600修改MBS页面
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "P600MBSUpdatePageForm", Type = typeof(P600MBSUpdatePageForm))]
    public partial class P600MBSUpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        // 日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        //事务对象
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 窗体切换
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// mbs菜单
        /// </summary>
        [AppResource("P600MBSUpdatePageControl")]
        public P600MBSUpdatePageControl PageControl;
        #region "初始化方法"
        /// <summary>
        /// 初始化标准
        /// </summary>
        public P600MBSUpdatePageForm()
        {
            InitializeComponent();
        }

        private void UpdateMBSConfigPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void UpdateMBSConfigPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }
        #endregion

        #region "渲染方法"
        /// <summary>
        /// 渲染用户界面
        /// </summary>
        public void RenderUI()
        {
            if (this.Tag is JToken json)
            {
                // The JToken must be set on the page control before its RenderUI, which reads it
                // from Tag.
                PageControl.Tag = json;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;
                this.markPanel.Controls.Add(PageControl);
            }

            // The push happens even without a JToken Tag, so it stays paired with the Pop in
            // CloseUI.
            GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭用户界面
        /// </summary>
        public void CloseUI()
        {
            // Nulling each reference after use means a repeated CloseUI neither closes the page
            // control twice nor pops the stack twice.
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }
            ServerClient = null;
        }
        #endregion

        /// <summary>
        /// Set for the duration of an OK click so that the handler is not re-entered while a
        /// request is in progress.
        /// </summary>
        bool ShieldEvent;
        /// <summary>
        /// 点击确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                // Check validates the input and builds the packet, reporting a bad name by
                // throwing with its message.
                JToken mbsPacket = PageControl.Check();
                if (mbsPacket != null)
                {
                    log.Debug("调用业务模块修改MBS");
                    bool updated = false;
                    // updated is set only inside the Success callback and is read after Request()
                    // returns.
                    ServerClient.CreateRequest("/Business/MBS/UpdateMBS", mbsPacket)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功修改MBS");
                        updated = true;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功修改MBS");
                        // The error message is shown under a translated title and the form stays
                        // open so the user can retry.
                        MessageBox.Show(this, ex.Message, LanguageHelper.Translate("${MBS.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    })
                    .Request();

                    // The form closes only if the update succeeded.
                    if (updated)
                    {
                        this.Close();
                    }
                }
                // Cleared so the next click is handled again.
                ShieldEvent = false;
            }
        }
        /// <summary>
        /// 点击取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Cancel sends nothing; closing still raises FormClosing, so CloseUI runs.
            this.Close();
        }
    }
}
