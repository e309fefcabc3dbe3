namespace PelmeDor.P500.GUI
{
    using NLog;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Mimevan.Tools.UI.Local;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Windows.Forms;
    using TorvoLin;

    /// <summary>
    /// 修改CI510从机端口设备窗口
    /// </summary>
    [AppUI(Name = "UpdateCI510SlaveDevicePageForm", Type = typeof(UpdateCI510SlaveDevicePageForm))]
    public partial class UpdateCI510SlaveDevicePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 事件服务器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;
        /// <summary>
        /// 窗体堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;
        /// <summary>
        /// 从机控制器页面
        /// </summary>
        [AppResource("CI510SlaveDevicePageControl")]
        public CI510SlaveDevicePageControl PageControl = null;
        /// <summary>
        /// 事件屏蔽
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 在创建窗体后渲染UI的内容
        /// </summary>
        public void RenderUI()
        {
            // The page control is embedded only when the form was given a JToken in Tag; without
            // one the panel stays empty and okBtn would still call Check on the unattached
            // control.
            if (this.Tag is JToken Data)
            {
                this.PageControl.Tag = Data;
                this.PageControl.Dock = DockStyle.Fill;
                this.markPanel.Controls.Add(this.PageControl);
            }
            // Push happens even without data, so CloseUI can always Pop exactly once to keep the
            // stack balanced.
            this.GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭UI的释放工作
        /// </summary>
        public void CloseUI()
        {
            // CloseUI runs from FormClosing, so it must run at most once per shown form: after it,
            // PageControl and GUIStack are null and a second call would throw.
            this.PageControl.CloseUI();
            this.PageControl = null;
            this.GUIStack.Pop();
            this.GUIStack = null;
            this.ServerClient = null;
        }
        #region 自定义代码

        /// <summary>
        /// 修改CI510设备窗口
        /// </summary>
        public UpdateCI510SlaveDevicePageForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void UpdateCI510SlaveDevicePageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void UpdateCI510SlaveDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }
        /// <summary>
        /// 退出按钮
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 确认按钮
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("编辑CI510从站设备的按钮的点击事件...");
            // ShieldEvent drops re-entrant clicks while a request is being built; it is cleared
            // again whether or not Check returned data.
            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;
                // When Check returns no JToken the dialog stays open so the user can correct
                // input.
                if (this.PageControl.Check() is JToken DeviceData)
                {
                    log.Debug("调用数据库模块修改控制器设备");
                    // The form closes only once the update succeeds; on failure the user is told
                    // and the form stays open. Closing triggers FormClosing and CloseUI, which
                    // nulls PageControl and GUIStack before this handler finishes.
                    this.ServerClient.CreateRequest("/Business/Slave/UpdateDevice", DeviceData)
                        .Success(_ =>
                        {
                            log.Debug("数据库模块成功修改控制器设备");
                            this.Close();
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功修改控制器设备");
                            MessageBox.Show(this, "修改CI510从站设备失败", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }).Request();
                }
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        #endregion
    }
}
