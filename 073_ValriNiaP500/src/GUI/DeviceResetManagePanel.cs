/*
 * Provides a panel with two buttons that, after a Yes/No confirmation, ask the Remoter module
 * through the event server client to restart a device or to restore its factory settings. Both
 * handlers take the target device from NetworkCardId and IPAddress in the JToken stored in Tag.
 * They translate the prompt through LanguageHelper and issue the request on a new background
 * thread whose outcome is only logged. The two handlers share one ShieldEvent flag, so while
 * either is inside its handler, a click on either button is skipped. CloseUI drops the injected
 * resources.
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
    /// 设备重置管理面板
    /// </summary>
    public partial class DeviceResetManagePanel : UserControl, IAppUI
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
        public DeviceResetManagePanel()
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
        /// 重启设备按钮被点击
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void rebootPLCBtn_Click(object sender, EventArgs e)
        {
            log.Debug("重启设备事件...");

            // The flag is raised before the confirmation box and lowered after the thread starts,
            // so a click processed while this handler is still running is ignored; the restart
            // request itself runs outside this guard.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                //获取参数
                JToken param = this.Tag as JToken;
                // No JToken in Tag means no device to address, so nothing is asked or sent.
                if (param != null)
                {
                    //提取参数
                    string networkCardId = param.Value<string>("NetworkCardId");
                    string ipAddress = param.Value<string>("IPAddress");

                    //询问
                    string messageType = this.LanguageHelper.Translate("${P500.MessageType.Question}");
                    string message = this.LanguageHelper.Translate("${P500.RestartDevice}");
                    DialogResult yesOrNo = MessageBox.Show(message, messageType, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    //用户选择重启
                    if (yesOrNo == DialogResult.Yes)
                    {
                        //调用Remoter模块重启设备
                        log.Debug("调用异步任务模块重启设备");
                        // Only a Yes answer reaches here; the request body is just the device
                        // identity, {NetworkCardId, IPAddress}, sent to /Remoter/RestartDevice.
                        JToken restartDeviceParam = new JObject();
                        restartDeviceParam["NetworkCardId"] = networkCardId;
                        restartDeviceParam["IPAddress"] = ipAddress;
                        // The request is made on a new thread so the UI thread is not held while
                        // it runs; success or failure is written only to the log.
                        Thread restartDeviceThread = new Thread(new ThreadStart(() =>
                        {
                            this.ServerClient.CreateRequest("/Remoter/RestartDevice", restartDeviceParam)
                            .Success(_ =>
                            {
                                log.Debug("异步任务模块成功重启设备");
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "异步任务模块未能成功重启设备");
                            })
                            .Request();
                        }));
                        restartDeviceThread.Start();
                    }
                }

                this.ShieldEvent = false;
            }

            log.Debug("事件完成");
        }

        /// <summary>
        /// 恢复出厂设置按钮被点击
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            log.Debug("恢复出厂设置事件...");

            // This is the same field the restart handler uses, so the two actions cannot overlap
            // while either handler is running.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                //获取参数
                JToken param = this.Tag as JToken;
                if (param != null)
                {
                    //提取参数
                    string networkCardId = param.Value<string>("NetworkCardId");
                    string ipAddress = param.Value<string>("IPAddress");

                    //询问
                    string messageType = this.LanguageHelper.Translate("${P500.MessageType.Question}");
                    // Uses the factory-reset prompt key; the rest follows the restart flow step
                    // for step.
                    string message = this.LanguageHelper.Translate("${P500.RestoreFactorySettings}");
                    DialogResult yesOrNo = MessageBox.Show(message, messageType, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    //用户选择继续
                    if (yesOrNo == DialogResult.Yes)
                    {
                        //调用Remoter模块恢复设备出厂设置
                        log.Debug("调用异步任务模块恢复设备出厂设置");
                        // The body is identical to the restart request; only the
                        // /Remoter/ResetDevice route differs, so the route alone selects the
                        // action on the device.
                        JToken resetDeviceParam = new JObject();
                        resetDeviceParam["NetworkCardId"] = networkCardId;
                        resetDeviceParam["IPAddress"] = ipAddress;
                        // Runs on its own thread like the restart; the outcome is logged and never
                        // reported to the user.
                        Thread resetDeviceThread = new Thread(new ThreadStart(() =>
                        {
                            this.ServerClient.CreateRequest("/Remoter/ResetDevice", resetDeviceParam)
                            .Success(_ =>
                            {
                                log.Debug("异步任务模块成功恢复设备出厂设置");
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "异步任务模块未能成功恢复设备出厂设置");
                            })
                            .Request();
                        }));
                        resetDeviceThread.Start();
                    }
                }

                this.ShieldEvent = false;
            }

            log.Debug("事件完成");
        }
    }
}
