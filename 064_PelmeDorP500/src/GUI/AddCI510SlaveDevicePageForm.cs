/*
 * Shows the injected CI510 slave device page control inside a dialog and sends its data as a new
 * slave device. RenderUI places the control when Tag holds a JToken and pushes the form onto the
 * GUI stack. Closing the form by any path runs CloseUI, which pops that entry and releases the
 * injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "AddCI510SlaveDevicePageForm", Type = typeof(AddCI510SlaveDevicePageForm))]
    public partial class AddCI510SlaveDevicePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("CI510SlaveDevicePageControl")]
        public CI510SlaveDevicePageControl PageControl;

        private bool ShieldEvent;

        public AddCI510SlaveDevicePageForm()
        {
            InitializeComponent();
        }

        private void AddCI510SlaveDevicePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Runs on Load. The push happens even when Tag is not a JToken, which pairs it with the
        /// Pop in CloseUI.
        /// </summary>
        public void RenderUI()
        {
            if (this.Tag is JToken slaveDeviceJToken)
            {
                // 从站页面控件初始化
                PageControl.Tag = slaveDeviceJToken;
                PageControl.Dock = DockStyle.Fill;
                this.markPanel.Controls.Add(PageControl);
            }

            // 页面窗体初始化
            GUIStack.Push(this);
        }

        private void AddCI510SlaveDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Called from FormClosing, so it runs after both OK and Cancel. It closes the page control
        /// before popping this form from the GUI stack.
        /// </summary>
        public void CloseUI()
        {
            PageControl.CloseUI();
            PageControl = null;

            GUIStack.Pop();
            GUIStack = null;

            ServerClient = null;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加CI510从站设备的按钮的点击事件...");
            // ShieldEvent blocks a nested click while this handler runs. It is cleared at the end
            // whether or not Check returned data.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // When Check yields no JToken, the form stays open. Otherwise the form closes once
                // Request() returns, after either Success or Error, and an error is only logged.
                if (PageControl.Check() is JToken deviceJToken)
                {
                    log.Debug("调用数据库模块修改控制器设备");
                    ServerClient.CreateRequest("/Business/Slave/AddDevice", deviceJToken).Success(
                        (_) =>
                        {
                            log.Debug("数据库模块成功修改控制器设备");
                        }).Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功修改控制器设备");
                        }).Request();

                    this.Close();
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
    }
}
