/*
 * Shows a device's activation state and remaining days, and sends an activation code for that
 * device to the server. The device is a JToken placed in Tag by the caller. RenderUI reads it into
 * the read-only boxes, and the activate button reads its network card and address. The injected
 * resources must be present until CloseUI clears them, so no render or click may follow CloseUI.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    /// <summary>
    /// 激活管理面板
    /// </summary>
    public class ActivationManagePanel : UserControl, IAppUI
    {
        /// <summary>
        /// Injected by the app framework and used only by the activate button, which posts the
        /// request through it.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        /// <summary>
        /// Re-entry guard for actBtn_Click. It is set on entry and cleared before the handler
        /// returns.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            // Tag must already hold the device; a missing or non-JToken Tag clears both boxes
            // instead.
            JToken device = this.Tag as JToken;
            if (device != null)
            {
                string tooltip0 = LanguageHelper.Translate("${P500.Device.NotActive}");
                string tooltip1 = LanguageHelper.Translate("${P500.Device.OnProbation}");
                string tooltip2 = LanguageHelper.Translate("${P500.Device.Activated}");
                string status = device.Value<string>("Status");
                string remainDay = device.Value<string>("RemainDay");
                // Status "0" maps to not active and "1" to probation. Every other value, including
                // a missing Status (null), is shown as activated.
                if (status == "0")
                {
                    this.actStatusTB.Text = tooltip0;
                }
                else if (status == "1")
                {
                    this.actStatusTB.Text = tooltip1;
                }
                else
                {
                    this.actStatusTB.Text = tooltip2;
                }
                // RemainDay is shown as-is; the unit text comes from the separate laveTimeUnitLB
                // label.
                this.laveTimeTB.Text = remainDay;
            }
            else
            {
                this.actStatusTB.Text = "";
                this.laveTimeTB.Text = "";
            }
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivationManagePanel"/> class.
        /// </summary>
        public ActivationManagePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 检查
        /// </summary>
        private string Check()
        {
            // Returns the trimmed code, or null after showing an error box owned by the top form
            // of GUIStack. Callers treat null as "do not proceed".
            string ret = null;
            string actCode = this.actCodeTB.Text.Trim();
            if (actCode == null || actCode.Length < 1)
            {
                string title = this.LanguageHelper.Translate("${P500.MessageType.Error}");
                string message = this.LanguageHelper.Translate("${P500.Device.ActivationCodeNULL}");
                MessageBox.Show(this.GUIStack.Peek(), message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return ret;
            }

            ret = actCode;

            return ret;
        }

        /// <summary>
        /// 产品激活按钮的点击事件
        /// </summary>
        private void actBtn_Click(object sender, EventArgs e)
        {
            log.Debug("产品激活事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                // If NetworkCardId or IPAddress is empty, Check is never called, so nothing is
                // sent and no message appears.
                if (this.Tag is JToken device)
                {
                    string networkCardId = device.Value<string>("NetworkCardId");
                    string ipAddress = device.Value<string>("IPAddress");

                    string actCode = null;
                    if (!string.IsNullOrEmpty(networkCardId) && !string.IsNullOrEmpty(ipAddress))
                    {
                        actCode = this.Check();
                    }

                    if (!string.IsNullOrEmpty(actCode))
                    {
                        log.Debug("调用异步任务模块激活设备");
                        JToken activeDeviceParam = new JObject();
                        activeDeviceParam["NetworkCardId"] = networkCardId;
                        activeDeviceParam["IPAddress"] = ipAddress;
                        activeDeviceParam["ActivationCode"] = actCode;
                        // The request runs on a new thread so the UI thread is not held. Success
                        // and Error only log, so the panel's text is not refreshed. ShieldEvent is
                        // cleared once the thread starts, not when the request finishes.
                        new System.Threading.Thread(() =>
                        {
                            this.ServerClient.CreateRequest("/Remoter/ActiveDevice", activeDeviceParam)
                            .Success((response) =>
                            {
                                log.Debug("异步任务模块成功激活设备");
                            }).Error((ex) =>
                            {
                                log.Error(ex, "异步任务模块未能成功激活设备");
                            }).Request();
                        }
                        ).Start();
                    }
                }

                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 释放正在使用的资源。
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationManagePanel));
            this.actStatusLB = new System.Windows.Forms.Label();
            this.actStatusTB = new System.Windows.Forms.TextBox();
            this.laveTimeLB = new System.Windows.Forms.Label();
            this.laveTimeTB = new System.Windows.Forms.TextBox();
            this.infoLB = new System.Windows.Forms.Label();
            this.actCodeTB = new System.Windows.Forms.TextBox();
            this.actBtn = new System.Windows.Forms.Button();
            this.laveTimeUnitLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // actStatusLB
            // 
            resources.ApplyResources(this.actStatusLB, "actStatusLB");
            this.actStatusLB.Name = "actStatusLB";
            // 
            // actStatusTB
            // 
            resources.ApplyResources(this.actStatusTB, "actStatusTB");
            this.actStatusTB.Name = "actStatusTB";
            this.actStatusTB.ReadOnly = true;
            // 
            // laveTimeLB
            // 
            resources.ApplyResources(this.laveTimeLB, "laveTimeLB");
            this.laveTimeLB.Name = "laveTimeLB";
            // 
            // laveTimeTB
            // 
            resources.ApplyResources(this.laveTimeTB, "laveTimeTB");
            this.laveTimeTB.Name = "laveTimeTB";
            this.laveTimeTB.ReadOnly = true;
            // 
            // infoLB
            // 
            resources.ApplyResources(this.infoLB, "infoLB");
            this.infoLB.Name = "infoLB";
            // 
            // actCodeTB
            // 
            resources.ApplyResources(this.actCodeTB, "actCodeTB");
            this.actCodeTB.Name = "actCodeTB";
            // 
            // actBtn
            // 
            resources.ApplyResources(this.actBtn, "actBtn");
            this.actBtn.Name = "actBtn";
            this.actBtn.UseVisualStyleBackColor = true;
            this.actBtn.Click += new System.EventHandler(this.actBtn_Click);
            // 
            // laveTimeUnitLB
            // 
            resources.ApplyResources(this.laveTimeUnitLB, "laveTimeUnitLB");
            this.laveTimeUnitLB.Name = "laveTimeUnitLB";
            // 
            // ActivationManagePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.laveTimeUnitLB);
            this.Controls.Add(this.actBtn);
            this.Controls.Add(this.actCodeTB);
            this.Controls.Add(this.infoLB);
            this.Controls.Add(this.laveTimeTB);
            this.Controls.Add(this.laveTimeLB);
            this.Controls.Add(this.actStatusTB);
            this.Controls.Add(this.actStatusLB);
            this.Name = "ActivationManagePanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Components

        private System.Windows.Forms.Label actStatusLB;
        private System.Windows.Forms.TextBox actStatusTB;
        private System.Windows.Forms.Label laveTimeLB;
        private System.Windows.Forms.TextBox laveTimeTB;
        private System.Windows.Forms.Label infoLB;
        private System.Windows.Forms.TextBox actCodeTB;
        private System.Windows.Forms.Button actBtn;
        private System.Windows.Forms.Label laveTimeUnitLB;

        #endregion

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
