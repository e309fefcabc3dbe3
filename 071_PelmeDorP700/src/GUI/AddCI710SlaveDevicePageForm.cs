/*
 * Designer half of the dialog: builds the buttons, the top panel and the two protocol group boxes
 * from resources, and wires their events.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.GUI
{
    public partial class AddCI710SlaveDevicePageForm : Form
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        //容器资源
        private System.ComponentModel.IContainer components = null;

        public AddCI710SlaveDevicePageForm()
        {
            // Set during InitializeComponent so handlers that check ShieldEvent ignore events
            // fired during setup.
            this.ShieldEvent = true;

            InitializeComponent();

            this.ShieldEvent = false;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCI710SlaveDevicePageForm));
            this.saveBtn = new System.Windows.Forms.Button();
            this.resetBtn = new System.Windows.Forms.Button();
            this.topPanel = new System.Windows.Forms.Panel();
            this.ethGB = new System.Windows.Forms.GroupBox();
            this.ethProtocolConfigPanel = new PelmeDor.P700.GUI.CI710.ETHProtocolConfigPanel();
            this.comGB = new System.Windows.Forms.GroupBox();
            this.comProtocolConfigPanel = new PelmeDor.P700.GUI.CI710.COMProtocolConfigPanel();
            this.ethGB.SuspendLayout();
            this.comGB.SuspendLayout();
            this.SuspendLayout();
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
            this.topPanel.BackColor = System.Drawing.SystemColors.Control;
            this.topPanel.Name = "topPanel";
            // 
            // ethGB
            // 
            resources.ApplyResources(this.ethGB, "ethGB");
            this.ethGB.Controls.Add(this.ethProtocolConfigPanel);
            this.ethGB.Name = "ethGB";
            this.ethGB.TabStop = false;
            // 
            // ethProtocolConfigPanel
            // 
            resources.ApplyResources(this.ethProtocolConfigPanel, "ethProtocolConfigPanel");
            this.ethProtocolConfigPanel.Name = "ethProtocolConfigPanel";
            // 
            // comGB
            // 
            resources.ApplyResources(this.comGB, "comGB");
            this.comGB.Controls.Add(this.comProtocolConfigPanel);
            this.comGB.Name = "comGB";
            this.comGB.TabStop = false;
            // 
            // comProtocolConfigPanel
            // 
            resources.ApplyResources(this.comProtocolConfigPanel, "comProtocolConfigPanel");
            this.comProtocolConfigPanel.Name = "comProtocolConfigPanel";
            // 
            // AddCI710SlaveDevicePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.resetBtn);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.comGB);
            this.Controls.Add(this.ethGB);
            this.Controls.Add(this.topPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddCI710SlaveDevicePageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddCI710SlaveDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.AddCI710SlaveDevicePageForm_Load);
            this.ethGB.ResumeLayout(false);
            this.comGB.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
