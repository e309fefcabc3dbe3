// CM720配置对话框。

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace ValriNia.P700
{
    [AppUI(Names = new string[] { "CM720ConfigurationForm" }, Types = new Type[] { typeof(CM720ConfigurationForm) })]
    public partial class CM720ConfigurationForm : Form, ISytavikEditingForm
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Gets sets 事件服务客户端。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// Gets sets ETH配置面板。
        /// </summary> 
        public CM720ETHGroupPanel ETHGroupPanel
        {
            get { return ethGroupPanel; }
            set { ethGroupPanel = value; }
        }

        /// <summary>
        /// 当当前编辑模块出现更改时调用（编辑模式下)。
        /// </summary>
        public void OnChanged()
        {
            saveBtn.Enabled = true;
        }

        /// <summary>
        /// 构造函数，初始化窗体。
        /// </summary>
        public CM720ConfigurationForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 检查配置界面的填写情况所有参数,返回标准的json格式配置信息。
        /// </summary>
        private JToken Check()
        {
            // Stays null when the ETH panel rejects its entries, and the caller then sends
            // nothing.
            JToken deviceJToken = null;

            bool bResult = true;

            bResult = ethGroupPanel.Check();

            if (bResult)
            {
                // The device token in Tag is changed in place, so the edited ETH values written by
                // the page panel are already part of it.
                deviceJToken = Tag as JToken;
                // Overwrites the redundancy flag with the check box state on every save, whether
                // or not it was touched.
                deviceJToken["Redundance"] = redundanceCBB.Checked;
            }

            return deviceJToken;
        }

        /// <summary>
        /// 窗口Load事件。
        /// </summary>
        private void CM720ConfigurationForm_Load(object sender, EventArgs e)
        {
            // 操作栈
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);

            // Without a JToken in Tag the panels keep their default values and the check box stays
            // unchecked.
            if (Tag is JToken device)
            {
                // The ETH array is handed over only when it has entries; an empty array leaves the
                // group panel's default Tag in place.
                if (device["ETHList"] is JArray ethArr && ethArr.Count >0)
                {
                    ethGroupPanel.Tag = ethArr;
                    ethGroupPanel.Fill();
                }

                redundanceCBB.Checked = device.Value<bool>("Redundance");
            }
        }

        /// <summary>
        /// 窗口关闭事件。
        /// </summary> 
        private void CM720ConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 操作栈
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }

        /// <summary>
        /// 保存按钮点击事件。
        /// </summary>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            JToken deviceJToken = Check();

            if (deviceJToken != null)
            {
                log.Debug("调用远程任务模块保存设备配置");
                // The request runs on a worker thread so the dialog stays responsive while the
                // remote service answers.
                new Thread(() =>
                {
                    // A new thread does not take the UI culture of the main thread, so it is set
                    // here for any text produced during the request.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));

                    ServerClient.CreateRequest("/Remote/CM720/UpdateDevice", deviceJToken)
                    .Success((_) =>
                    {
                        log.Debug("远程任务模块成功保存设备配置");
                        // The close must run on the UI thread, so the success callback marshals it
                        // through Invoke; the modal form ends by its result (what Close does to a
                        // modal form): under Mono a Close is lost while the task's modal page
                        // disables it.
                        this.Invoke(new MethodInvoker(() =>
                        {
                            DialogResult = DialogResult.Cancel;
                        }));
                    })
                    .Error((ex) =>
                    {
                        // On failure the dialog stays open and the error is only logged.
                        log.Error(ex, "远程任务模块未能成功保存设备配置");
                    })
                    .Request();
                }).Start();
            }
        }

        /// <summary>
        /// 撤销按钮点击事件。
        /// </summary>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
