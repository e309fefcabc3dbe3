/*
 * Lets the user fill in and save a new CM720 slave device. The caller puts the device JSON into
 * Tag; on load, RenderUI places the shared page control in the top panel, hands the ETHList array
 * to the Ethernet protocol panel and pushes the form onto the GUI stack. Save runs Check, which
 * validates both child controls and merges their values into the Tag token, then sends that token
 * as an add request on a worker thread and closes the form on the UI thread if the add succeeded.
 * Closing the form by button or window runs CloseUI, which pops the stack and closes both child
 * controls. ShieldEvent is the flag that guards save against re-entry.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;
using System.Threading;
using PelmeDor.Common.GUI;
using PelmeDor.P700.GUI.CM720;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// 新增从站设备
    /// </summary>
    [Mimevan.Tools.UI.Local.AppUI(Name = "AddCM720SlaveDevicePageForm", Type = typeof(AddCM720SlaveDevicePageForm))]
    public class AddCM720SlaveDevicePageForm : Form, Mimevan.Tools.UI.Local.IAppUI, Mimevan.Tools.UI.Local.IAppUIRender, Mimevan.Tools.UI.Local.IAppUICloser
    {
        /// <summary>
        /// Used only by the save worker to send the add request; CloseUI sets it to null.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        /// <summary>
        /// RenderUI pushes this form and CloseUI pops it, so each push pairs with one pop. The save
        /// worker also reads this field to tell whether the form is still open, because CloseUI
        /// sets it to null.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        /// <summary>
        /// Shared device editor placed into topPanel when the form renders; Check reads the edited
        /// fields from it through CheckDevice.
        /// </summary>
        [AppResource("CM720SlaveDevicePageControl")]
        public CM720SlaveDevicePageControl PageControl;
        /// <summary>
        /// Set during construction, during rendering and while a save is in progress; only
        /// saveBtn_Click tests it, so a click in any of those windows is ignored.
        /// </summary>
        private bool ShieldEvent = false;
        private ETHProtocolConfigPanel ethProtocolConfigPanel;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.GroupBox ethGB;

        /// <summary>
        /// Returns the panel created in InitializeComponent; there is no setter, so the same
        /// instance is returned every time.
        /// </summary>
        [AppInjection]
        public ETHProtocolConfigPanel ETHConfigPanel
        {
            get
            {
                return this.ethProtocolConfigPanel;
            }
        }
        /// <summary>
        /// 初始化(显示)界面
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;
            // Tag must hold the device JSON before the form loads. With no token nothing is
            // rendered, but the form is still pushed onto the GUI stack.
            JToken cm720SlaveDeviceJToken = this.Tag as JToken;
            if (cm720SlaveDeviceJToken != null)
            {
                PageControl.Tag = cm720SlaveDeviceJToken;
                PageControl.Dock = DockStyle.Fill;
                topPanel.Controls.Add(PageControl);

                // If ETHList is missing or is not an array, the Ethernet panel gets a null Tag.
                JArray ethJArray = cm720SlaveDeviceJToken["ETHList"] as JArray;
                ethProtocolConfigPanel.Tag = ethJArray;
                ethProtocolConfigPanel.RenderUI();
            }
            ShieldEvent = false;
            // The push comes after rendering and stays in step with the single pop in CloseUI.
            this.GUIStack.Push(this);
        }
        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // Because GUIStack is set to null after the pop, a second CloseUI call skips the pop,
            // so the stack is popped at most once per form.
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }
            LanguageHelper = null;
            ServerClient = null;

            //关闭所有的子界面
            if (PageControl != null)
            {
                PageControl.CloseUI();
            }
            if (ethProtocolConfigPanel != null)
            {
                ethProtocolConfigPanel.CloseUI();
            }
        }

        private System.ComponentModel.IContainer components = null;

        public AddCM720SlaveDevicePageForm()
        {
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false;
        }

        /// <summary>
        /// 检查新建从站设备表单的用户的输入是否正确
        /// </summary>
        /// <returns>
        /// 如果返回null那么表明出现问题，要修正
        /// 如果不返回null 那么返回就是从站设备数据 可以保存
        /// </returns>
        private Newtonsoft.Json.Linq.JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");
            // Worked case: if CheckDevice fails, the && stops there and CheckETHList is never run,
            // saveData stays false and null is returned. The same happens when Tag is not a
            // JToken.
            JToken slaveJToken = null;
            JArray ethJArray = null;
            bool saveData = false;

            JToken pageControlJToken = null;
            if (PageControl.CheckDevice(out pageControlJToken) == true && ethProtocolConfigPanel.CheckETHList(out ethJArray) == true)
            {
                // The fields are written into the same token the caller passed in through Tag, so
                // the caller's object is changed even if the add request later fails.
                slaveJToken = this.Tag as JToken;
                if (slaveJToken != null)
                {
                    slaveJToken["Name"] = pageControlJToken["Name"];
                    slaveJToken["PositionId"] = pageControlJToken["PositionId"];
                    slaveJToken["PositionName"] = pageControlJToken["PositionName"];
                    slaveJToken["Protocol"] = pageControlJToken["Protocol"];
                    slaveJToken["ScanRate"] = pageControlJToken["ScanRate"];
                    slaveJToken["TCPTimeout"] = pageControlJToken["TCPTimeout"];
                    slaveJToken["AddrType"] = pageControlJToken["AddrType"];
                    slaveJToken["ConfigTemplateId"] = pageControlJToken["ConfigTemplateId"];
                    // ETHList is replaced whole with the array from the Ethernet panel; it is not
                    // merged with the old list.
                    slaveJToken["ETHList"] = ethJArray;
                    saveData = true;
                }
            }

            log.Debug("检查完成");
            if (saveData == true)
            {
                return slaveJToken;
            }
            return null;
        }

        private void AddCI720SlaveDevicePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void AddCM720SlaveDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Close raises FormClosing, which runs CloseUI.
        /// </summary>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        
        /// <summary>
        /// The flag blocks re-entry while Check runs; it stays set once the worker starts, so a
        /// second click cannot start another add request, until the add fails.
        /// </summary>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                JToken deviceJToken = Check();
                if (deviceJToken != null)
                {
                    log.Debug("调用异步任务模块修改CM720从站设备");
                    // The add request runs off the UI thread. ShieldEvent is released only in the
                    // failure branch below, or in the else branch when Check returns null.
                    new Thread(delegate ()
                    {
                        // The business module returns no device id when the add failed.
                        bool added = false;
                        ServerClient.CreateRequest("/Business/Slave/AddDevice", deviceJToken)
                        .Success(delegate (object deviceId)
                        {
                            // A null device id counts as failure even though the request itself
                            // reached Success. An Error callback leaves added false as well.
                            added = deviceId != null;
                            log.Debug("异步任务模块成功修改CM720从站设备");
                        })
                        .Error(delegate (Exception ex)
                        {
                            log.Error(ex, "异步任务模块未能成功修改CM720从站设备");
                        })
                        .Request();
                        // The form closes when the add succeeded; a failure is shown and the form
                        // stays open. Both run on the UI thread via Invoke, unless the form has
                        // already been closed.
                        TorvoLin.IGUIStack guiStack = this.GUIStack;
                        // The field is copied once, so the null test and the Invoke use the same
                        // reference even if CloseUI clears the field in the meantime.
                        if (guiStack != null)
                        {
                            guiStack.RootGUI.Invoke(new MethodInvoker(delegate ()
                            {
                                if (added)
                                {
                                    this.Close();
                                }
                                else
                                {
                                    ShieldEvent = false;
                                    MessageBox.Show("添加CM720从站设备失败");
                                }
                            }));
                        }
                    })
                    { }.Start();
                }
                else
                {
                    // Nothing was sent, so the flag is cleared at once and the user can correct
                    // the input and click again.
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
        /// Each control takes its size, position and text from the form's resource file through
        /// ApplyResources; the code sets only names, event handlers and a few flags.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCM720SlaveDevicePageForm));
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
            resources.ApplyResources(this.ethGB, "ethGB");
            this.ethGB.Controls.Add(this.ethProtocolConfigPanel);
            this.ethGB.Name = "ethGB";
            this.ethGB.TabStop = false;
            // 
            // AddCM720SlaveDevicePageForm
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
            this.Name = "AddCM720SlaveDevicePageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddCM720SlaveDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.AddCI720SlaveDevicePageForm_Load);
            this.ethGB.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shared by all instances. The save worker logs through it from its own thread.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
