/*
 * Modal dialog that edits one PROFINET variable group by hosting
 * ProfiNetVariableGroupEditPageControl. On Load it pushes itself onto GUIStack, fetches the
 * current group through the business request path and hands it to the page control; on OK it asks
 * the page control for the checked update and sends it on a worker thread. ShieldEvent keeps the
 * OK handler from running again while a render or an update is in progress. Closing, by success or
 * by Cancel, runs CloseUI, which pops GUIStack to balance the push and releases the page control.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetVariableGroupEditPageForm", Type = typeof(ProfiNetVariableGroupEditPageForm))]
    [Obsolete]
    public partial class ProfiNetVariableGroupEditPageForm : Form, IAppUI, IAppInitializable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;
        [AppResource("ProfiNetVariableGroupEditPageControl")]
        public ProfiNetVariableGroupEditPageControl PageControl = null;

        /// <summary>
        /// True while RenderUI or an OK update runs; okBtn_Click returns at once while it is set.
        /// </summary>
        private bool ShieldEvent = false;

        private string ErrorText;
        private string AddrDisabledText;

        public ProfiNetVariableGroupEditPageForm()
        {
            InitializeComponent();
        }

        public void Initialization()
        {
            ErrorText = LanguageHelper.Translate("ProfiNet.MessageType.Error");
            AddrDisabledText = LanguageHelper.Translate("${ProfiNet.GUI.Variable.Group.AddressDisabled}");
        }

        public void RenderUI()
        {
            // Pushed first so the page control's dialogs can find this form through
            // GUIStack.Peek(); CloseUI pops it again.
            GUIStack.Push(this);
            ShieldEvent = true;

            JToken tmpJToken = this.Tag as JToken;
            if (tmpJToken == null)
            {
                goto Out1;
            }

            string groupId
                = tmpJToken.Value<string>("Id");

            log.Debug("调用业务模块获取PROFINET变量分组");
            JToken groupJToken = null;
            // groupJToken is read right after Request() returns, so the group is only used if the
            // Success callback ran within that call; an error or a non-JToken result leaves it
            // null and the content panel stays empty.
            ServerClient.CreateRequest("/Business/ProfiNet/Variable/GetGroup", groupId)
                .Success((Object groupObject) => {
                    log.Debug("业务模块成功获取PROFINET变量分组");
                    groupJToken = groupObject as JToken;                    
                })
                .Error((Exception ex) => {
                    log.Error(ex, "业务模块未能成功获取PROFINET变量分组");                    
                })
                .Request();

            if (groupJToken == null)
            {
                log.Error("无法获取PROFINET变量分组");
                goto Out2;
            }

            // The page control gets the freshly fetched group, not the form's own Tag, so it shows
            // the IOType, addresses and count just returned.
            PageControl.Tag = groupJToken;
            PageControl.RenderUI();
            PageControl.Dock = DockStyle.Fill;
            contentPanel.Controls.Add(PageControl);
            Out2:

            Out1:
            ShieldEvent = false;
        }

        public void CloseUI()
        {
            // PageControl and GUIStack are checked for null and cleared, so a second call does not
            // close or pop them again.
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

            LanguageHelper = null;
            ServerClient = null;

        }

        #region --EventHandler
        private void ProfiNetVariableGroupEditPageForm_Load(Object sender, EventArgs e)
        {
            RenderUI();
        }

        private void ProfiNetVariableGroupEditPageForm_FormClosing(Object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void okBtn_Click(Object sender, EventArgs e)
        {
            log.Debug("确定按钮点击事件...");
            if (ShieldEvent == true)
            {
                goto Out;
            }

            ShieldEvent = true;           

            JToken tmpJToken = this.Tag as JToken;
            if (tmpJToken == null)
            {
                goto Out1;
            }

            // Check shows its own dialogs or logs, and returns null on any unusable input; then
            // the flag is cleared below and the form stays open.
            JToken updateGroupParam = PageControl.Check();

            if (updateGroupParam == null)
            {
                goto Out1;
            }

            log.Debug("调用异步任务模块修改PROFINET变量分组");
            (new Thread(() =>
            {
                // The update runs on a worker thread so the UI thread is free while it waits;
                // result stays false unless the Success callback sets it, so a request error also
                // counts as failure.
                bool result = false;
                ServerClient.CreateRequest("/Actuator/ProfiNet/Variable/UpdateGroup", updateGroupParam)
                    .Success((Object resultObject) => {
                        log.Debug("异步任务模块成功修改PROFINET变量分组");
                        result = (bool)resultObject;
                    })
                    .Error((Exception ex) => {
                        log.Error(ex, "异步任务模块未能成功修改PROFINET变量分组");                        
                    })
                    .Request();

                try
                {
                    if (result == true)
                    {
                        // Form members may only be touched on the UI thread, so closing goes
                        // through Invoke; Close fires FormClosing and thus CloseUI.
                        Invoke((MethodInvoker)(() => { Close(); }));
                    }
                    else
                    {
                        // On failure the flag is cleared on the UI thread so OK can be pressed
                        // again after the message.
                        Invoke((MethodInvoker)(() => { ShieldEvent = false; MessageBox.Show(this, AddrDisabledText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error); }));
                    }
                }
                catch (InvalidOperationException)
                {
                    // The form was closed while the update ran; nothing is left to close or tell.
                }
            }
)).Start();
            // Jumps past Out1 so ShieldEvent stays true until the worker thread reports back.
            goto Out;

            Out1:

            ShieldEvent = false;

            Out:

            log.Debug("事件完成");
        }

        private void cancelBtn_Click(Object sender, EventArgs e)
        {
            // Close fires FormClosing, which runs CloseUI and pops GUIStack.
            Close();
        }
        #endregion  
    }

}
