/*
 * Shows a dialog to edit an existing CM720 slave device. RenderUI gives the device JSON in Tag to
 * the injected page control, docks that control in the top panel, and fills the Ethernet protocol
 * panel from a server list. Save runs Check, which validates both panels, merges their values into
 * the Tag token and returns it, or null. It then sends the update on a worker thread and closes
 * the form on success. Closing by any path runs CloseUI, which pops the GUI stack, drops the
 * services and closes both child panels.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using PelmeDor.P700.GUI.CM720;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "UpdateCM720SlaveDevicePageForm", Type = typeof(UpdateCM720SlaveDevicePageForm))]
    public class UpdateCM720SlaveDevicePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Returns the panel created in InitializeComponent. It has no setter, so the exposed
        /// instance is always the one shown in ethGB.
        /// </summary>
        [AppInjection]
        public ETHProtocolConfigPanel ETHConfigPanel { get { return this.ethProtocolConfigPanel; } }

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Shown in the top panel and given the same Tag token. Check relies on its CheckDevice and
        /// OldDPTemplate.
        /// </summary>
        [AppResource("CM720SlaveDevicePageControl")]
        public CM720SlaveDevicePageControl PageControl;

        /// <summary>
        /// True while the form renders and while a save is running; saveBtn_Click ignores clicks
        /// while it is set.
        /// </summary>
        private bool ShieldEvent; //防风暴标志

        private System.ComponentModel.IContainer components = null;
        private ETHProtocolConfigPanel ethProtocolConfigPanel;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.GroupBox ethGB;

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;

            //获取数据
            if (Tag is JToken siJToken)
            {
                string uid = siJToken.Value<string>("Id");

                // The page control renders from this token when its own Load event fires.
                PageControl.Tag = siJToken;
                PageControl.Dock = DockStyle.Fill;
                this.topPanel.Controls.Add(PageControl);

                log.Debug("调用数据库模块获取网络配置列表");
                JArray ethJArray = null;
                // The Ethernet list is fetched by device id. The reply is read right after Request
                // returns and stays null on an error or a non-array reply.
                ServerClient.CreateRequest("/ETHProtocol/GetProtocolList", uid)
                    .Success((object ethListObject) =>
                    {
                        log.Debug("数据库模块成功获取网络配置列表");
                        ethJArray = ethListObject as JArray;
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取网络配置列表");
                    }).Request();

                // With an empty or failed list, the panel is neither given data nor rendered.
                if (ethJArray != null && ethJArray.Count > 0)
                {
                    this.ethProtocolConfigPanel.Tag = ethJArray;
                    this.ethProtocolConfigPanel.RenderUI();
                }
            }
            ShieldEvent = false;

            //压入GUI栈
            GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            //从GUI栈中移除GUI
            if (GUIStack != null)
            {
                // Pops once, then GUIStack is set to null so a repeated CloseUI does not pop
                // again.
                GUIStack.Pop();
                GUIStack = null;
            }

            //释放资源
            LanguageHelper = null;
            ServerClient = null;
            // Both child panels are closed here too, so their own cleanup runs when this form
            // closes.
            if (PageControl != null)
            {
                PageControl.CloseUI();
            }
            if (this.ethProtocolConfigPanel != null)
            {
                this.ethProtocolConfigPanel.CloseUI();
            }
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        public UpdateCM720SlaveDevicePageForm()
        {
            ShieldEvent = true; //防风暴开始
            InitializeComponent();
            ShieldEvent = false; //防风暴结束
        }

        /// <summary>
        /// 检查用户的输入是否正确
        /// </summary>
        /// <returns>正确则返回配置数据, 不正确则返回null</returns>
        private JToken Check()
        {
            // The device page is checked first, then the Ethernet list. The first check that fails
            // skips the rest, and the result is null.
            log.Debug("检查用户的输入是否正确...");

            //配置数据
            JToken siJToken = null;
            JArray ethJArray = null;

            bool ok = false;

            //检查设备配置
            JToken deviceJToken = null;
            if (PageControl.CheckDevice(out deviceJToken))
            {
                //检查网络协议
                if (ethProtocolConfigPanel.CheckETHList(out ethJArray))
                {
                    // The Tag token is changed in place, so it keeps the new values even when a
                    // later step makes Check return null.
                    siJToken = Tag as JToken;
                    if (siJToken != null)
                    {
                        siJToken["Name"] = deviceJToken["Name"];
                        siJToken["PositionId"] = deviceJToken["PositionId"];
                        siJToken["PositionName"] = deviceJToken["PositionName"];
                        siJToken["Protocol"] = deviceJToken["Protocol"];
                        siJToken["ScanRate"] = deviceJToken["ScanRate"];
                        siJToken["TCPTimeout"] = deviceJToken["TCPTimeout"];
                        siJToken["AddrType"] = deviceJToken["AddrType"];
                        siJToken["ConfigTemplateId"] = deviceJToken["ConfigTemplateId"];
                        // The whole Ethernet list is replaced with the panel's checked result.
                        siJToken["ETHList"] = ethJArray;

                        // A device rendered without a DP config has an empty OldDPTemplate, so it
                        // passes without the extra server query.
                        string curDPTemplate = PageControl.OldDPTemplate;
                        if (!string.IsNullOrEmpty(curDPTemplate))
                        {
                            ok = true;
                            // Only a changed template triggers the server query below, and the
                            // query's answer can still set ok to false.
                            if (curDPTemplate != deviceJToken.Value<string>("ConfigTemplateId"))
                            {
                                bool allClosed = false;
                                //判断是否关闭了所有的全局变量表工程单
                                log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                                ServerClient.CreateRequest("/Global2/BeforeDeleteGroupJudge", null)
                                    .Success((object result) =>
                                    {
                                        allClosed = (bool)result;
                                        log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");
                                    }).Error((Exception ex) =>
                                    {
                                        log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                                    }).Request();
                                if (allClosed)
                                {
                                    MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后进行修改操作");
                                    ok = false;
                                }
                            }
                        }
                        else
                        {
                            ok = true;
                        }
                    }
                }
            }

            log.Debug("检查完成");
            return ok ? siJToken : null;
        }

        private void UpdateCI720SlaveDevicePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Closing by any path, including Close after a successful save, runs CloseUI.
        /// </summary>
        private void UpdateCM720SlaveDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Closes without saving; only Check edits the Tag token, and this path never calls it.
        /// </summary>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                // Guards against a second click while Check or the update runs. The flag is
                // cleared only when the check or the update fails.
                ShieldEvent = true;

                JToken newSlaveJToken = Check();
                if (newSlaveJToken != null)
                {
                    log.Debug("调用异步任务模块修改CM720从站设备");

                    // The save runs off the UI thread so the dialog stays responsive. The form
                    // closes when the update succeeds; a failure is shown and the dialog stays
                    // open.
                    IEventServerClient serverClient = ServerClient;
                    // Local copies are taken because Close runs CloseUI, which sets ServerClient
                    // and GUIStack to null while this thread may still be using them.
                    IGUIStack guiStack = GUIStack;
                    Thread checkThread = new Thread(() =>
                    {
                        bool updated = false;
                        serverClient.CreateRequest("/Actuator/Slave/CM720/UpdateDevice", newSlaveJToken)
                            .Success((object _) =>
                            {
                                updated = true;
                                log.Debug("异步任务模块成功修改CM720从站设备");
                            }).Error((Exception ex) =>
                            {
                                log.Error(ex, "异步任务模块未能成功修改CM720从站设备");
                            }).Request();

                        // The result is passed back to the UI thread through the root GUI's
                        // Invoke, because Close, the flag and MessageBox must run on that thread.
                        guiStack.RootGUI.Invoke(new MethodInvoker(delegate
                        {
                            if (updated)
                            {
                                Close();
                            }
                            else
                            {
                                ShieldEvent = false;
                                MessageBox.Show("修改CM720从站设备失败");
                            }
                        }));
                    });

                    checkThread.Start();
                }
                else
                {
                    // A failed check re-enables the button at once; CheckDevice has already shown
                    // its own warning when it was the step that failed.
                    ShieldEvent = false;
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
        /// Creates the Ethernet panel inside ethGB, the empty top panel that the page control is
        /// later added to, and the two buttons. The dialog has a fixed border, no minimize or
        /// maximize box and no taskbar entry.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCM720SlaveDevicePageForm));
            this.ethProtocolConfigPanel = new ETHProtocolConfigPanel();
            this.saveBtn = new System.Windows.Forms.Button();
            this.resetBtn = new System.Windows.Forms.Button();
            this.topPanel = new System.Windows.Forms.Panel();
            this.ethGB = new System.Windows.Forms.GroupBox();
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
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // ethGB
            // 
            this.ethGB.Controls.Add(this.ethProtocolConfigPanel);
            resources.ApplyResources(this.ethGB, "ethGB");
            this.ethGB.Name = "ethGB";
            this.ethGB.TabStop = false;
            // 
            // UpdateCM720SlaveDevicePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.resetBtn);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.ethGB);
            this.Controls.Add(this.topPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateCM720SlaveDevicePageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateCM720SlaveDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateCI720SlaveDevicePageForm_Load);
            this.ethGB.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
