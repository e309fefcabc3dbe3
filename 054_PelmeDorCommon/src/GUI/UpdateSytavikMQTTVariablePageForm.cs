/*
 * Hosts the page control in a dialog that saves one edited Sytavik MQTT variable. RenderUI runs on
 * Load: it passes the JToken from Tag to the page control and pushes the form onto GUIStack.
 * FormClosing calls CloseUI, which pops the form and releases the resources, including the page
 * control's. The OK handler validates through the page control and sends the update request on a
 * worker thread. It closes the form from the UI thread when that request ends, while ShieldEvent
 * blocks further clicks.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 修改创恒MQTT变量界面窗口类
    /// </summary>
    [AppUI(Name = "UpdateSytavikMQTTVariablePageForm", Type = typeof(UpdateSytavikMQTTVariablePageForm))]
    public partial class UpdateSytavikMQTTVariablePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 创建修改创恒MQTT变量界面窗口类对象
        /// </summary>
        public UpdateSytavikMQTTVariablePageForm()
        {
            // Wires Load, FormClosing and both button clicks to the handlers below.
            InitializeComponent();
        }

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// 事件通道客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 图形界面栈对象
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 语言辅助对象
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 修改创恒MQTT变量图形界面控件对象
        /// </summary>
        [AppResource("UpdateSytavikMQTTVariablePageControl")]
        public UpdateSytavikMQTTVariablePageControl PageControl;

        /// <summary>
        /// 渲染图形界面组件触发函数
        /// </summary>
        public void RenderUI()
        {
            JToken variableJToken = this.Tag as JToken;
            if (variableJToken != null)
            {
                // Only an existing variable gets the page control; with no JToken in Tag, the
                // panel stays empty and the OK button does nothing.
                this.PageControl.Tag = variableJToken;
                this.PageControl.Dock = DockStyle.Fill;
                this.markPanel.Controls.Add(this.PageControl);
            }
            // Pushed whether or not Tag holds a JToken, matching the Pop in CloseUI that is also
            // unconditional.
            this.GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭图形界面组件触发函数
        /// </summary>
        public void CloseUI()
        {
            // Pop must run before GUIStack is cleared, and the page control's CloseUI before
            // PageControl is cleared; either order reversed would hit null.
            this.GUIStack.Pop();
            this.ServerClient = null;
            this.GUIStack = null;
            this.LanguageHelper = null;
            this.PageControl.CloseUI();
            this.PageControl = null;
        }

        /// <summary>
        /// 初始化图形界面
        /// </summary>
        private void UpdateSytavikMQTTVariablePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// 关闭图形界面
        /// </summary>
        private void UpdateSytavikMQTTVariablePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 修改变量按钮点击事件
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改MQTT变量按钮点击事件...");
            // The flag stays set once the thread starts, since the form closes when that save
            // ends.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                JToken variableJToken = this.Tag as JToken;
                if (variableJToken != null)
                {
                    // Null means a warning was already shown; a non-null result is the page
                    // control's Tag object with the edited fields written into it.
                    JToken jToken = PageControl.CheckVariable();
                    if (jToken != null)
                    {
                        // 使用异步任务修改创恒MQTT变量，避免界面卡顿
                        log.Debug("调用异步任务模块修改创恒MQTT变量");
                        // Copied to locals so the worker keeps them even if CloseUI clears the
                        // fields first, for example when the window is closed while the request
                        // runs.
                        IEventServerClient serverClient = this.ServerClient;
                        IGUIStack guiStack = this.GUIStack;
                        Thread thread = new Thread(() =>
                        {
                            serverClient.CreateRequest("/Actuator/MQTT/Sytavik/UpdateVariable", jToken)
                            .Success((_) =>
                            {
                                log.Debug("异步任务模块成功修改创恒MQTT变量");
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "异步任务模块未能成功修改创恒MQTT变量");
                            })
                            .Request();
                            // Close must run on the UI thread, so it goes through the root
                            // window's Invoke; it runs whether the update succeeded or failed.
                            guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                Close();
                            }));
                        });
                        thread.Start();
                        log.Debug("事件完成");
                        // Returns with ShieldEvent still set.
                        return;
                    }
                }
                // Reached when Tag holds no JToken or validation failed; clearing the flag lets
                // the user correct the input and click again.
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
    }
}
