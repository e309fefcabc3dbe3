/*
 * Hosts the device edit control in a modal dialog and sends the edited device to
 * "/Business/PLC/UpdateDevice". On load, a device in the form's Tag is handed to the control and
 * docked into markPanel. OK takes the validated JSON from the control's CheckDevice and sends it.
 * The form closes only after a successful reply. Cancel, or any other close, runs CloseUI, which
 * releases the server client.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "UpdatePLCDevicePageForm", Type = typeof(UpdatePLCDevicePageForm))]
    public class UpdatePLCDevicePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("UpdatePLCDevicePageControl")]
        public UpdatePLCDevicePageControl PageControl;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Guards the OK handler against re-entry. A click delivered while the handler is still
        /// running is skipped, for example during the modal loop of a message box it opened.
        /// </summary>
        private bool ShieldEvent;

        private System.ComponentModel.IContainer components = null;

        public UpdatePLCDevicePageForm()
        {
            InitializeComponent();
        }

        private void UpdatePLCDevicePageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

		public void RenderUI()
		{
			JToken device = this.Tag as JToken;
            if(device != null)
            {
                PageControl.Tag = device;
                this.PageControl.Dock = DockStyle.Fill;
                // The control fills markPanel. Without a device in Tag, the panel stays empty and
                // OK does nothing.
                this.markPanel.Controls.Add(this.PageControl);
            }
		}

        public void CloseUI()
        {
            // Only the server client is released. The page control and language helper stay
            // referenced.
            this.ServerClient = null;
        }

        private void UpdatePLCDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This runs on every close path, including Cancel and the close after a successful
            // update.
            this.CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改PLC设备的按钮点击事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                JToken device = this.Tag as JToken;
                if(device != null)
                {
                    // CheckDevice shows its own warning on invalid input and returns null, which
                    // keeps the dialog open.
                    device = this.PageControl.CheckDevice();
                    if(device != null)
                    {
                        log.Debug("调用业务模块修改PLC设备");
                        bool updated = false;
                        this.ServerClient.CreateRequest("/Business/PLC/UpdateDevice", device)
                            .Success((object _) =>
                            {
                                log.Debug("业务模块成功修改PLC设备");
                                updated = true;
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, "业务模块未能成功修改PLC设备");
                                // The server's exception message is shown with a translated error
                                // title, owned by this form.
                                MessageBox.Show(this, ex.Message, LanguageHelper.Translate("${PLC.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            })
                            .Request();

                        // The form closes after the request returns only when the update
                        // succeeded; on error it stays open so the edits are kept.
                        if (updated)
                        {
                            this.Close();
                        }
                    }
                }
                    
                // The guard is cleared on every outcome, so the next OK click is handled normally.
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 清除所有正在使用的资源。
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdatePLCDevicePageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.markPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.buttonTLP);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";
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
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.contentTLP);
            this.contentPanel.Name = "contentPanel";
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.markPanel, 1, 1);
            this.contentTLP.Name = "contentTLP";
            // 
            // markPanel
            // 
            resources.ApplyResources(this.markPanel, "markPanel");
            this.markPanel.Name = "markPanel";
            // 
            // UpdatePLCDevicePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "UpdatePLCDevicePageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdatePLCDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdatePLCDevicePageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.Panel markPanel;
    }
}
