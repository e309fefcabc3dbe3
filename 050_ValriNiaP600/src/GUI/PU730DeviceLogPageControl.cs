/*
 * Saves a remote device's log into a local folder. When OK is pressed, the device IP is read from
 * the JToken in Tag and the user picks a folder, which is created if it does not exist. A worker
 * thread then sends the folder path and the IP in one request and logs the result. RenderUI does
 * nothing, and CloseUI drops the server and GUI stack references.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using System.IO;

namespace ValriNia.P600.GUI
{
    /// <summary>
    /// 设备日志页控件
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "PU730DeviceLogPageControl", Type = typeof(PU730DeviceLogPageControl))]
    public class PU730DeviceLogPageControl: UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        #region 组件变量
        private IContainer components = null;
        private TableLayoutPanel centerTLP;
        private Button okBtn;
        private FolderBrowserDialog folderBrowserDialog;
        #endregion
        #region 组件资源
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("GUIStack")] public TorvoLin.IGUIStack GUIStack;
        #endregion
        #region 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
        #region 成员变量
        /// <summary>
        /// Set while an OK click is being handled, so that a nested click arriving during that time
        /// returns at once.
        /// </summary>
        private bool ShieldEvent;
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public PU730DeviceLogPageControl()
        {
            InitializeComponent();
        }
        #endregion
        #region IAppUI 接口实现
        #region IAppUIRender 接口实现
        public void RenderUI()
        {
        }
        #endregion
        #region IAppUICloser 接口实现
        public void CloseUI()
        {
            ServerClient = null;
            GUIStack = null;
        }
        #endregion
        #endregion
        #region 窗体事件

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;
            OnOKButtonClicked();
            ShieldEvent = false;
        }
        #endregion
        #region 内部函数
        private bool OnOKButtonClicked()
        {
            /* 检查输入项目 */
            if (!(Tag is JToken rawInputJToken))
            {
                return false;
            }
            // This is the device's address, read from the JToken in Tag; when it is absent, the
            // click ends with only a log entry.
            string ipAddress = rawInputJToken.Value<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                log.Error("无法获取设备的IP地址");
                return false;
            }

            /* 获取目录 */
            DialogResult result = folderBrowserDialog.ShowDialog(GUIStack.Peek());
            if (result != DialogResult.OK)
            {
                return false;
            }
            string directoryPath = folderBrowserDialog.SelectedPath;
            if (string.IsNullOrEmpty(directoryPath))
            {
                return false;
            }
            // A missing folder is created before the request is sent. If creation throws, the
            // error is logged and no request goes out.
            if (!Directory.Exists(directoryPath))
            {
                try
                {
                    Directory.CreateDirectory(directoryPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录: DirectoryPath: {0}", directoryPath);
                    return false;
                }
            }

            // The request runs off the UI thread so the form stays responsive while it waits; both
            // values are captured before the thread starts.
            new Thread(() =>
            {
                log.Debug("调用远程任务模块获取设备日志");
                var param = new JObject();
                param["DirectoryPath"] = directoryPath;
                param["IPAddress"] = ipAddress;
                ServerClient.CreateRequest("/Remoter/PU730/GetDeviceLog", param)
                    .Success((_) =>
                    {
                        log.Debug("远程任务模块成功获取设备日志");
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "远程任务模块未能成功获取设备日志");
                    })
                    .Request();
            }).Start();
            // True means the request thread was started; success or failure of the download is
            // only logged.
            return true;
        }
        #region 组件初始化
        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal, while the base call
            // runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 组件初始化
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PU730DeviceLogPageControl));
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.centerTLP.SuspendLayout();
            this.SuspendLayout();
            // centerTLP
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.okBtn, 1, 0);
            this.centerTLP.Name = "centerTLP";
            // okBtn
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // PU730DeviceLogPageControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "DeviceLogPageControl";
            this.centerTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
