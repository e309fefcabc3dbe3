namespace ValriNia.P600.GUI
{
    partial class PU620UpdateFirmwarePageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PU620UpdateFirmwarePageControl));
            this.upgradeBtn = new System.Windows.Forms.Button();
            this.fileBtn = new System.Windows.Forms.Button();
            this.upgradeSoftwareVersionTB = new System.Windows.Forms.TextBox();
            this.upgradeHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.currentSofewareVersionTB = new System.Windows.Forms.TextBox();
            this.currentHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.fileTB = new System.Windows.Forms.TextBox();
            this.fileLB = new System.Windows.Forms.Label();
            this.upgradeSoftwareVersionLB = new System.Windows.Forms.Label();
            this.upgradeHardwareVersionLB = new System.Windows.Forms.Label();
            this.currentSoftwareVersionLB = new System.Windows.Forms.Label();
            this.currentHardwareVersionLB = new System.Windows.Forms.Label();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.currentHardwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.currentSoftwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.upgradeHardwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.upgradeSoftwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.fileLBPanel = new System.Windows.Forms.Panel();
            this.fileTBPanel = new System.Windows.Forms.Panel();
            this.upgradeSoftwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.upgradeHardwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.currentSoftwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.currentHardwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.fileBtnPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.centerTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.currentHardwareVersionLBPanel.SuspendLayout();
            this.currentSoftwareVersionLBPanel.SuspendLayout();
            this.upgradeHardwareVersionLBPanel.SuspendLayout();
            this.upgradeSoftwareVersionLBPanel.SuspendLayout();
            this.fileLBPanel.SuspendLayout();
            this.fileTBPanel.SuspendLayout();
            this.upgradeSoftwareVersionTBPanel.SuspendLayout();
            this.upgradeHardwareVersionTBPanel.SuspendLayout();
            this.currentSoftwareVersionTBPanel.SuspendLayout();
            this.currentHardwareVersionTBPanel.SuspendLayout();
            this.fileBtnPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // upgradeBtn
            // 
            resources.ApplyResources(this.upgradeBtn, "upgradeBtn");
            this.upgradeBtn.Name = "upgradeBtn";
            this.upgradeBtn.UseVisualStyleBackColor = true;
            this.upgradeBtn.Click += new System.EventHandler(this.upgradeBtn_Click);
            // 
            // fileBtn
            // 
            resources.ApplyResources(this.fileBtn, "fileBtn");
            this.fileBtn.Name = "fileBtn";
            this.fileBtn.UseVisualStyleBackColor = true;
            this.fileBtn.Click += new System.EventHandler(this.fileBtn_Click);
            // 
            // upgradeSoftwareVersionTB
            // 
            resources.ApplyResources(this.upgradeSoftwareVersionTB, "upgradeSoftwareVersionTB");
            this.upgradeSoftwareVersionTB.Name = "upgradeSoftwareVersionTB";
            this.upgradeSoftwareVersionTB.ReadOnly = true;
            // 
            // upgradeHardwareVersionTB
            // 
            resources.ApplyResources(this.upgradeHardwareVersionTB, "upgradeHardwareVersionTB");
            this.upgradeHardwareVersionTB.Name = "upgradeHardwareVersionTB";
            this.upgradeHardwareVersionTB.ReadOnly = true;
            // 
            // currentSofewareVersionTB
            // 
            resources.ApplyResources(this.currentSofewareVersionTB, "currentSofewareVersionTB");
            this.currentSofewareVersionTB.Name = "currentSofewareVersionTB";
            this.currentSofewareVersionTB.ReadOnly = true;
            // 
            // currentHardwareVersionTB
            // 
            resources.ApplyResources(this.currentHardwareVersionTB, "currentHardwareVersionTB");
            this.currentHardwareVersionTB.Name = "currentHardwareVersionTB";
            this.currentHardwareVersionTB.ReadOnly = true;
            // 
            // fileTB
            // 
            resources.ApplyResources(this.fileTB, "fileTB");
            this.fileTB.Name = "fileTB";
            this.fileTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.fileTB_KeyPress);
            // 
            // fileLB
            // 
            resources.ApplyResources(this.fileLB, "fileLB");
            this.fileLB.Name = "fileLB";
            // 
            // upgradeSoftwareVersionLB
            // 
            resources.ApplyResources(this.upgradeSoftwareVersionLB, "upgradeSoftwareVersionLB");
            this.upgradeSoftwareVersionLB.Name = "upgradeSoftwareVersionLB";
            // 
            // upgradeHardwareVersionLB
            // 
            resources.ApplyResources(this.upgradeHardwareVersionLB, "upgradeHardwareVersionLB");
            this.upgradeHardwareVersionLB.Name = "upgradeHardwareVersionLB";
            // 
            // currentSoftwareVersionLB
            // 
            resources.ApplyResources(this.currentSoftwareVersionLB, "currentSoftwareVersionLB");
            this.currentSoftwareVersionLB.Name = "currentSoftwareVersionLB";
            // 
            // currentHardwareVersionLB
            // 
            resources.ApplyResources(this.currentHardwareVersionLB, "currentHardwareVersionLB");
            this.currentHardwareVersionLB.Name = "currentHardwareVersionLB";
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.topTLP, 0, 0);
            this.centerTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.centerTLP.Name = "centerTLP";
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.currentHardwareVersionLBPanel, 0, 1);
            this.topTLP.Controls.Add(this.currentSoftwareVersionLBPanel, 0, 3);
            this.topTLP.Controls.Add(this.upgradeHardwareVersionLBPanel, 0, 5);
            this.topTLP.Controls.Add(this.upgradeSoftwareVersionLBPanel, 0, 7);
            this.topTLP.Controls.Add(this.fileLBPanel, 0, 9);
            this.topTLP.Controls.Add(this.fileTBPanel, 1, 9);
            this.topTLP.Controls.Add(this.upgradeSoftwareVersionTBPanel, 1, 7);
            this.topTLP.Controls.Add(this.upgradeHardwareVersionTBPanel, 1, 5);
            this.topTLP.Controls.Add(this.currentSoftwareVersionTBPanel, 1, 3);
            this.topTLP.Controls.Add(this.currentHardwareVersionTBPanel, 1, 1);
            this.topTLP.Controls.Add(this.fileBtnPanel, 2, 9);
            this.topTLP.Name = "topTLP";
            // 
            // currentHardwareVersionLBPanel
            // 
            resources.ApplyResources(this.currentHardwareVersionLBPanel, "currentHardwareVersionLBPanel");
            this.currentHardwareVersionLBPanel.Controls.Add(this.currentHardwareVersionLB);
            this.currentHardwareVersionLBPanel.Name = "currentHardwareVersionLBPanel";
            // 
            // currentSoftwareVersionLBPanel
            // 
            resources.ApplyResources(this.currentSoftwareVersionLBPanel, "currentSoftwareVersionLBPanel");
            this.currentSoftwareVersionLBPanel.Controls.Add(this.currentSoftwareVersionLB);
            this.currentSoftwareVersionLBPanel.Name = "currentSoftwareVersionLBPanel";
            // 
            // upgradeHardwareVersionLBPanel
            // 
            resources.ApplyResources(this.upgradeHardwareVersionLBPanel, "upgradeHardwareVersionLBPanel");
            this.upgradeHardwareVersionLBPanel.Controls.Add(this.upgradeHardwareVersionLB);
            this.upgradeHardwareVersionLBPanel.Name = "upgradeHardwareVersionLBPanel";
            // 
            // upgradeSoftwareVersionLBPanel
            // 
            resources.ApplyResources(this.upgradeSoftwareVersionLBPanel, "upgradeSoftwareVersionLBPanel");
            this.upgradeSoftwareVersionLBPanel.Controls.Add(this.upgradeSoftwareVersionLB);
            this.upgradeSoftwareVersionLBPanel.Name = "upgradeSoftwareVersionLBPanel";
            // 
            // fileLBPanel
            // 
            resources.ApplyResources(this.fileLBPanel, "fileLBPanel");
            this.fileLBPanel.Controls.Add(this.fileLB);
            this.fileLBPanel.Name = "fileLBPanel";
            // 
            // fileTBPanel
            // 
            resources.ApplyResources(this.fileTBPanel, "fileTBPanel");
            this.fileTBPanel.Controls.Add(this.fileTB);
            this.fileTBPanel.Name = "fileTBPanel";
            // 
            // upgradeSoftwareVersionTBPanel
            // 
            resources.ApplyResources(this.upgradeSoftwareVersionTBPanel, "upgradeSoftwareVersionTBPanel");
            this.upgradeSoftwareVersionTBPanel.Controls.Add(this.upgradeSoftwareVersionTB);
            this.upgradeSoftwareVersionTBPanel.Name = "upgradeSoftwareVersionTBPanel";
            // 
            // upgradeHardwareVersionTBPanel
            // 
            resources.ApplyResources(this.upgradeHardwareVersionTBPanel, "upgradeHardwareVersionTBPanel");
            this.upgradeHardwareVersionTBPanel.Controls.Add(this.upgradeHardwareVersionTB);
            this.upgradeHardwareVersionTBPanel.Name = "upgradeHardwareVersionTBPanel";
            // 
            // currentSoftwareVersionTBPanel
            // 
            resources.ApplyResources(this.currentSoftwareVersionTBPanel, "currentSoftwareVersionTBPanel");
            this.currentSoftwareVersionTBPanel.Controls.Add(this.currentSofewareVersionTB);
            this.currentSoftwareVersionTBPanel.Name = "currentSoftwareVersionTBPanel";
            // 
            // currentHardwareVersionTBPanel
            // 
            resources.ApplyResources(this.currentHardwareVersionTBPanel, "currentHardwareVersionTBPanel");
            this.currentHardwareVersionTBPanel.Controls.Add(this.currentHardwareVersionTB);
            this.currentHardwareVersionTBPanel.Name = "currentHardwareVersionTBPanel";
            // 
            // fileBtnPanel
            // 
            resources.ApplyResources(this.fileBtnPanel, "fileBtnPanel");
            this.fileBtnPanel.Controls.Add(this.fileBtn);
            this.fileBtnPanel.Name = "fileBtnPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.upgradeBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // PU620UpdateFirmwarePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "PU620UpdateFirmwarePageControl";
            this.centerTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.currentHardwareVersionLBPanel.ResumeLayout(false);
            this.currentHardwareVersionLBPanel.PerformLayout();
            this.currentSoftwareVersionLBPanel.ResumeLayout(false);
            this.currentSoftwareVersionLBPanel.PerformLayout();
            this.upgradeHardwareVersionLBPanel.ResumeLayout(false);
            this.upgradeHardwareVersionLBPanel.PerformLayout();
            this.upgradeSoftwareVersionLBPanel.ResumeLayout(false);
            this.upgradeSoftwareVersionLBPanel.PerformLayout();
            this.fileLBPanel.ResumeLayout(false);
            this.fileLBPanel.PerformLayout();
            this.fileTBPanel.ResumeLayout(false);
            this.fileTBPanel.PerformLayout();
            this.upgradeSoftwareVersionTBPanel.ResumeLayout(false);
            this.upgradeSoftwareVersionTBPanel.PerformLayout();
            this.upgradeHardwareVersionTBPanel.ResumeLayout(false);
            this.upgradeHardwareVersionTBPanel.PerformLayout();
            this.currentSoftwareVersionTBPanel.ResumeLayout(false);
            this.currentSoftwareVersionTBPanel.PerformLayout();
            this.currentHardwareVersionTBPanel.ResumeLayout(false);
            this.currentHardwareVersionTBPanel.PerformLayout();
            this.fileBtnPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button upgradeBtn;
        private System.Windows.Forms.Button fileBtn;
        private System.Windows.Forms.TextBox upgradeSoftwareVersionTB;
        private System.Windows.Forms.TextBox upgradeHardwareVersionTB;
        private System.Windows.Forms.TextBox currentSofewareVersionTB;
        private System.Windows.Forms.TextBox currentHardwareVersionTB;
        private System.Windows.Forms.TextBox fileTB;
        private System.Windows.Forms.Label fileLB;
        private System.Windows.Forms.Label upgradeSoftwareVersionLB;
        private System.Windows.Forms.Label upgradeHardwareVersionLB;
        private System.Windows.Forms.Label currentSoftwareVersionLB;
        private System.Windows.Forms.Label currentHardwareVersionLB;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel currentHardwareVersionLBPanel;
        private System.Windows.Forms.Panel currentSoftwareVersionLBPanel;
        private System.Windows.Forms.Panel upgradeHardwareVersionLBPanel;
        private System.Windows.Forms.Panel upgradeSoftwareVersionLBPanel;
        private System.Windows.Forms.Panel fileLBPanel;
        private System.Windows.Forms.Panel fileTBPanel;
        private System.Windows.Forms.Panel upgradeSoftwareVersionTBPanel;
        private System.Windows.Forms.Panel upgradeHardwareVersionTBPanel;
        private System.Windows.Forms.Panel currentSoftwareVersionTBPanel;
        private System.Windows.Forms.Panel currentHardwareVersionTBPanel;
        private System.Windows.Forms.Panel fileBtnPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
