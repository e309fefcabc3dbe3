/*
 * Edits a device's settings in five stacked sections (language, display, network ports, password,
 * database) inside a flow layout, with OK and Cancel below. RenderUI spreads the device JToken
 * from Tag, or parts of it, to the section panels. OK runs their checks and, if they pass, sends
 * the whole token to "/Remoter/UpdateDevice" on a worker thread, then acts on the form on top of
 * GUIStack from the UI thread. Cancel closes that top form at once, and ShieldEvent ties the two
 * buttons together so neither acts while a save is pending.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    [AppUI(Name = "DeviceConfigPanel", Type = typeof(DeviceConfigPanel))]
    public class DeviceConfigPanel : UserControl, IAppUI, ISytavikEditingForm
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// flowLP holds the five group boxes in this order; the ScrollTo methods scroll it to one
        /// of them.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flowLP;
        private System.Windows.Forms.Panel btnPanel;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.GroupBox languageGB;
        private LanguageConfigPanel deviceLanguageConfigPanel;
        private System.Windows.Forms.GroupBox deviceDisplayGB;
        private DisplayConfigPanel deviceDisplayConfigPanel;
        private System.Windows.Forms.GroupBox ethConfigGroupGB;
        private ETHConfigGroupPanel ethConfigGroupPanel;
        private System.Windows.Forms.GroupBox passwordGB;
        private PasswordConfigPanel passwordConfigPanel;
        private System.Windows.Forms.GroupBox databaseGB;
        private DatabaseConfigPanel databaseConfigPanel;

        /// <summary>
        /// These properties are read-only, and each returns the section panel made in
        /// InitializeComponent, so callers get the live instances.
        /// </summary>
        [AppInjection]
        public LanguageConfigPanel LanguageConfigPanel
        {
            get { return deviceLanguageConfigPanel; }
        }

        [AppInjection]
        public DisplayConfigPanel DisplayConfigPanel
        {
            get { return deviceDisplayConfigPanel; }
        }

        [AppInjection]
        public ETHConfigGroupPanel ETHConfigGroupPanel
        {
            get { return ethConfigGroupPanel; }
        }

        [AppInjection]
        public PasswordConfigPanel PasswordConfigPanel
        {
            get { return passwordConfigPanel; }
        }

        [AppInjection]
        public DatabaseConfigPanel DatabaseConfigPanel
        {
            get { return databaseConfigPanel; }
        }


        public void RenderUI()
        {
            JToken deviceJToken = this.Tag as JToken;

            if (deviceJToken != null)
            {
                deviceLanguageConfigPanel.Tag = deviceJToken;
                deviceDisplayConfigPanel.Tag = deviceJToken;

                // Only a non-empty ETHList array reaches the network panel; a missing key, a
                // non-array value or an empty array leaves that panel's Tag as it was.
                JArray ethArray = deviceJToken["ETHList"] as JArray;

                if (ethArray != null && ethArray.Count > 0)
                {
                    ethConfigGroupPanel.Tag = ethArray;
                }

                passwordConfigPanel.Tag = deviceJToken;

                // The database panel receives only the "DataBase" sub-token, and only when it is
                // present, not the whole device.
                JToken dbJToken = deviceJToken["DataBase"];

                if (dbJToken != null)
                {
                    databaseConfigPanel.Tag = dbJToken;
                }

            }

            // Each section renders even when Tag was not a JToken, using whatever Tag it already
            // holds.
            deviceLanguageConfigPanel.RenderUI();
            deviceDisplayConfigPanel.RenderUI();
            ethConfigGroupPanel.RenderUI();
            passwordConfigPanel.RenderUI();
            databaseConfigPanel.RenderUI();

        }

        public void CloseUI()
        {
            // The injected references are dropped before the sections close, so this control must
            // not handle OK or Cancel after CloseUI.
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
            deviceLanguageConfigPanel.CloseUI();
            deviceDisplayConfigPanel.CloseUI();
            ethConfigGroupPanel.CloseUI();
            passwordConfigPanel.CloseUI();
            databaseConfigPanel.CloseUI();
        }

        // 数据发生变化了
        public void OnChanged()
        {
            // OK is enabled by the first change reported here; this control never disables it
            // again.
            okBtn.Enabled = true;
        }

        private System.ComponentModel.IContainer components = null;

        public DeviceConfigPanel()
        {
            InitializeComponent();
        }


        public void ScrollToLanguage()
        {
            // Each ScrollTo method scrolls flowLP so that its one group box is visible.
            flowLP.ScrollControlIntoView(languageGB);
        }

        public void ScrollToDisplay()
        {
            flowLP.ScrollControlIntoView(deviceDisplayGB);
        }

        public void ScrollToETHGroup()
        {
            flowLP.ScrollControlIntoView(ethConfigGroupGB);
        }

        public void ScrollToPassword()
        {
            flowLP.ScrollControlIntoView(passwordGB);
        }

        public void ScrollToDatabase()
        {
            flowLP.ScrollControlIntoView(databaseGB);
        }

        // 检查用户的输入是否合法
        private bool Check()
        {
            log.Debug("检查用户的输入是否合法...");

            // The return value is the password panel's result alone, and OK goes ahead only when
            // it is true; the other three checks are called for their own effects.
            bool pingMode = false;

            deviceLanguageConfigPanel.Check();
            deviceDisplayConfigPanel.Check();
            ethConfigGroupPanel.Check();
            pingMode = passwordConfigPanel.Check();

            log.Debug("检查完成");

            return pingMode;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("保存设备配置事件...");

            // ShieldEvent stops this handler from running again while it is still running. Once the
            // worker thread has started, it is cleared only when its request has ended, so a second
            // OK sends nothing.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                JToken deviceJToken = this.Tag as JToken;
                // Check runs only when Tag is a JToken, and that device token is sent as it stands
                // after the checks.
                if (deviceJToken != null && Check())
                {
                    log.Debug("调用异步任务模块更新设备配置");

                    new Thread(() =>
                    {
                        // `updated` is set in the Success callback and read in the Invoke below on
                        // the UI thread; it stays false on error, which leads to the message box.
                        bool updated = false;
                        this.ServerClient.CreateRequest("/Remoter/UpdateDevice", deviceJToken).
                            Success((result) =>
                            {
                                log.Debug("异步任务模块成功更新设备配置");
                                updated = true;
                            }).
                            Error((ex) =>
                            {
                                log.Error(ex, "异步任务模块未能成功更新设备配置");
                            }).
                            Request();
                        // Runs on the UI thread through RootGUI.Invoke, after Request returns.
                        // When that reported success, it ends the modal form on top of GUIStack
                        // at that moment by its result (what Close does to a modal form): under
                        // Mono a Close is lost while the task's modal page disables the form. An
                        // error is shown, and the form stays open with the edits.
                        GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            // The top of GUIStack must be a Form here, or the cast throws.
                            var formTop = (Form)GUIStack.Peek();
                            if (updated)
                            {
                                formTop.DialogResult = DialogResult.Cancel;
                            }
                            else
                            {
                                MessageBox.Show(formTop, LanguageHelper.Translate("${P500.UpdateDeviceError}"), LanguageHelper.Translate("${P500.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            ShieldEvent = false;
                        }));
                    })
                    { }.Start();
                }
                else
                {
                    // ShieldEvent is cleared at once when Tag is not a JToken or the check fails,
                    // so the next OK click is handled.
                    ShieldEvent = false;
                }
            }


            log.Debug("事件完成");
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            log.Debug("取消保存设备配置事件...");

            // While a save is pending, ShieldEvent is true, so Cancel does nothing until the
            // worker's Invoke clears it.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                var formTop = (Form)GUIStack.Peek();

                // Cancel closes the top form directly on the UI thread, unlike the save path,
                // which ends it through DialogResult.
                formTop.Close();

                ShieldEvent = false;
            }


            log.Debug("事件完成");
        }


        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceConfigPanel));
            this.flowLP = new System.Windows.Forms.FlowLayoutPanel();
            this.languageGB = new System.Windows.Forms.GroupBox();
            this.deviceLanguageConfigPanel = new ValriNia.P500.GUI.LanguageConfigPanel();
            this.deviceDisplayGB = new System.Windows.Forms.GroupBox();
            this.deviceDisplayConfigPanel = new ValriNia.P500.GUI.DisplayConfigPanel();
            this.ethConfigGroupGB = new System.Windows.Forms.GroupBox();
            this.ethConfigGroupPanel = new ValriNia.P500.GUI.ETHConfigGroupPanel();
            this.passwordGB = new System.Windows.Forms.GroupBox();
            this.passwordConfigPanel = new ValriNia.P500.GUI.PasswordConfigPanel();
            this.databaseGB = new System.Windows.Forms.GroupBox();
            this.databaseConfigPanel = new ValriNia.P500.GUI.DatabaseConfigPanel();
            this.btnPanel = new System.Windows.Forms.Panel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.flowLP.SuspendLayout();
            this.languageGB.SuspendLayout();
            this.deviceDisplayGB.SuspendLayout();
            this.ethConfigGroupGB.SuspendLayout();
            this.passwordGB.SuspendLayout();
            this.databaseGB.SuspendLayout();
            this.btnPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLP
            // 
            resources.ApplyResources(this.flowLP, "flowLP");
            this.flowLP.Controls.Add(this.languageGB);
            this.flowLP.Controls.Add(this.deviceDisplayGB);
            this.flowLP.Controls.Add(this.ethConfigGroupGB);
            this.flowLP.Controls.Add(this.passwordGB);
            this.flowLP.Controls.Add(this.databaseGB);
            this.flowLP.Name = "flowLP";
            // 
            // languageGB
            // 
            resources.ApplyResources(this.languageGB, "languageGB");
            this.languageGB.Controls.Add(this.deviceLanguageConfigPanel);
            this.languageGB.Name = "languageGB";
            this.languageGB.TabStop = false;
            // 
            // deviceLanguageConfigPanel
            // 
            resources.ApplyResources(this.deviceLanguageConfigPanel, "deviceLanguageConfigPanel");
            this.deviceLanguageConfigPanel.Name = "deviceLanguageConfigPanel";
            // 
            // deviceDisplayGB
            // 
            resources.ApplyResources(this.deviceDisplayGB, "deviceDisplayGB");
            this.deviceDisplayGB.Controls.Add(this.deviceDisplayConfigPanel);
            this.deviceDisplayGB.Name = "deviceDisplayGB";
            this.deviceDisplayGB.TabStop = false;
            // 
            // deviceDisplayConfigPanel
            // 
            resources.ApplyResources(this.deviceDisplayConfigPanel, "deviceDisplayConfigPanel");
            this.deviceDisplayConfigPanel.Name = "deviceDisplayConfigPanel";
            // 
            // ethConfigGroupGB
            // 
            resources.ApplyResources(this.ethConfigGroupGB, "ethConfigGroupGB");
            this.ethConfigGroupGB.Controls.Add(this.ethConfigGroupPanel);
            this.ethConfigGroupGB.Name = "ethConfigGroupGB";
            this.ethConfigGroupGB.TabStop = false;
            // 
            // ethConfigGroupPanel
            // 
            resources.ApplyResources(this.ethConfigGroupPanel, "ethConfigGroupPanel");
            this.ethConfigGroupPanel.Name = "ethConfigGroupPanel";
            // 
            // passwordGB
            // 
            resources.ApplyResources(this.passwordGB, "passwordGB");
            this.passwordGB.Controls.Add(this.passwordConfigPanel);
            this.passwordGB.Name = "passwordGB";
            this.passwordGB.TabStop = false;
            // 
            // passwordConfigPanel
            // 
            resources.ApplyResources(this.passwordConfigPanel, "passwordConfigPanel");
            this.passwordConfigPanel.Name = "passwordConfigPanel";
            // 
            // databaseGB
            // 
            resources.ApplyResources(this.databaseGB, "databaseGB");
            this.databaseGB.Controls.Add(this.databaseConfigPanel);
            this.databaseGB.Name = "databaseGB";
            this.databaseGB.TabStop = false;
            // 
            // databaseConfigPanel
            // 
            resources.ApplyResources(this.databaseConfigPanel, "databaseConfigPanel");
            this.databaseConfigPanel.Name = "databaseConfigPanel";
            // 
            // btnPanel
            // 
            resources.ApplyResources(this.btnPanel, "btnPanel");
            this.btnPanel.Controls.Add(this.okBtn);
            this.btnPanel.Controls.Add(this.cancelBtn);
            this.btnPanel.Name = "btnPanel";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // DeviceConfigPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.flowLP);
            this.Controls.Add(this.btnPanel);
            this.Name = "DeviceConfigPanel";
            this.flowLP.ResumeLayout(false);
            this.languageGB.ResumeLayout(false);
            this.deviceDisplayGB.ResumeLayout(false);
            this.ethConfigGroupGB.ResumeLayout(false);
            this.passwordGB.ResumeLayout(false);
            this.databaseGB.ResumeLayout(false);
            this.btnPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }




        #endregion


        /// <summary>
        /// ShieldEvent is read and written only on the UI thread, in the two click handlers and in
        /// the Invoke callback, so all of its changes happen on one thread.
        /// </summary>
        private bool ShieldEvent = false;

    }
}
