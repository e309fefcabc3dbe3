/*
 * Edits a PU710 device record held as a JSON token in the form's Tag and sends it to the server.
 * On load the form pushes itself onto the shared GUI stack. It then fills the Ethernet and serial
 * panels from the record's ETHList and COMList arrays, and the redundancy box from its Redundance
 * flag. Closing pops the stack again. Save validates the Ethernet panel, writes the checkbox back
 * into the same token, and posts it on a worker thread to the remote UpdateDevice request.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace ValriNia.P700
{
    /// <summary>
    /// PU710配置窗口
    /// </summary>
    [AppUI(Names = new string[] { "PU710ConfigurationForm" }, Types = new Type[] { typeof(PU710ConfigurationForm) })]
    public partial class PU710ConfigurationForm: Form,ISytavikEditingForm
    {
        #region Injection
        /// <summary>
        /// 服务端客户端
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;
        #endregion

        #region Local Field
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region ETH1&ETH2
        /// <summary>
        /// 物理网络结点组
        /// </summary>
        private ETHGroupPanel ethGroupPanel;
        /// <summary>
        /// 物理网络结点组
        /// </summary>
        public ETHGroupPanel ETHGroupPanel { get => ethGroupPanel; set => ethGroupPanel = value; }
        #endregion
        #region COM1-COM2
        /// <summary>
        /// 串口组
        /// </summary>
        private COMGroupPanel comGroupPanel;
        /// <summary>
        /// 串口组
        /// </summary>
        [AppInjection]
        public COMGroupPanel COMGroupPanel { get => comGroupPanel; set => comGroupPanel = value; }
        #endregion
        #endregion

        #region Constructor
        public PU710ConfigurationForm()
        {
            InitializeComponent();
        }
        #endregion
        #region Implement Interface
        /// <summary>
        /// 基础配置改变了
        /// </summary>
        public void OnChanged()
        {
            // Callback from the editing-form interface when the base configuration changes; it
            // only re-enables Save and does not check or send anything.
            saveBtn.Enabled = true;
        }
        #endregion
        #region Local Function
        #region Check
        /// <summary>
        /// 检查
        /// </summary>
        /// <returns></returns>
        private JToken Check()
        {
            JToken node = null;
            // Only the Ethernet panel's check decides success; a null result tells saveBtn_Click
            // to send nothing.
            bool success=true;
            success=ethGroupPanel.Check();
            if (success)
            {
                // The token is the Tag object itself, not a copy, so setting Redundance changes
                // the record shared with whoever set the Tag, even if the request later fails.
                node = this.Tag as JToken;
                node["Redundance"] = redundanceCBB.Checked;
            }
            return node;
        }
        #endregion
        #region UI Event
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PU710ConfigurationForm_Load(object sender, EventArgs e)
        {
            // Pushed here and popped in FormClosing, so while the dialog is open it is the top of
            // the GUI stack that other forms use as dialog owner.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);
            JToken node = this.Tag as JToken;
            if (node is not null)
            {
                #region ETHList
                JArray nodes = node["ETHList"] as JArray;
                if (nodes is not null)
                {
                    // A missing or empty ETHList leaves the Ethernet panel as the designer built
                    // it.
                    if (nodes.Count>0)
                    {
                        ethGroupPanel.Tag = nodes;
                        ethGroupPanel.Fill();
                    }
                }
                #endregion
                #region COMList
                JArray nodes2 = node["COMList"] as JArray;
                if (nodes2 is not null)
                {
                    if (nodes2.Count>0)
                    {
                        comGroupPanel.Tag = nodes2;
                        comGroupPanel.Fill();
                        // Serial settings are shown but locked once filled; with no COMList
                        // entries the panel keeps the designer's editable state.
                        comGroupPanel.ReadOnly = true;
                    }
                }
                #endregion
                redundanceCBB.Checked = node.Value<bool>("Redundance");
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PU710ConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }
        /// <summary>
        /// 保存按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            JToken deviceJToken=Check();
            // When validation fails nothing is sent and the dialog stays open.
            if (deviceJToken is not null)
            {
                log.Debug("调用远程任务模块保存设备配置");
                // The request runs on a new thread so the UI thread stays responsive. A new thread
                // starts with the default culture, not the UI thread's, so its UI culture is set
                // from the Language service first.
                Thread thread = new Thread(() =>
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    ServerClient.CreateRequest("/Remote/PU710/UpdateDevice", deviceJToken).Success((object obj) =>
                    {
                        log.Debug("远程任务模块成功保存设备配置");
                        // The success callback runs off the UI thread, so the close is marshalled back
                        // with Invoke; the modal form ends by its result (what Close does to a modal
                        // form): under Mono a Close is lost while the task's modal page disables it.
                        this.Invoke(new MethodInvoker(() => { this.DialogResult = DialogResult.Cancel; }));
                    }).Error((Exception ex) =>
                    {
                        // A failed save is only logged; the dialog stays open and Save can be
                        // pressed again.
                        log.Error(ex, "远程任务模块未能成功保存设备配置");
                    })
                    .Request();
                });
                // The click returns at once; each press of Save starts its own thread and request.
                thread.Start();
            }
        }
        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            // Closes without sending anything; FormClosing still pops the GUI stack.
            this.Close();
        }
        #endregion
        #endregion
    }
}
