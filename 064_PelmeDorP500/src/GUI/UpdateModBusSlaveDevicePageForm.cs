/*
 * Dialog that edits an existing ModBus slave device. It hosts ModBusSlaveDevicePageControl in
 * markPanel, hands the page the device JToken from its own Tag, and on OK sends the token returned
 * by the page's Check to "/Business/Slave/UpdateDevice". It pushes itself onto GUIStack when
 * rendered on Load. It pops itself and closes the page control from FormClosing, so every way of
 * closing runs the same cleanup.
 */
using System;
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NLog;

using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "UpdateModBusSlaveDevicePageForm", Type = typeof(UpdateModBusSlaveDevicePageForm))]
    public partial class UpdateModBusSlaveDevicePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /* 事件服务客户端 */
        [AppResource]
        public IEventServerClient ServerClient;

        /* 界面堆栈管理 */
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        
        /* 自定义页 */
        [AppResource("ModBusSlaveDevicePageControl")]
        public ModBusSlaveDevicePageControl PageControl;

        /* 日志记录器 */
        private static Logger log = LogManager.GetCurrentClassLogger();    // 获取日志记录器

        // 屏蔽文本框的文案改变事件
        private bool ShieldEvent;


        public UpdateModBusSlaveDevicePageForm()
        {
            InitializeComponent();
        } 


        /* 界面渲染 */
        public void RenderUI()
        {
            // 获取返回结果
            JToken deviceJToken = Tag as JToken;

            if (deviceJToken != null)
            {
                // Tag is passed on before the page is added to markPanel, because the page renders
                // from its Tag on its own Load.
                PageControl.Tag = deviceJToken;
                PageControl.Dock = DockStyle.Fill;

                // 增加自定义页
                markPanel.Controls.Add(PageControl);
            }

            // The push happens even without a device, so the pop in CloseUI always has a matching
            // entry.
            GUIStack.Push(this);
        }


        /* 界面关闭 */
        public void CloseUI()
        {
            // The page is closed first, while PageControl is still set.
            PageControl.CloseUI();
            PageControl = null;

            GUIStack.Pop();
            GUIStack = null;
            ServerClient = null;
        }


        // 窗口关闭
        private void UpdateModBusSlaveDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        // 取消按钮
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }


        // 保存按钮
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改ModBus从站设备的按钮的点击事件...");
            // 禁止事件重入 
            if (!ShieldEvent)
            {
                // Stops a second click from starting another check and request before this one
                // finishes.
                ShieldEvent = true;

                // 获取返回结果
                JToken data = PageControl.Check();

                // 检查是否正确
                if (data != null)
                {
                    // 调用数据库模块来修改
                    log.Debug("调用数据库模块修改控制器设备");
                    // The form closes only once the update succeeds; on failure the user is told
                    // and the form stays open.
                    ServerClient.CreateRequest("/Business/Slave/UpdateDevice", data)
                       .Success(_ =>
                       {
                           log.Debug("数据库模块成功修改控制器设备");
                           // 自动关闭
                           Close();
                       })
                       .Error(ex =>
                       {
                           log.Error(ex, "数据库模块未能成功修改控制器设备");
                           MessageBox.Show(this, "修改ModBus从站设备失败", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                       })
                       .Request();
                }

                // Reset on every path, including a failed check or request, so the user can retry.
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        private void UpdateModBusSlaveDevicePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }
    }
}
