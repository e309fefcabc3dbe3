/*
 * Provides a panel with one button that asks the user where to save a device's log. It then asks
 * the Remoter module, through the event server client, to fetch that log into the chosen file. The
 * device is identified by the NetworkCardId and IPAddress values in the JToken placed in the
 * control's Tag before the click. The request runs on a new background thread, so the click
 * handler returns as soon as that thread starts and the outcome only reaches the log. CloseUI
 * drops the injected resources.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.GUI
{
    /// <summary>
    /// 设备日志管理面板
    /// </summary>
    public partial class DeviceLogManagePanel : UserControl, IAppUI
    {
        //日志器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件消息服务器客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 多语言辅助类对象
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI堆栈对象
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 屏蔽用户操作事件
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 类的构造器，其所有属性均为默认属性
        /// </summary>
        public DeviceLogManagePanel()
        {
            //初始化组件
            InitializeComponent();
        }

        /// <summary>
        /// 渲染用户界面
        /// </summary>
        public void RenderUI()
        {
        }

        /// <summary>
        /// 界面释放了相关的资源
        /// </summary>
        public void CloseUI()
        {
            //释放属性
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        /// <summary>
        /// 下载日志按钮被点击
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void downloadLogBtn_Click(object sender, EventArgs e)
        {
            log.Debug("下载日志事件...");

            // ShieldEvent skips a click that is processed while this handler is still running; it
            // is cleared once the thread has been started, so it covers the dialog and the thread
            // start but not the download itself.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                //获取参数
                JToken param = this.Tag as JToken;
                // Without a JToken in Tag there is no device to address, so the click does nothing
                // beyond resetting the flag.
                if (param != null)
                {
                    //提取参数
                    string networkCardId = param.Value<string>("NetworkCardId");
                    string ipAddress = param.Value<string>("IPAddress");

                    //选择文件
                    DialogResult filePathResult = this.saveFileDialog.ShowDialog(this.GUIStack.Peek());
                    if (filePathResult == DialogResult.OK)
                    {
                        string filePath = this.saveFileDialog.FileName;
                        // Only a confirmed dialog with a non-empty file name leads to a request;
                        // Cancel or an empty path ends the click with no message.
                        if (filePath != null && filePath.Length > 0)
                        {
                            //调用Remoter模块下载设备日志
                            log.Debug("调用远程任务模块下载设备日志");
                            // The request body is the device identity read again from Tag plus the
                            // chosen path, e.g. {NetworkCardId, IPAddress, FilePath: the file
                            // picked in the dialog}.
                            JToken downloadFileParam = new JObject();
                            downloadFileParam["NetworkCardId"] = param.Value<string>("NetworkCardId");
                            downloadFileParam["IPAddress"] = param.Value<string>("IPAddress");
                            downloadFileParam["FilePath"] = filePath;
                            // The lambda captures downloadFileParam and reads ServerClient when
                            // the thread runs; success and failure are only written to the log,
                            // and nothing is shown to the user.
                            Thread downloadLogThread = new Thread(new ThreadStart(() =>
                            {
                                this.ServerClient.CreateRequest("/Remoter/GetDeviceLog", downloadFileParam)
                                .Success(_ =>
                                {
                                    log.Debug("远程任务模块成功下载设备日志");
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "远程任务模块未能成功下载设备日志");
                                })
                                .Request();
                            }));
                            downloadLogThread.Start();
                        }
                    }
                }

                this.ShieldEvent = false;
            }

            log.Debug("事件完成");
        }
    }
}
