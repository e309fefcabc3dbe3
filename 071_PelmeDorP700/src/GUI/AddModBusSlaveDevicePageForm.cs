/*
 * Dialog for adding a ModBus slave device, driven by the device JToken placed in Tag. Load runs
 * RenderUI, which hosts the injected device page control in the top panel and feeds the token's
 * ETHList to the ETH panel. Save asks both panels to validate, merges their results back into the
 * same token and sends it as an add request on a worker thread; the form then closes itself on the
 * UI thread. FormClosing runs CloseUI, which pops the GUIStack entry pushed by RenderUI and
 * releases the injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;
using PelmeDor.P700.GUI.ModBus;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// ModBus从站设备添加界面
    /// </summary>
    [AppUI(Name = "AddModBusSlaveDevicePageForm", Type = typeof(AddModBusSlaveDevicePageForm))]
    public partial class AddModBusSlaveDevicePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource()]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("ModBusSlaveDevicePageControl")]
        public ModBusSlaveDevicePageControl PageControl;

        /// <summary>
        /// Exposes the designer-created ETH panel; the getter returns the same instance that
        /// RenderUI and Check use.
        /// </summary>
        [AppInjection()]
        public ETHProtocolConfigPanel ETHConfigPanel
        {
            get { return this.ethProtocolConfigPanel; }
        }

        /// <summary>
        /// Set during construction, rendering and a running save; saveBtn_Click ignores clicks
        /// while it is true.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 渲染
        /// </summary>
        public void RenderUI()
        {
            // Only the JToken case fills the panels; with any other Tag both stay empty, yet the
            // form is still pushed onto GUIStack at the end.
            ShieldEvent = true;
            if (this.Tag is JToken deviceJToken)
            {
                // 下输入框界面
                PageControl.Tag = deviceJToken;
                PageControl.Dock = DockStyle.Fill;
                this.topPanel.Controls.Add(PageControl);

                // ETH参数Panel
                JArray ethtJArray = deviceJToken["ETHList"] as JArray;
                // When ETHList is missing or is not an array, the cast yields null and the panel
                // gets a null Tag.
                ethProtocolConfigPanel.Tag = ethtJArray;
                ethProtocolConfigPanel.RenderUI();
            }
            ShieldEvent = false;
            GUIStack.Push(this);
        }
        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // Popping only while GUIStack is still set, then nulling it, keeps a second CloseUI
            // call from popping another entry.
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }
            LanguageHelper = null;
            ServerClient = null;
            if (PageControl != null)
            {
                PageControl.CloseUI();
            }

            if (ethProtocolConfigPanel != null) { ethProtocolConfigPanel.CloseUI(); }
        }

        public AddModBusSlaveDevicePageForm()
        {
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false;
        }

        /// <summary>
        /// 检查
        /// 检查用户的输入的内容是否正确，如果不正确，
        /// 使用提示框提示用户，如果正确，将用户输入的内容保存到Tag中
        /// </summary>
        private JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");
            JToken deviceJToken = null;
            JArray ethJArray = null;
            bool success = false;
            // The && short-circuits, so CheckETHList runs only after CheckDevice has passed.
            JToken tempSlaveDeviceJToken = null;
            // 设备面板与ETH面板检查
            if (PageControl.CheckDevice(out tempSlaveDeviceJToken) && ethProtocolConfigPanel.CheckETHList(out ethJArray))
            {
                // 如果输入的都正确，保存到Tag中
                deviceJToken = this.Tag as JToken;
                // Fields are written onto the JToken held in Tag itself, so the caller's object
                // changes as well as being returned; with no JToken in Tag the result is null.
                if (deviceJToken != null)
                {
                    deviceJToken["Name"] = tempSlaveDeviceJToken["Name"];
                    deviceJToken["PositionId"] = tempSlaveDeviceJToken["PositionId"];
                    deviceJToken["PositionName"] = tempSlaveDeviceJToken["PositionName"];
                    deviceJToken["Protocol"] = tempSlaveDeviceJToken["Protocol"];
                    deviceJToken["ScanRate"] = tempSlaveDeviceJToken["ScanRate"];
                    deviceJToken["TCPTimeout"] = tempSlaveDeviceJToken["TCPTimeout"];
                    deviceJToken["TCPPort"] = tempSlaveDeviceJToken["TCPPort"];
                    deviceJToken["AddrType"] = tempSlaveDeviceJToken["AddrType"];
                    deviceJToken["ETHList"] = ethJArray;
                    success = true;
                }
            }
            log.Debug("检查完成");
            // Null means either a failed check or a missing Tag; saveBtn_Click treats both as
            // nothing to send.
            if (success) { return deviceJToken; }
            return null;
        }

        /// <summary>
        /// 界面载入时
        /// </summary>
        private void AddModBusSlaveDevicePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }
        /// <summary>
        /// 界面关闭时
        /// </summary>
        private void AddModBusSlaveDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }
        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which runs CloseUI.
            Close();
        }
        /// <summary>
        /// 保存按钮点击事件
        /// </summary>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                // Blocks re-entry during validation and, once the request is sent, until the
                // form closes.
                ShieldEvent = true;
                // 文本框的输入检查
                JToken deviceJToken = Check();
                if (deviceJToken != null)
                {
                    log.Debug("调用异步任务模块修改从站设备");
                    // Locals keep the client and stack for the worker thread, because CloseUI
                    // nulls these fields when the form closes.
                    IEventServerClient serverClient = ServerClient;
                    IGUIStack guiStack = GUIStack;
                    Thread tempThread = new Thread(delegate ()
                    {
                        serverClient.CreateRequest("/Business/Slave/AddDevice", deviceJToken).Success(_ =>
                        {
                            log.Debug("异步任务模块成功修改从站设备");
                        }).Error(ex =>
                        {
                            log.Error(ex, "异步任务模块未能成功修改从站设备");
                        }).Request();
                        // Close must run on the UI thread, so it is marshalled through the root
                        // GUI; IsDisposed skips it when the form is already gone. This runs once
                        // Request returns, whether the add succeeded or failed.
                        guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            if (!IsDisposed) { Close(); }
                        }));
                    });
                    tempThread.Start();
                }

                // Reset only when the check fails; while the add request runs the guard stays set
                // until the form closes.
                if (deviceJToken == null) { ShieldEvent = false; }
            }
        }
    }
}
