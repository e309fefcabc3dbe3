/*
 * Shows a modal dialog that hosts a group-editing page control and, on confirmation, applies the
 * edit on a background thread before closing itself. On Load, RenderUI passes the form's JToken
 * Tag to the page control, docks the control into the content panel and pushes the form onto the
 * GUI stack. CloseUI is reached from FormClosing; it pops the form off the stack again and drops
 * the resource references. UpdateRunning links the worker thread to the close logic: while it is
 * set, user closes are cancelled, and the worker clears it on the UI thread just before closing
 * the form.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using TorvoLin;
using TorvoLin.Common.TATK;
using NLog;
using System.Threading;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.GUI
{
    /// <summary>
    /// 通道分组编辑界面类
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ChannelGroup2UpdatePageForm", Type = typeof(ChannelGroup2UpdatePageForm))]
    public class ChannelGroup2UpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志类
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GUI堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 日志GUI代理
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// 子组件实例
        /// </summary>
        [AppResource("ChannelGroup2UpdatePageControl")]
        public ChannelGroup2UpdatePageControl PageControl;

        /// <summary>
        /// 事件停止标识
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 后台更新运行标识
        /// </summary>
        private bool UpdateRunning = false;

        /// <summary>
        /// 确认按钮
        /// </summary>
        private Button okBtn;

        /// <summary>
        /// 退出按钮
        /// </summary>
        private Button cancelBtn;

        /// <summary>
        /// 内容布局
        /// </summary>
        private TableLayoutPanel contentTLP;

        /// <summary>
        /// 按钮布局
        /// </summary>
        private TableLayoutPanel buttonTLP;

        /// <summary>
        /// 内容面板
        /// </summary>
        private Panel contentPanel;

        /// <summary>
        /// 组件容器
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            // ShieldEvent is raised while the content is built, so handlers reached during setup,
            // such as okBtn_Click, return early.
            ShieldEvent = true;

            // 判断Tag是否为空
            JToken tagJToken = this.Tag as JToken;
            // With no JToken in Tag the content panel stays empty, but the form is still pushed so
            // that the Pop in CloseUI stays balanced.
            if (tagJToken != null)
            {
                // 创建组件
                Padding padding = new Padding();
                padding.All = 0;

                // Tag must be set before RenderUI so the page control renders from this group's
                // data.
                PageControl.Tag = tagJToken;
                PageControl.RenderUI();
                PageControl.Margin = padding;
                PageControl.Dock = DockStyle.Fill;

                // Adding the control makes contentPanel its parent, so the Fill dock above sizes
                // it to that panel.
                contentPanel.Controls.Add(PageControl);
            }
            ShieldEvent = false;

            // 入栈
            GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // 销毁子控件及解引用
            if (PageControl != null)
            {
                // The page control is closed before the reference is dropped, and nulling the
                // field makes a repeated CloseUI skip this block.
                PageControl.CloseUI();
                PageControl = null;
            }

            // 从GUI堆栈中弹出
            if (GUIStack != null)
            {
                // Balances the Push in RenderUI; the field is then nulled so that a repeated
                // CloseUI does not pop a second time.
                GUIStack.Pop();
                GUIStack = null;
            }

            // 释放对象引用
            ServerClient = null;
            LoggerGUI = null;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ChannelGroup2UpdatePageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChannelGroup2PageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// 页面关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChannelGroup2UpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While the update thread runs, a user close is refused so the form and its page
            // control stay alive for the worker; other close reasons go on to CloseUI.
            if (UpdateRunning && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                return;
            }
            CloseUI();
        }

        /// <summary>
        /// 退出按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Goes through FormClosing, so this is cancelled while an update is running.
            Close();
        }

        /// <summary>
        /// 确认按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // ShieldEvent guards only the synchronous part of the handler; UpdateRunning stays set
            // while the update thread runs, so a second click is ignored.
            if (ShieldEvent || UpdateRunning) { return; }
            ShieldEvent = true;

            // 判断Tag是否为空
            JToken tagJToken = this.Tag as JToken;
            // Without a JToken Tag no thread starts and the dialog stays open.
            if (tagJToken != null)
            {
                // 创建后台线程
                Thread thread = new Thread(() =>
                {
                    // 创建执行实例
                    TTInstanceImpl inst = new TTInstanceImpl();

                    // 创建设置分组信息界面的辅助线程
                    TTUIWorkerImpl updateChannelGroupTaskPageUIWorker = new TTUIWorkerImpl();
                    // The lambda acts as a factory, building a new ChannelGroupUpdateTaskPage each
                    // time the worker calls it.
                    updateChannelGroupTaskPageUIWorker.OnCreateUI = () =>
                    {
                        return new ChannelGroupUpdateTaskPage();
                    };

                    inst.AddObject(updateChannelGroupTaskPageUIWorker);

                    // 创建设置分组信息的执行模块
                    TTMainWorkerImpl updateChannelGroupTaskWorker = new TTMainWorkerImpl();
                    inst.AddObject(updateChannelGroupTaskWorker);

                    // 执行指令
                    inst.Run();

                    // The task lock is fetched after Run; when none is returned the instance is
                    // shut down and no update is made, but the form is still closed below.
                    object thisLock = TTLockHelper.GetTaskLock(inst);
                    if (thisLock == null)
                    {
                        inst.Shutdown();
                    }
                    else
                    {
                        // Holding the task lock serializes the logger UI swap and the update with
                        // any other holder of the same lock object.
                        lock (thisLock)
                        {
                            // 获取Task界面生成器
                            ILoggerGUI gui = TTUIHelper.GetTaskUI<ILoggerGUI>(inst);

                            // 设置实例界面
                            LoggerGUI.LoggerGUI = gui;

                            // Exceptions from UpdateGroup are only logged, so the thread still
                            // runs the finally block and then closes the form.
                            try
                            {
                                // 设置分组信息
                                PageControl.UpdateGroup();
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex);
                            }
                            finally
                            {
                                // 卸载实例界面
                                LoggerGUI.LoggerGUI = null;

                                // 停止运行
                                inst.UpdateStatus("Stop");
                            }
                        }
                    }

                    // Invoke runs the delegate on the UI thread that owns the form, where
                    // UpdateRunning and Close must be handled; the worker waits until it has run.
                    this.Invoke(new MethodInvoker(
                        () =>
                        {
                            // Cleared before Close so that the FormClosing check no longer cancels
                            // this close.
                            UpdateRunning = false;
                            Close();
                        }
                    ));
                });
                // Set before Start, so the flag is already up by the time the thread runs or the
                // user clicks or closes again.
                UpdateRunning = true;
                thread.Start();
            }

            // Lowered once the thread is started; from here on, UpdateRunning alone blocks further
            // clicks.
            ShieldEvent = false;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the page control and stack entry are
            // released in CloseUI.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChannelGroup2UpdatePageForm));
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.contentPanel = new Panel();
            this.contentTLP = new TableLayoutPanel();
            this.buttonTLP = new TableLayoutPanel();
            this.contentTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.SuspendLayout();

            // okBtn
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);

            // cancelBtn
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);

            // contentPanel
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";

            // contentTLP
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.contentPanel, 0, 0);
            this.contentTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.contentTLP.Name = "contentTLP";

            // buttonTLP
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";

            // ChannelGroup2UpdatePageForm
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentTLP);
            this.Name = "ChannelGroup2UpdatePageForm";
            this.FormClosing += new FormClosingEventHandler(this.ChannelGroup2UpdatePageForm_FormClosing);
            this.Load += new EventHandler(this.ChannelGroup2PageForm_Load);
            this.contentTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
