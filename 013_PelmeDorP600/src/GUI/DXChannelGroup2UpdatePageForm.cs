/*
 * Shows a channel-group editing page control inside a dialog and runs its UpdateGroup on a
 * separate thread when OK is pressed. The page control, GUI stack, logger proxy and server client
 * are injected as resources. RenderUI, called on Load, hands the form's Tag to the page control,
 * docks it in the content panel and pushes the form on the GUI stack; CloseUI undoes this when the
 * form closes. ShieldEvent blocks click handling during rendering, and UpdateRunning stops a
 * second update and any user close while the thread works. The thread builds a task instance with
 * a UI worker and a main worker, runs the update under the task lock with the task's logger UI
 * attached, then closes the form through Invoke.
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
    [AppUI(Name = "DXChannelGroup2UpdatePageForm", Type = typeof(DXChannelGroup2UpdatePageForm))]
    public class DXChannelGroup2UpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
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
        [AppResource("DXChannelGroup2UpdatePageControl")]
        public DXChannelGroup2UpdatePageControl PageControl;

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
            // While the page control renders, ShieldEvent makes okBtn_Click return at once if it
            // is raised.
            ShieldEvent = true;

            // 判断Tag是否为空
            JToken tagJToken = this.Tag as JToken;
            // Without a JToken Tag the form stays empty but is still pushed on the GUI stack.
            if (tagJToken != null)
            {
                // 创建组件
                Padding padding = new Padding();
                padding.All = 0;

                PageControl.Tag = tagJToken;
                PageControl.RenderUI();
                PageControl.Margin = padding;
                PageControl.Dock = DockStyle.Fill;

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
                // The field is nulled after CloseUI, so a repeated CloseUI skips the page control.
                PageControl.CloseUI();
                PageControl = null;
            }

            // 从GUI堆栈中弹出
            if (GUIStack != null)
            {
                // The null guard makes this pop happen once for the single push in RenderUI, even
                // if CloseUI runs again.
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
        public DXChannelGroup2UpdatePageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DXChannelGroup2PageForm_Load(object sender, EventArgs e)
        {
            // RenderUI uses PageControl and GUIStack, so both must be injected before the form is
            // shown.
            RenderUI();
        }

        /// <summary>
        /// 页面关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DXChannelGroup2UpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The thread clears UpdateRunning before its own Close, so only other user closes are
            // cancelled. Closes for other reasons go ahead even while the update runs.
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
            Close();
        }

        /// <summary>
        /// 确认按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // UpdateRunning stays set while the update thread runs, so a second click is ignored.
            if (ShieldEvent || UpdateRunning) { return; }
            ShieldEvent = true;

            // 判断Tag是否为空
            JToken tagJToken = this.Tag as JToken;
            // Without a JToken Tag no thread starts and the form stays open.
            if (tagJToken != null)
            {
                // 创建后台线程
                Thread thread = new Thread(() =>
                {
                    // 创建执行实例
                    TTInstanceImpl inst = new TTInstanceImpl();

                    // 创建设置分组信息界面的辅助线程
                    TTUIWorkerImpl updateChannelGroupTaskPageUIWorker = new TTUIWorkerImpl();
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

                    // When GetTaskLock returns null, the instance is shut down, UpdateGroup never
                    // runs, and the form is still closed below.
                    object thisLock = TTLockHelper.GetTaskLock(inst);
                    if (thisLock == null)
                    {
                        inst.Shutdown();
                    }
                    else
                    {
                        lock (thisLock)
                        {
                            // 获取Task界面生成器
                            ILoggerGUI gui = TTUIHelper.GetTaskUI<ILoggerGUI>(inst);

                            // 设置实例界面
                            LoggerGUI.LoggerGUI = gui;

                            // Exceptions from UpdateGroup are logged and swallowed. The finally
                            // detaches the task UI from the logger proxy and sets status Stop even
                            // on failure, so the thread always reaches the close step.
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

                    // Invoke runs the close on the UI thread. If the form is already disposed or
                    // has no handle, those two exceptions are swallowed and the thread ends
                    // quietly.
                    try
                    {
                        this.Invoke(new MethodInvoker(
                            () =>
                            {
                                // UpdateRunning is cleared first, so FormClosing lets this Close
                                // through.
                                UpdateRunning = false;
                                Close();
                            }
                        ));
                    }
                    catch (ObjectDisposedException) { }
                    catch (InvalidOperationException) { }
                });
                // The flag is set before Start, so it is already on when the thread reaches its
                // close step.
                UpdateRunning = true;
                thread.Start();
            }

            // ShieldEvent is cleared once the thread is started; from then on UpdateRunning alone
            // blocks further clicks until the thread finishes.
            ShieldEvent = false;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DXChannelGroup2UpdatePageForm));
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

            // DXChannelGroup2UpdatePageForm
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentTLP);
            this.Name = "DXChannelGroup2UpdatePageForm";
            this.FormClosing += new FormClosingEventHandler(this.DXChannelGroup2UpdatePageForm_FormClosing);
            this.Load += new EventHandler(this.DXChannelGroup2PageForm_Load);
            this.contentTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
