namespace ValriNia.P600.GUI
{
    partial class CI610DeviceDetailAPageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CI610DeviceDetailAPageForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.deviceDetailTP = new System.Windows.Forms.TabPage();
            this.ethTP = new System.Windows.Forms.TabPage();
            this.modbusIOTP = new System.Windows.Forms.TabPage();
            this.firmwareTP = new System.Windows.Forms.TabPage();
            this.deviceControlTP = new System.Windows.Forms.TabPage();
            this.activationTP = new System.Windows.Forms.TabPage();
            this.registerTabPage = new System.Windows.Forms.TabPage();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.deviceDetailTP);
            this.tabControl.Controls.Add(this.ethTP);
            this.tabControl.Controls.Add(this.modbusIOTP);
            this.tabControl.Controls.Add(this.firmwareTP);
            this.tabControl.Controls.Add(this.deviceControlTP);
            this.tabControl.Controls.Add(this.activationTP);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // deviceDetailTP
            // 
            resources.ApplyResources(this.deviceDetailTP, "deviceDetailTP");
            this.deviceDetailTP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.deviceDetailTP.Name = "deviceDetailTP";
            // 
            // ethTP
            // 
            resources.ApplyResources(this.ethTP, "ethTP");
            this.ethTP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.ethTP.Name = "ethTP";
            // 
            // modbusIOTP
            // 
            resources.ApplyResources(this.modbusIOTP, "modbusIOTP");
            this.modbusIOTP.Name = "modbusIOTP";
            this.modbusIOTP.UseVisualStyleBackColor = true;
            // 
            // firmwareTP
            // 
            resources.ApplyResources(this.firmwareTP, "firmwareTP");
            this.firmwareTP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.firmwareTP.Name = "firmwareTP";
            // 
            // deviceControlTP
            // 
            resources.ApplyResources(this.deviceControlTP, "deviceControlTP");
            this.deviceControlTP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.deviceControlTP.Name = "deviceControlTP";
            // 
            // activationTP
            // 
            resources.ApplyResources(this.activationTP, "activationTP");
            this.activationTP.Name = "activationTP";
            this.activationTP.UseVisualStyleBackColor = true;
            // 
            // registerTabPage
            // 
            resources.ApplyResources(this.registerTabPage, "registerTabPage");
            this.registerTabPage.Name = "registerTabPage";
            this.registerTabPage.UseVisualStyleBackColor = true;
            // 
            // CI610DeviceDetailAPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl);
            this.Name = "CI610DeviceDetailAPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CI610DeviceDetailAPageForm_FormClosing);
            this.Load += new System.EventHandler(this.CI610DeviceDetailAPageForm_Load);
            this.Shown += new System.EventHandler(this.CI610DeviceDetailAPageForm_Shown);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage registerTabPage;
        private System.Windows.Forms.TabPage deviceDetailTP;
        private System.Windows.Forms.TabPage ethTP;
        private System.Windows.Forms.TabPage firmwareTP;
        private System.Windows.Forms.TabPage deviceControlTP;
        private System.Windows.Forms.TabPage modbusIOTP;
        private System.Windows.Forms.TabPage activationTP;
    }
}
