/*
 * Provides a modal dialog for adding one PLC device, and it expects the caller to put a device
 * JToken into Tag before showing it. On Load, RenderUI docks the injected PageControl into
 * markPanel and hands it the same token. OK asks PageControl.CheckDevice for the device to save,
 * posts it to "/Business/PLC/AddDevice" and closes the dialog. Closing the form runs CloseUI,
 * which drops the server client reference.
 */
using Mimevan.Tools.App.Local;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Runtime.CompilerServices;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// Registered under the name that PLCDeviceHubTreeNode passes to AppSession.GetAppBean when it
    /// opens this dialog.
    /// </summary>
    [AppUI(Name = "AddPLCDevicePageForm", Type = typeof(AddPLCDevicePageForm))]
    public class AddPLCDevicePageForm
        : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Re-entry guard for okBtn_Click: it is true only while one OK click is being handled, so
        /// a second click during that time does nothing.
        /// </summary>
        private bool ShieldEvent = false;

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Shared page control that does the editing; RenderUI gives it this form's Tag, and
        /// okBtn_Click asks it for the checked device.
        /// </summary>
        [AppResource("UpdatePLCDevicePageControl")]
        public UpdatePLCDevicePageControl PageControl;

        private System.ComponentModel.IContainer components = null;

        //-------UI define--------------
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.Panel markPanel;

        //-------UI define--------------

        /// <summary>
        /// Constructor of AddPLCDevicePageForm.
        /// </summary>
        public AddPLCDevicePageForm()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // Tag must already hold a JToken from the caller; without one the page control is not
            // added and markPanel stays empty.
            JToken deviceJToken = this.Tag as JToken;
            if (null != deviceJToken)
            {
                PageControl.Tag = deviceJToken;
                PageControl.Dock = DockStyle.Fill;
                markPanel.Controls.Add(PageControl);
            }
        }

        /// <summary>
        /// Runs from FormClosing, so after the dialog closes, ServerClient is null until resources
        /// are injected again.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
        }

        private void UpdatePLCDevicePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void UpdatePLCDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加PLC设备的按钮点击事件...");
            // While a click is already being handled, this click only writes the two debug lines.
            if (ShieldEvent)
            { }
            else
            {
                ShieldEvent = true;

                JToken deviceJToken = this.Tag as JToken;
                if (null != deviceJToken)
                {
                    // CheckDevice's result replaces the caller's token; a null result skips the
                    // request and leaves the dialog open so the user can correct the input.
                    deviceJToken = PageControl.CheckDevice();
                    if (null != deviceJToken)
                    {
                        log.Debug("调用业务模块添加PLC设备");
                        ServerClient.CreateRequest("/Business/PLC/AddDevice", deviceJToken)
                            .Success((_) =>
                            {
                                log.Debug("业务模块成功添加PLC设备");
                            }).Error((ex) =>
                            {
                                log.Error(ex, "业务模块未能成功添加PLC设备");
                            })
                            .Request();
                        // Close runs as soon as Request returns, whichever callback ran, so a
                        // failed add is only logged and the dialog still closes.
                        Close();
                    }
                }

                // Reset on every path through this branch, so the next click is handled again.
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Clean any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddPLCDevicePageForm));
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
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "AddPLCDevicePageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdatePLCDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdatePLCDevicePageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
