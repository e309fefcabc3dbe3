/*
 * Dialog that hosts the variable edit control, sends the control's validated result to the update
 * service and then closes itself. On Load it hands its Tag token to the control, renders it, docks
 * it into markPanel and pushes itself onto GUIStack. FormClosing runs CloseUI, which closes the
 * control and pops the stack once, balancing that push. OK validates through the control, runs the
 * update request on a separate thread and then marshals back to close the form; Cancel only closes
 * it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// MBS变量更新窗体
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "MBSVariableUpdatePageForm", Type = typeof(MBSVariableUpdatePageForm))]
    public partial class MBSVariableUpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 应用会话
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// GUI堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 页面控制器
        /// </summary>
        [AppResource("MBSVariableUpdatePageControl")]
        public MBSVariableUpdatePageControl PageControl;

        /// <summary>
        /// 日志
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 是否屏蔽事件
        /// </summary>
        private Boolean ShieldEvent;

        /// <summary>
        /// 构造方法
        /// </summary>
        public MBSVariableUpdatePageForm()
        {
            // The designer code wires Load to RenderUI and FormClosing to CloseUI, so Tag and the
            // resources must be set before the form is shown.
            InitializeComponent();
        }

        /// <summary>
        /// 将UI关闭
        /// </summary>
        public void CloseUI()
        {
            //关闭页面控制器
            if (PageControl != null)
            {
                // Closes the control first, which drops the control's own injected references.
                PageControl.CloseUI();
                PageControl = null;
            }

            //关闭GUI堆栈
            if (GUIStack != null)
            {
                // Pops the entry pushed in RenderUI. Resetting the field to null keeps a second
                // CloseUI call from popping another form.
                GUIStack.Pop();
                GUIStack = null;
            }

            AppSession = null;
            ServerClient = null;
        }

        /// <summary>
        /// 将UI渲染
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;

            // Without a JToken in Tag the content area stays empty, but the form is still pushed
            // below.
            if (this.Tag is JToken varibleUpdateBeanJToken)
            {
                //将变量参数传递给页面控制器的变量参数 以供渲染
                PageControl.Tag = varibleUpdateBeanJToken;
                PageControl.RenderUI();

                #region 基本UI设置

                // Removes the control's own border and makes it fill markPanel once it is
                // embedded.
                PageControl.BorderStyle = BorderStyle.None;
                PageControl.Dock = DockStyle.Fill;

                #endregion

                //将页面控制器添加至标签页面板
                markPanel.Controls.Add(PageControl);
            }

            // The push follows rendering; CloseUI pops this entry when the form closes.
            ShieldEvent = false;

            //将当前窗体添加至GUI堆栈
            GUIStack.Push(this);
        }

        /// <summary>
        /// 点击确定按钮
        /// </summary>
        /// <param name="sender">按钮</param>
        /// <param name="e">事件参数</param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // Blocks repeated clicks. On the success path the flag stays true until the form
            // closes, so one OK click starts at most one update.
            if (ShieldEvent == true)
                return;

            ShieldEvent = true;

            if (this.Tag is JToken varibleUpdateBeanJToken)
            {
                //检查页面控制器
                JToken updateVariableParam = PageControl.CheckVariable();

                //检查非法
                if (updateVariableParam == null)
                {
                    // Validation failed and the control has already shown a message; clearing the
                    // flag lets the user correct the input and retry.
                    ShieldEvent = false;
                    return;
                }

                log.Debug("调用异步任务模块修改MBS变量");

                // Copied to a local because CloseUI nulls the field when the form closes, which
                // can happen before the worker thread reads it.
                IEventServerClient serverClient = ServerClient;

                //创建异步线程
                new Thread(delegate ()
                {
                    //将页面控制器检查的变量传递给异步任务模块
                    serverClient.CreateRequest("/Actuator/MBS/UpdateVariable", updateVariableParam)
                        .Success((Object _) =>
                        {
                            log.Debug("异步任务模块成功修改MBS变量");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "异步任务模块未能成功修改MBS变量");
                        })
                        .Request();

                    // The form closes after the request whether it succeeded or failed; failures
                    // are only logged.
                    try
                    {
                        // Invoke runs Close on the UI thread. IsDisposed is checked again inside
                        // because the form may close between this check and the marshalled call,
                        // and the catches swallow what Invoke throws once the form or its handle
                        // is gone.
                        if (!this.IsDisposed)
                        {
                            this.Invoke(((MethodInvoker)delegate ()
                            {
                                //关闭窗体
                                if (!this.IsDisposed)
                                    this.Close();
                            }));
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    catch (InvalidOperationException)
                    {
                    }

                }).Start();
            }
            else
            {
                // No request was started, so OK can be clicked again.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 点击取消按钮
        /// </summary>
        /// <param name="sender">按钮</param>
        /// <param name="e">事件参数</param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which runs CloseUI.
            this.Close();
        }

        /// <summary>
        /// 渲染UI
        /// </summary>
        /// <param name="sender">窗体</param>
        /// <param name="e">事件参数</param>
        private void MBSVariableUpdatePageForm_Load(object sender, EventArgs e)
        {
            // Rendering runs at Load rather than in the constructor, so that it happens after the
            // caller has set Tag and the resources.
            RenderUI();
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        /// <param name="sender">窗体</param>
        /// <param name="e">事件参数</param>
        private void MBSVariableUpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }
    }
}
