namespace PelmeDor.P700.GUI
{
    partial class UpdateCM710SlaveDevicePageForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCM710SlaveDevicePageForm));
            this.ethProtocolConfigPanel = new PelmeDor.P700.GUI.CM710.ETHProtocolConfigPanel();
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
            // UpdateCM710SlaveDevicePageForm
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
            this.Name = "UpdateCM710SlaveDevicePageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateCM710SlaveDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateCM710SlaveDevicePageForm_Load);
            this.ethGB.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private PelmeDor.P700.GUI.CM710.ETHProtocolConfigPanel ethProtocolConfigPanel;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.GroupBox ethGB;
    }
}
