namespace ValriNia.P700
{
    partial class CI710ManageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CI710ManageForm));
            this.firmwareTB = new System.Windows.Forms.TabPage();
            this.upgradeFirmwarePanel = new System.Windows.Forms.Panel();
            this.updateHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.updateHardwareVersionLB = new System.Windows.Forms.Label();
            this.nowHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.nowHardwareVersionLB = new System.Windows.Forms.Label();
            this.updateBtn = new System.Windows.Forms.Button();
            this.openFileBtn = new System.Windows.Forms.Button();
            this.updateFileTB = new System.Windows.Forms.TextBox();
            this.updateFileLB = new System.Windows.Forms.Label();
            this.updateSoftwareVersionTB = new System.Windows.Forms.TextBox();
            this.updateSoftwareVersionLB = new System.Windows.Forms.Label();
            this.nowSoftwareVersionTB = new System.Windows.Forms.TextBox();
            this.nowSoftwareVersionLB = new System.Windows.Forms.Label();
            this.deviceCommonTB = new System.Windows.Forms.TabPage();
            this.deviceCommonPanel = new System.Windows.Forms.Panel();
            this.deviceLogGB = new System.Windows.Forms.GroupBox();
            this.downloadLogBtn = new System.Windows.Forms.Button();
            this.switchHostGB = new System.Windows.Forms.GroupBox();
            this.switchHostBtn = new System.Windows.Forms.Button();
            this.blinkGB = new System.Windows.Forms.GroupBox();
            this.blinkBtn = new System.Windows.Forms.Button();
            this.blinkTimeUnitLB = new System.Windows.Forms.Label();
            this.blinkTimeLB = new System.Windows.Forms.Label();
            this.blinkTimeTB = new System.Windows.Forms.TextBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.deviceActivationTB = new System.Windows.Forms.TabPage();
            this.deviceActivationPanel = new System.Windows.Forms.Panel();
            this.laveTimeUnitLB = new System.Windows.Forms.Label();
            this.actBtn = new System.Windows.Forms.Button();
            this.actCodeTB = new System.Windows.Forms.TextBox();
            this.infoLB = new System.Windows.Forms.Label();
            this.laveTimeTB = new System.Windows.Forms.TextBox();
            this.laveTimeLB = new System.Windows.Forms.Label();
            this.actStatusTB = new System.Windows.Forms.TextBox();
            this.actStatusLB = new System.Windows.Forms.Label();
            this.deviceSafeTB = new System.Windows.Forms.TabPage();
            this.deviceSafePanel = new System.Windows.Forms.Panel();
            this.deviceReboootGB = new System.Windows.Forms.GroupBox();
            this.deviceRestartLB = new System.Windows.Forms.Label();
            this.rebootPLCBtn = new System.Windows.Forms.Button();
            this.deviceResetGB = new System.Windows.Forms.GroupBox();
            this.deviceResetLB = new System.Windows.Forms.Label();
            this.resetBtn = new System.Windows.Forms.Button();
            this.deviceLogSFD = new System.Windows.Forms.SaveFileDialog();
            this.upgradeFirmwareOFD = new System.Windows.Forms.OpenFileDialog();
            this.firmwareTB.SuspendLayout();
            this.upgradeFirmwarePanel.SuspendLayout();
            this.deviceCommonTB.SuspendLayout();
            this.deviceCommonPanel.SuspendLayout();
            this.deviceLogGB.SuspendLayout();
            this.switchHostGB.SuspendLayout();
            this.blinkGB.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.deviceActivationTB.SuspendLayout();
            this.deviceActivationPanel.SuspendLayout();
            this.deviceSafeTB.SuspendLayout();
            this.deviceSafePanel.SuspendLayout();
            this.deviceReboootGB.SuspendLayout();
            this.deviceResetGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // firmwareTB
            // 
            resources.ApplyResources(this.firmwareTB, "firmwareTB");
            this.firmwareTB.Controls.Add(this.upgradeFirmwarePanel);
            this.firmwareTB.Name = "firmwareTB";
            this.firmwareTB.UseVisualStyleBackColor = true;
            // 
            // upgradeFirmwarePanel
            // 
            resources.ApplyResources(this.upgradeFirmwarePanel, "upgradeFirmwarePanel");
            this.upgradeFirmwarePanel.Controls.Add(this.updateHardwareVersionTB);
            this.upgradeFirmwarePanel.Controls.Add(this.updateHardwareVersionLB);
            this.upgradeFirmwarePanel.Controls.Add(this.nowHardwareVersionTB);
            this.upgradeFirmwarePanel.Controls.Add(this.nowHardwareVersionLB);
            this.upgradeFirmwarePanel.Controls.Add(this.updateBtn);
            this.upgradeFirmwarePanel.Controls.Add(this.openFileBtn);
            this.upgradeFirmwarePanel.Controls.Add(this.updateFileTB);
            this.upgradeFirmwarePanel.Controls.Add(this.updateFileLB);
            this.upgradeFirmwarePanel.Controls.Add(this.updateSoftwareVersionTB);
            this.upgradeFirmwarePanel.Controls.Add(this.updateSoftwareVersionLB);
            this.upgradeFirmwarePanel.Controls.Add(this.nowSoftwareVersionTB);
            this.upgradeFirmwarePanel.Controls.Add(this.nowSoftwareVersionLB);
            this.upgradeFirmwarePanel.Name = "upgradeFirmwarePanel";
            // 
            // updateHardwareVersionTB
            // 
            resources.ApplyResources(this.updateHardwareVersionTB, "updateHardwareVersionTB");
            this.updateHardwareVersionTB.Name = "updateHardwareVersionTB";
            this.updateHardwareVersionTB.ReadOnly = true;
            // 
            // updateHardwareVersionLB
            // 
            resources.ApplyResources(this.updateHardwareVersionLB, "updateHardwareVersionLB");
            this.updateHardwareVersionLB.Name = "updateHardwareVersionLB";
            // 
            // nowHardwareVersionTB
            // 
            resources.ApplyResources(this.nowHardwareVersionTB, "nowHardwareVersionTB");
            this.nowHardwareVersionTB.Name = "nowHardwareVersionTB";
            this.nowHardwareVersionTB.ReadOnly = true;
            // 
            // nowHardwareVersionLB
            // 
            resources.ApplyResources(this.nowHardwareVersionLB, "nowHardwareVersionLB");
            this.nowHardwareVersionLB.Name = "nowHardwareVersionLB";
            // 
            // updateBtn
            // 
            resources.ApplyResources(this.updateBtn, "updateBtn");
            this.updateBtn.Name = "updateBtn";
            this.updateBtn.UseVisualStyleBackColor = true;
            this.updateBtn.Click += new System.EventHandler(this.updateBtn_Click);
            // 
            // openFileBtn
            // 
            resources.ApplyResources(this.openFileBtn, "openFileBtn");
            this.openFileBtn.Name = "openFileBtn";
            this.openFileBtn.UseVisualStyleBackColor = true;
            this.openFileBtn.Click += new System.EventHandler(this.openFileBtn_Click);
            // 
            // updateFileTB
            // 
            resources.ApplyResources(this.updateFileTB, "updateFileTB");
            this.updateFileTB.Name = "updateFileTB";
            this.updateFileTB.ReadOnly = true;
            // 
            // updateFileLB
            // 
            resources.ApplyResources(this.updateFileLB, "updateFileLB");
            this.updateFileLB.Name = "updateFileLB";
            // 
            // updateSoftwareVersionTB
            // 
            resources.ApplyResources(this.updateSoftwareVersionTB, "updateSoftwareVersionTB");
            this.updateSoftwareVersionTB.Name = "updateSoftwareVersionTB";
            this.updateSoftwareVersionTB.ReadOnly = true;
            // 
            // updateSoftwareVersionLB
            // 
            resources.ApplyResources(this.updateSoftwareVersionLB, "updateSoftwareVersionLB");
            this.updateSoftwareVersionLB.Name = "updateSoftwareVersionLB";
            // 
            // nowSoftwareVersionTB
            // 
            resources.ApplyResources(this.nowSoftwareVersionTB, "nowSoftwareVersionTB");
            this.nowSoftwareVersionTB.Name = "nowSoftwareVersionTB";
            this.nowSoftwareVersionTB.ReadOnly = true;
            // 
            // nowSoftwareVersionLB
            // 
            resources.ApplyResources(this.nowSoftwareVersionLB, "nowSoftwareVersionLB");
            this.nowSoftwareVersionLB.Name = "nowSoftwareVersionLB";
            // 
            // deviceCommonTB
            // 
            resources.ApplyResources(this.deviceCommonTB, "deviceCommonTB");
            this.deviceCommonTB.Controls.Add(this.deviceCommonPanel);
            this.deviceCommonTB.Name = "deviceCommonTB";
            this.deviceCommonTB.UseVisualStyleBackColor = true;
            // 
            // deviceCommonPanel
            // 
            resources.ApplyResources(this.deviceCommonPanel, "deviceCommonPanel");
            this.deviceCommonPanel.Controls.Add(this.deviceLogGB);
            this.deviceCommonPanel.Controls.Add(this.switchHostGB);
            this.deviceCommonPanel.Controls.Add(this.blinkGB);
            this.deviceCommonPanel.Name = "deviceCommonPanel";
            // 
            // deviceLogGB
            // 
            resources.ApplyResources(this.deviceLogGB, "deviceLogGB");
            this.deviceLogGB.Controls.Add(this.downloadLogBtn);
            this.deviceLogGB.Name = "deviceLogGB";
            this.deviceLogGB.TabStop = false;
            // 
            // downloadLogBtn
            // 
            resources.ApplyResources(this.downloadLogBtn, "downloadLogBtn");
            this.downloadLogBtn.Name = "downloadLogBtn";
            this.downloadLogBtn.UseVisualStyleBackColor = true;
            this.downloadLogBtn.Click += new System.EventHandler(this.downloadLogBtn_Click);
            // 
            // switchHostGB
            // 
            resources.ApplyResources(this.switchHostGB, "switchHostGB");
            this.switchHostGB.Controls.Add(this.switchHostBtn);
            this.switchHostGB.Name = "switchHostGB";
            this.switchHostGB.TabStop = false;
            // 
            // switchHostBtn
            // 
            resources.ApplyResources(this.switchHostBtn, "switchHostBtn");
            this.switchHostBtn.Name = "switchHostBtn";
            this.switchHostBtn.UseVisualStyleBackColor = true;
            this.switchHostBtn.Click += new System.EventHandler(this.switchHostBtn_Click);
            // 
            // blinkGB
            // 
            resources.ApplyResources(this.blinkGB, "blinkGB");
            this.blinkGB.Controls.Add(this.blinkBtn);
            this.blinkGB.Controls.Add(this.blinkTimeUnitLB);
            this.blinkGB.Controls.Add(this.blinkTimeLB);
            this.blinkGB.Controls.Add(this.blinkTimeTB);
            this.blinkGB.Name = "blinkGB";
            this.blinkGB.TabStop = false;
            // 
            // blinkBtn
            // 
            resources.ApplyResources(this.blinkBtn, "blinkBtn");
            this.blinkBtn.Name = "blinkBtn";
            this.blinkBtn.UseVisualStyleBackColor = true;
            this.blinkBtn.Click += new System.EventHandler(this.blinkBtn_Click);
            // 
            // blinkTimeUnitLB
            // 
            resources.ApplyResources(this.blinkTimeUnitLB, "blinkTimeUnitLB");
            this.blinkTimeUnitLB.Name = "blinkTimeUnitLB";
            // 
            // blinkTimeLB
            // 
            resources.ApplyResources(this.blinkTimeLB, "blinkTimeLB");
            this.blinkTimeLB.Name = "blinkTimeLB";
            // 
            // blinkTimeTB
            // 
            resources.ApplyResources(this.blinkTimeTB, "blinkTimeTB");
            this.blinkTimeTB.Name = "blinkTimeTB";
            this.blinkTimeTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.blinkTimeTB_KeyPress);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.deviceCommonTB);
            this.tabControl.Controls.Add(this.deviceActivationTB);
            this.tabControl.Controls.Add(this.firmwareTB);
            this.tabControl.Controls.Add(this.deviceSafeTB);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // deviceActivationTB
            // 
            resources.ApplyResources(this.deviceActivationTB, "deviceActivationTB");
            this.deviceActivationTB.Controls.Add(this.deviceActivationPanel);
            this.deviceActivationTB.Name = "deviceActivationTB";
            this.deviceActivationTB.UseVisualStyleBackColor = true;
            // 
            // deviceActivationPanel
            // 
            resources.ApplyResources(this.deviceActivationPanel, "deviceActivationPanel");
            this.deviceActivationPanel.Controls.Add(this.laveTimeUnitLB);
            this.deviceActivationPanel.Controls.Add(this.actBtn);
            this.deviceActivationPanel.Controls.Add(this.actCodeTB);
            this.deviceActivationPanel.Controls.Add(this.infoLB);
            this.deviceActivationPanel.Controls.Add(this.laveTimeTB);
            this.deviceActivationPanel.Controls.Add(this.laveTimeLB);
            this.deviceActivationPanel.Controls.Add(this.actStatusTB);
            this.deviceActivationPanel.Controls.Add(this.actStatusLB);
            this.deviceActivationPanel.Name = "deviceActivationPanel";
            // 
            // laveTimeUnitLB
            // 
            resources.ApplyResources(this.laveTimeUnitLB, "laveTimeUnitLB");
            this.laveTimeUnitLB.Name = "laveTimeUnitLB";
            // 
            // actBtn
            // 
            resources.ApplyResources(this.actBtn, "actBtn");
            this.actBtn.Name = "actBtn";
            this.actBtn.UseVisualStyleBackColor = true;
            this.actBtn.Click += new System.EventHandler(this.actBtn_Click);
            // 
            // actCodeTB
            // 
            resources.ApplyResources(this.actCodeTB, "actCodeTB");
            this.actCodeTB.Name = "actCodeTB";
            // 
            // infoLB
            // 
            resources.ApplyResources(this.infoLB, "infoLB");
            this.infoLB.Name = "infoLB";
            // 
            // laveTimeTB
            // 
            resources.ApplyResources(this.laveTimeTB, "laveTimeTB");
            this.laveTimeTB.Name = "laveTimeTB";
            this.laveTimeTB.ReadOnly = true;
            // 
            // laveTimeLB
            // 
            resources.ApplyResources(this.laveTimeLB, "laveTimeLB");
            this.laveTimeLB.Name = "laveTimeLB";
            // 
            // actStatusTB
            // 
            resources.ApplyResources(this.actStatusTB, "actStatusTB");
            this.actStatusTB.Name = "actStatusTB";
            this.actStatusTB.ReadOnly = true;
            // 
            // actStatusLB
            // 
            resources.ApplyResources(this.actStatusLB, "actStatusLB");
            this.actStatusLB.Name = "actStatusLB";
            // 
            // deviceSafeTB
            // 
            resources.ApplyResources(this.deviceSafeTB, "deviceSafeTB");
            this.deviceSafeTB.Controls.Add(this.deviceSafePanel);
            this.deviceSafeTB.Name = "deviceSafeTB";
            this.deviceSafeTB.UseVisualStyleBackColor = true;
            // 
            // deviceSafePanel
            // 
            resources.ApplyResources(this.deviceSafePanel, "deviceSafePanel");
            this.deviceSafePanel.Controls.Add(this.deviceReboootGB);
            this.deviceSafePanel.Controls.Add(this.deviceResetGB);
            this.deviceSafePanel.Name = "deviceSafePanel";
            // 
            // deviceReboootGB
            // 
            resources.ApplyResources(this.deviceReboootGB, "deviceReboootGB");
            this.deviceReboootGB.Controls.Add(this.deviceRestartLB);
            this.deviceReboootGB.Controls.Add(this.rebootPLCBtn);
            this.deviceReboootGB.Name = "deviceReboootGB";
            this.deviceReboootGB.TabStop = false;
            // 
            // deviceRestartLB
            // 
            resources.ApplyResources(this.deviceRestartLB, "deviceRestartLB");
            this.deviceRestartLB.Name = "deviceRestartLB";
            // 
            // rebootPLCBtn
            // 
            resources.ApplyResources(this.rebootPLCBtn, "rebootPLCBtn");
            this.rebootPLCBtn.Name = "rebootPLCBtn";
            this.rebootPLCBtn.UseVisualStyleBackColor = true;
            this.rebootPLCBtn.Click += new System.EventHandler(this.rebootPLCBtn_Click);
            // 
            // deviceResetGB
            // 
            resources.ApplyResources(this.deviceResetGB, "deviceResetGB");
            this.deviceResetGB.Controls.Add(this.deviceResetLB);
            this.deviceResetGB.Controls.Add(this.resetBtn);
            this.deviceResetGB.Name = "deviceResetGB";
            this.deviceResetGB.TabStop = false;
            // 
            // deviceResetLB
            // 
            resources.ApplyResources(this.deviceResetLB, "deviceResetLB");
            this.deviceResetLB.Name = "deviceResetLB";
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
            // 
            // deviceLogSFD
            // 
            resources.ApplyResources(this.deviceLogSFD, "deviceLogSFD");
            // 
            // upgradeFirmwareOFD
            // 
            resources.ApplyResources(this.upgradeFirmwareOFD, "upgradeFirmwareOFD");
            // 
            // CI710ManageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CI710ManageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CI710ManageForm_FormClosing);
            this.Load += new System.EventHandler(this.CI710ManageForm_Load);
            this.firmwareTB.ResumeLayout(false);
            this.upgradeFirmwarePanel.ResumeLayout(false);
            this.upgradeFirmwarePanel.PerformLayout();
            this.deviceCommonTB.ResumeLayout(false);
            this.deviceCommonPanel.ResumeLayout(false);
            this.deviceLogGB.ResumeLayout(false);
            this.switchHostGB.ResumeLayout(false);
            this.blinkGB.ResumeLayout(false);
            this.blinkGB.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.deviceActivationTB.ResumeLayout(false);
            this.deviceActivationPanel.ResumeLayout(false);
            this.deviceActivationPanel.PerformLayout();
            this.deviceSafeTB.ResumeLayout(false);
            this.deviceSafePanel.ResumeLayout(false);
            this.deviceReboootGB.ResumeLayout(false);
            this.deviceResetGB.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabPage firmwareTB;
        private System.Windows.Forms.TabPage deviceCommonTB;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage deviceActivationTB;
        private System.Windows.Forms.TabPage deviceSafeTB;
        private System.Windows.Forms.SaveFileDialog deviceLogSFD;
        private System.Windows.Forms.OpenFileDialog upgradeFirmwareOFD;
        private System.Windows.Forms.Panel deviceActivationPanel;
        private System.Windows.Forms.Label laveTimeUnitLB;
        private System.Windows.Forms.Button actBtn;
        private System.Windows.Forms.TextBox actCodeTB;
        private System.Windows.Forms.Label infoLB;
        private System.Windows.Forms.TextBox laveTimeTB;
        private System.Windows.Forms.Label laveTimeLB;
        private System.Windows.Forms.TextBox actStatusTB;
        private System.Windows.Forms.Label actStatusLB;
        private System.Windows.Forms.Panel deviceCommonPanel;
        private System.Windows.Forms.GroupBox deviceLogGB;
        private System.Windows.Forms.Button downloadLogBtn;
        private System.Windows.Forms.GroupBox switchHostGB;
        private System.Windows.Forms.Button switchHostBtn;
        private System.Windows.Forms.GroupBox blinkGB;
        private System.Windows.Forms.Button blinkBtn;
        private System.Windows.Forms.Label blinkTimeUnitLB;
        private System.Windows.Forms.Label blinkTimeLB;
        private System.Windows.Forms.TextBox blinkTimeTB;
        private System.Windows.Forms.Panel upgradeFirmwarePanel;
        private System.Windows.Forms.TextBox updateHardwareVersionTB;
        private System.Windows.Forms.Label updateHardwareVersionLB;
        private System.Windows.Forms.TextBox nowHardwareVersionTB;
        private System.Windows.Forms.Label nowHardwareVersionLB;
        private System.Windows.Forms.Button updateBtn;
        private System.Windows.Forms.Button openFileBtn;
        private System.Windows.Forms.TextBox updateFileTB;
        private System.Windows.Forms.Label updateFileLB;
        private System.Windows.Forms.TextBox updateSoftwareVersionTB;
        private System.Windows.Forms.Label updateSoftwareVersionLB;
        private System.Windows.Forms.TextBox nowSoftwareVersionTB;
        private System.Windows.Forms.Label nowSoftwareVersionLB;
        private System.Windows.Forms.Panel deviceSafePanel;
        private System.Windows.Forms.GroupBox deviceReboootGB;
        private System.Windows.Forms.GroupBox deviceResetGB;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Button rebootPLCBtn;
        private System.Windows.Forms.Label deviceResetLB;
        private System.Windows.Forms.Label deviceRestartLB;
    }
}
