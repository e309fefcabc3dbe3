/*
 * Edits an existing ModBus slave device in a modal form whose Tag holds that device's JToken. Load
 * calls RenderUI, which hosts the injected page control, fills the ETH protocol panel from the
 * server and pushes the form onto GUIStack. Save runs Check, which merges the page control's
 * fields and the ETH list into the Tag token. It then sends the update on a background thread and
 * closes the form back on the UI thread. FormClosing calls CloseUI, which pops GUIStack and closes
 * both sub-controls, so Tag must be set before the form is shown.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using PelmeDor.P700.GUI.ModBus;
using TorvoLin;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "UpdateModBusSlaveDevicePageForm", Type = typeof(UpdateModBusSlaveDevicePageForm))]
    public class UpdateModBusSlaveDevicePageForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Returns the panel that InitializeComponent creates.
        /// </summary>
        [AppInjection]
        public ETHProtocolConfigPanel ETHConfigPanel
        {
            get
            {
                return this.ethProtocolConfigPanel;
            }
        }

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("ModBusSlaveDevicePageControl")]
        public ModBusSlaveDevicePageControl PageControl;

        /// <summary>
        /// Set while the form is being built or rendered. saveBtn_Click also holds it true from the
        /// first accepted click onward, so a repeated click during a save does nothing.
        /// </summary>
        private bool ShieldEvent;

        private IContainer components = null;
        private ETHProtocolConfigPanel ethProtocolConfigPanel;
        private Button saveBtn;
        private Button resetBtn;
        private Panel topPanel;
        private GroupBox ethGB;

        //实现IAppUI
        public void RenderUI()
        {
            ShieldEvent = true;

            JToken deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                string devicePageId = deviceJToken.Value<string>("Id");

                // The page control shares the same device token as this form and fills the top
                // panel.
                PageControl.Tag = deviceJToken;
                PageControl.Dock = DockStyle.Fill;
                topPanel.Controls.Add(PageControl);

                log.Debug("调用数据库模块获取网络配置列表");
                JArray ethJArray = null;
                // The protocol list is keyed by the device's "Id". A failed or empty reply leaves
                // the ETH panel unrendered.
                this.ServerClient.CreateRequest(
                    "/ETHProtocol/GetProtocolList",
                    devicePageId
                )
                .Success((object ethListObject) =>
                {
                    log.Debug("数据库模块成功获取网络配置列表");
                    ethJArray = ethListObject as JArray;
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取网络配置列表");
                })
                .Request();

                if (ethJArray != null && ethJArray.Count > 0)
                {
                    this.ethProtocolConfigPanel.Tag = ethJArray;
                    this.ethProtocolConfigPanel.RenderUI();
                }
            }

            ShieldEvent = false;

            // The push happens even when Tag is null. It is paired with the single Pop in CloseUI.
            this.GUIStack.Push(this);
        }

        //实现IAppUI
        public void CloseUI()
        {
            // GUIStack is set to null after popping, so a second CloseUI call does not pop again.
            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }
            this.LanguageHelper = null;
            this.ServerClient = null;
            if (this.PageControl != null)
            {
                this.PageControl.CloseUI();
            }
            if (this.ethProtocolConfigPanel != null)
            {
                this.ethProtocolConfigPanel.CloseUI();
            }
        }

        public UpdateModBusSlaveDevicePageForm()
        {
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false;
        }

        /// <summary>
        /// Returns the updated device token, or null if either sub-check fails or Tag is not a
        /// JToken. The &amp;&amp; short-circuits, so the ETH list is checked only after the device
        /// fields pass.
        /// </summary>
        private JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");

            JToken deviceJToken = null;
            JArray ethJArray = null;

            bool accessable = false;

            JToken deviceConfigJToken = null;
            if (this.PageControl.CheckDevice(out deviceConfigJToken)
                && this.ethProtocolConfigPanel.CheckETHList(out ethJArray))
            {
                deviceJToken = this.Tag as JToken;
                if (deviceJToken != null)
                {
                    // Eight fields are copied onto the Tag token itself, along with the ETH list.
                    // The form's own token is changed even though the server update happens later.
                    deviceJToken["Name"] = deviceConfigJToken["Name"];
                    deviceJToken["PositionId"] = deviceConfigJToken["PositionId"];
                    deviceJToken["PositionName"] = deviceConfigJToken["PositionName"];
                    deviceJToken["Protocol"] = deviceConfigJToken["Protocol"];
                    deviceJToken["ScanRate"] = deviceConfigJToken["ScanRate"];
                    deviceJToken["TCPTimeout"] = deviceConfigJToken["TCPTimeout"];
                    deviceJToken["TCPPort"] = deviceConfigJToken["TCPPort"];
                    deviceJToken["AddrType"] = deviceConfigJToken["AddrType"];
                    deviceJToken["ETHList"] = ethJArray;

                    accessable = true;
                }
            }

            log.Debug("检查完成");

            if (accessable)
            {
                return deviceJToken;
            }
            else
            {
                return null;
            }
        }

        private void UpdateModBusSlaveDevicePageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void UpdateModBusSlaveDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        private void resetBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            // An accepted click sets the guard. If the check succeeds, the guard stays set until
            // the form closes.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                JToken deviceJToken = this.Check();

                if (deviceJToken != null)
                {

                    log.Debug("调用异步任务模块修改从站设备");

                    // GUIStack is copied to a local because CloseUI sets the field to null when
                    // the form closes before the thread finishes.
                    IGUIStack guiStack = this.GUIStack;
                    new Thread(new ThreadStart(() =>
                    {
                        this.ServerClient.CreateRequest(
                            "/Actuator/Slave/ModBus/UpdateDevice",
                            deviceJToken
                        )
                        .Success((object _) =>
                        {
                            log.Debug("异步任务模块成功修改从站设备");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "异步任务模块未能成功修改从站设备");
                        })
                        .Request();

                        guiStack.RootGUI.Invoke(new MethodInvoker(() => {
                            // The form may already be closed and disposed by the time the request
                            // returns, for example through the other button. Close is skipped in
                            // that case.
                            if (!this.IsDisposed)
                            {
                                this.Close();
                            }
                        }));

                    })).Start();
                }
                else
                {
                    // A failed check releases the guard so that the user can correct the input and
                    // save again.
                    this.ShieldEvent = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and text come from the form's resources. The handlers that drive the form's
        /// lifecycle are wired here: Load runs RenderUI, FormClosing runs CloseUI, and resetBtn
        /// only closes the form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateModBusSlaveDevicePageForm));
            this.ethProtocolConfigPanel = new ETHProtocolConfigPanel();
            this.saveBtn = new Button();
            this.resetBtn = new Button();
            this.topPanel = new Panel();
            this.ethGB = new GroupBox();
            this.ethGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // ethProtocolConfigPanel
            // 
            resources.ApplyResources(this.ethProtocolConfigPanel, "ethProtocolConfigPanel");
            this.ethProtocolConfigPanel.Name = "ethProtocolConfigPanel";
            // 
            // saveBtn
            // 
            resources.ApplyResources(this.saveBtn, "saveBtn");
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new EventHandler(this.saveBtn_Click);
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new EventHandler(this.resetBtn_Click);
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // ethGB
            // 
            resources.ApplyResources(this.ethGB, "ethGB");
            this.ethGB.Controls.Add(this.ethProtocolConfigPanel);
            this.ethGB.Name = "ethGB";
            this.ethGB.TabStop = false;
            // 
            // UpdateModBusSlaveDevicePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.resetBtn);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.ethGB);
            this.Controls.Add(this.topPanel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateModBusSlaveDevicePageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.UpdateModBusSlaveDevicePageForm_FormClosing);
            this.Load += new EventHandler(this.UpdateModBusSlaveDevicePageForm_Load);
            this.ethGB.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
