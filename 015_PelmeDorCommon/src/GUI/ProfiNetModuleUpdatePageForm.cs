/*
 * Hosts a module-update page control in a modal form and sends the control's result to the server.
 * On Load, RenderUI hands the JSON in Tag to the injected page control, docks it in contentPanel
 * and pushes the form onto the GUI stack. FormClosing calls CloseUI, which closes the page control
 * and pops the stack, so every push is paired with one pop. OK asks the page control to check its
 * input. If the check yields parameters, the update is sent on a background thread and the form is
 * then closed on the UI thread.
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

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 表示“PROFINET模块更新页面”的窗体。
    /// </summary>
    [Obsolete]
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetModuleUpdatePageForm", Type = typeof(ProfiNetModuleUpdatePageForm))]
    public partial class ProfiNetModuleUpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 获取或设置用于记录此类操作的日志记录器。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResourceAttribute]
        public IEventServerClient ServerClient;

        [AppResourceAttribute("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 获取或设置PROFINET模块更新页面控制卡。
        /// </summary>
        [AppResourceAttribute("ProfiNetModuleUpdatePageControl")]
        public ProfiNetModuleUpdatePageControl PageControl;

        /// <summary>
        /// 获取或设置屏蔽事件的值。
        /// </summary>
        private bool ShieldEvent;

            /// <summary>
            /// 布局RenderUI方法。
            /// </summary>
        public void RenderUI()
        {
            // Without JSON in Tag the content panel stays empty. The form is still pushed, so the
            // pop in CloseUI stays balanced.
            JToken claimModuleParam = this.Tag as JToken;

            // 如果请求声明模块属性有效。
            if (claimModuleParam != null)
            {
                PageControl.Tag = claimModuleParam;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;
                contentPanel.Controls.Add(PageControl);
            }

            GUIStack.Push(this);
        }

        /// <summary>
        /// 布局CloseUI方法。
        /// </summary>
        public void CloseUI()
        {
            // 如果PROFINET模块更新页面控制卡有效。
            if (PageControl != null)
            {
                // Each field is nulled after use, so a second CloseUI call does nothing, and in
                // particular does not pop the stack twice.
                PageControl.CloseUI();
                PageControl = null;
            }

            // 如果GUI堆栈有效。
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }

            ServerClient = null;
        }

        /// <summary>
        /// 初始化<see cref="ProfiNetModuleUpdatePageForm"/>类的新实例。
        /// </summary>
        public ProfiNetModuleUpdatePageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 当“PROFINET模块更新页面”的窗体已经加载，则发生当前事件。
        /// </summary>
        /// <param name="sender">表示窗体的对象。</param>
        /// <param name="e">表示事件数据的对象。</param>
        private void ProfiNetModuleUpdatePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// 当“PROFINET模块更新页面”的窗体已经关闭，则发生当前事件。
        /// </summary>
        /// <param name="sender">表示窗体的对象。</param>
        /// <param name="e">表示事件数据的对象。</param>
        private void ProfiNetModuleUpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// 当“确认”按钮被单击，则发生当前事件。
        /// </summary>
        /// <param name="sender">表示按钮的对象。</param>
        /// <param name="e">表示事件数据的对象。</param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // 如果屏蔽事件为否。
            if (ShieldEvent == false)
            {
                // 设置屏蔽事件的值。
                ShieldEvent = true;

                // When Check yields null, the form stays open and the flag is released so that OK
                // can be pressed again.
                JToken updateModuleParam = PageControl.Check();

                if (updateModuleParam != null)
                {
                    log.Debug(@"调用异步任务模块修改PROFINET模块");
                    // On this path the flag stays set. Further OK clicks are ignored while the
                    // request runs on this thread and the form closes.
                    new Thread(new ThreadStart(() => {
                        ServerClient.CreateRequest(@"/Actuator/ProfiNet/UpdateModule", updateModuleParam)
                                    .Success(_ =>
                                    {
                                        log.Debug(@"异步任务模块成功修改PROFINET模块");
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, @"异步任务模块未能成功修改PROFINET模块");
                                    })
                                    .Request();

                        // Close has to run on the UI thread, so it goes through Invoke. Invoke
                        // throws ObjectDisposedException or InvalidOperationException if the form
                        // is already disposed or has no handle, and then there is nothing left to
                        // close.
                        try
                        {
                            Invoke(new MethodInvoker(() => {
                                Close();
                            }));
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                        catch (InvalidOperationException)
                        {
                        }
                    })).Start();
                }
                else
                {
                    // 释放屏蔽事件的值。
                    ShieldEvent = false;
                }
            }
        }

        /// <summary>
        /// 当“取消”按钮被单击，则发生当前事件。
        /// </summary>
        /// <param name="sender">表示按钮的对象。</param>
        /// <param name="e">表示事件数据的对象。</param>
        private void cancelBTn_Click(object sender, EventArgs e)
        {
            // Cancel closes the form without sending anything, and FormClosing still runs CloseUI.
            Close();
        }
    }
}
