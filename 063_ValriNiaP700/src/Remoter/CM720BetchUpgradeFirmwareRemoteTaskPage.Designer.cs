namespace ValriNia.P700.Remoter
{
    partial class CM720BetchUpgradeFirmwareRemoteTaskPage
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

        #region Windows 窗体设计器生成的代码

        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel buttomPanel;
        private System.Windows.Forms.Button cancelBtn;

        private System.Windows.Forms.Panel deviceNamePanel;
        private System.Windows.Forms.Panel deviceTypePanel;
        private System.Windows.Forms.Panel ipAddressPanel;
        private System.Windows.Forms.Panel statusPanel;

        private System.Windows.Forms.Label deviceNameLB;
        private System.Windows.Forms.Label deviceTypeLB;
        private System.Windows.Forms.Label ipAddressLB;
        private System.Windows.Forms.Label statusLB;

        private System.Windows.Forms.FlowLayoutPanel contentFLP;

        private BetchUpgradeFirmwareRowRemoteTaskPage betchUpgradeFirmwareRowRemoteTaskPage1;
        private BetchUpgradeFirmwareRowRemoteTaskPage betchUpgradeFirmwareRowRemoteTaskPage2;
        private BetchUpgradeFirmwareRowRemoteTaskPage betchUpgradeFirmwareRowRemoteTaskPage3;
        private BetchUpgradeFirmwareRowRemoteTaskPage betchUpgradeFirmwareRowRemoteTaskPage4;
        private BetchUpgradeFirmwareRowRemoteTaskPage betchUpgradeFirmwareRowRemoteTaskPage5;
        private BetchUpgradeFirmwareRowRemoteTaskPage betchUpgradeFirmwareRowRemoteTaskPage6;
        private BetchUpgradeFirmwareRowRemoteTaskPage betchUpgradeFirmwareRowRemoteTaskPage7;
        private BetchUpgradeFirmwareRowRemoteTaskPage betchUpgradeFirmwareRowRemoteTaskPage8;
        private BetchUpgradeFirmwareRowRemoteTaskPage betchUpgradeFirmwareRowRemoteTaskPage9;
        private BetchUpgradeFirmwareRowRemoteTaskPage betchUpgradeFirmwareRowRemoteTaskPage10;
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CM720BetchUpgradeFirmwareRemoteTaskPage));
            this.topPanel = new System.Windows.Forms.Panel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.deviceNamePanel = new System.Windows.Forms.Panel();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.deviceTypePanel = new System.Windows.Forms.Panel();
            this.deviceTypeLB = new System.Windows.Forms.Label();
            this.ipAddressPanel = new System.Windows.Forms.Panel();
            this.ipAddressLB = new System.Windows.Forms.Label();
            this.statusPanel = new System.Windows.Forms.Panel();
            this.statusLB = new System.Windows.Forms.Label();
            this.buttomPanel = new System.Windows.Forms.Panel();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.contentFLP = new System.Windows.Forms.FlowLayoutPanel();

            this.betchUpgradeFirmwareRowRemoteTaskPage1 = new BetchUpgradeFirmwareRowRemoteTaskPage();
            this.betchUpgradeFirmwareRowRemoteTaskPage2 = new BetchUpgradeFirmwareRowRemoteTaskPage();
            this.betchUpgradeFirmwareRowRemoteTaskPage3 = new BetchUpgradeFirmwareRowRemoteTaskPage();
            this.betchUpgradeFirmwareRowRemoteTaskPage4 = new BetchUpgradeFirmwareRowRemoteTaskPage();
            this.betchUpgradeFirmwareRowRemoteTaskPage5 = new BetchUpgradeFirmwareRowRemoteTaskPage();
            this.betchUpgradeFirmwareRowRemoteTaskPage6 = new BetchUpgradeFirmwareRowRemoteTaskPage();
            this.betchUpgradeFirmwareRowRemoteTaskPage7 = new BetchUpgradeFirmwareRowRemoteTaskPage();
            this.betchUpgradeFirmwareRowRemoteTaskPage8 = new BetchUpgradeFirmwareRowRemoteTaskPage();
            this.betchUpgradeFirmwareRowRemoteTaskPage9 = new BetchUpgradeFirmwareRowRemoteTaskPage();
            this.betchUpgradeFirmwareRowRemoteTaskPage10 = new BetchUpgradeFirmwareRowRemoteTaskPage();

            this.topPanel.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.deviceNamePanel.SuspendLayout();
            this.deviceTypePanel.SuspendLayout();
            this.ipAddressPanel.SuspendLayout();
            this.statusPanel.SuspendLayout();
            this.buttomPanel.SuspendLayout();
            this.contentFLP.SuspendLayout();
            this.SuspendLayout();

            // ==================
            // topPanel
            // ==================

            this.topPanel.BackColor = System.Drawing.SystemColors.Window;
            this.topPanel.Controls.Add(this.topTLP);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";

            // ==================
            // topTLP
            // ==================

            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.deviceNamePanel, 0, 0);
            this.topTLP.Controls.Add(this.deviceTypePanel, 1, 0);
            this.topTLP.Controls.Add(this.ipAddressPanel, 2, 0);
            this.topTLP.Controls.Add(this.statusPanel, 3, 0);
            this.topTLP.Name = "topTLP";

            // ==================
            // deviceNamePanel
            // ==================

            this.deviceNamePanel.Controls.Add(this.deviceNameLB);
            resources.ApplyResources(this.deviceNamePanel, "deviceNamePanel");
            this.deviceNamePanel.Name = "deviceNamePanel";

            // ==================
            // deviceNameLB
            // ==================

            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";

            // ==================
            // deviceTypePanel
            // ==================

            this.deviceTypePanel.Controls.Add(this.deviceTypeLB);
            resources.ApplyResources(this.deviceTypePanel, "deviceTypePanel");
            this.deviceTypePanel.Name = "deviceTypePanel";

            // ==================
            // deviceTypeLB
            // ==================

            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";

            // ==================
            // ipAddressPanel
            // ==================

            this.ipAddressPanel.Controls.Add(this.ipAddressLB);
            resources.ApplyResources(this.ipAddressPanel, "ipAddressPanel");
            this.ipAddressPanel.Name = "ipAddressPanel";

            // ==================
            // ipAddressLB
            // ==================

            resources.ApplyResources(this.ipAddressLB, "ipAddressLB");
            this.ipAddressLB.Name = "ipAddressLB";

            // ==================
            // statusPanel
            // ==================

            this.statusPanel.Controls.Add(this.statusLB);
            resources.ApplyResources(this.statusPanel, "statusPanel");
            this.statusPanel.Name = "statusPanel";

            // ==================
            // statusLB
            // ==================

            resources.ApplyResources(this.statusLB, "statusLB");
            this.statusLB.Name = "statusLB";

            // ===================
            // buttomPanel
            // ===================

            buttomPanel.BackColor = System.Drawing.SystemColors.Window;
            this.buttomPanel.Controls.Add(this.cancelBtn);
            resources.ApplyResources(this.buttomPanel, "buttomPanel");
            this.buttomPanel.Name = "buttomPanel";

            // ==================
            // cancelbtn
            // ==================

            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);

            // ==================
            // contentFLP
            // ==================

            resources.ApplyResources(this.contentFLP, "contentFLP");
            this.contentFLP.Controls.Add(this.betchUpgradeFirmwareRowRemoteTaskPage1);
            this.contentFLP.Controls.Add(this.betchUpgradeFirmwareRowRemoteTaskPage2);
            this.contentFLP.Controls.Add(this.betchUpgradeFirmwareRowRemoteTaskPage3);
            this.contentFLP.Controls.Add(this.betchUpgradeFirmwareRowRemoteTaskPage4);
            this.contentFLP.Controls.Add(this.betchUpgradeFirmwareRowRemoteTaskPage5);
            this.contentFLP.Controls.Add(this.betchUpgradeFirmwareRowRemoteTaskPage6);
            this.contentFLP.Controls.Add(this.betchUpgradeFirmwareRowRemoteTaskPage7);
            this.contentFLP.Controls.Add(this.betchUpgradeFirmwareRowRemoteTaskPage8);
            this.contentFLP.Controls.Add(this.betchUpgradeFirmwareRowRemoteTaskPage9);
            this.contentFLP.Controls.Add(this.betchUpgradeFirmwareRowRemoteTaskPage10);
            this.contentFLP.Name = "contentFLP";

            //============================================
            // BetchUpgradeFirmwareRowRemoteTaskPage 1~10
            //============================================

            resources.ApplyResources(this.betchUpgradeFirmwareRowRemoteTaskPage1, "betchUpgradeFirmwareRowRemoteTaskPage1");
            this.betchUpgradeFirmwareRowRemoteTaskPage1.Name = "betchUpgradeFirmwareRowRemoteTaskPage1";

            resources.ApplyResources(this.betchUpgradeFirmwareRowRemoteTaskPage2, "betchUpgradeFirmwareRowRemoteTaskPage2");
            this.betchUpgradeFirmwareRowRemoteTaskPage2.Name = "betchUpgradeFirmwareRowRemoteTaskPage2";

            resources.ApplyResources(this.betchUpgradeFirmwareRowRemoteTaskPage3, "betchUpgradeFirmwareRowRemoteTaskPage3");
            this.betchUpgradeFirmwareRowRemoteTaskPage3.Name = "betchUpgradeFirmwareRowRemoteTaskPage3";

            resources.ApplyResources(this.betchUpgradeFirmwareRowRemoteTaskPage4, "betchUpgradeFirmwareRowRemoteTaskPage4");
            this.betchUpgradeFirmwareRowRemoteTaskPage4.Name = "betchUpgradeFirmwareRowRemoteTaskPage4";

            resources.ApplyResources(this.betchUpgradeFirmwareRowRemoteTaskPage5, "betchUpgradeFirmwareRowRemoteTaskPage5");
            this.betchUpgradeFirmwareRowRemoteTaskPage5.Name = "betchUpgradeFirmwareRowRemoteTaskPage5";

            resources.ApplyResources(this.betchUpgradeFirmwareRowRemoteTaskPage6, "betchUpgradeFirmwareRowRemoteTaskPage6");
            this.betchUpgradeFirmwareRowRemoteTaskPage6.Name = "betchUpgradeFirmwareRowRemoteTaskPage6";

            resources.ApplyResources(this.betchUpgradeFirmwareRowRemoteTaskPage7, "betchUpgradeFirmwareRowRemoteTaskPage7");
            this.betchUpgradeFirmwareRowRemoteTaskPage7.Name = "betchUpgradeFirmwareRowRemoteTaskPage7";

            resources.ApplyResources(this.betchUpgradeFirmwareRowRemoteTaskPage8, "betchUpgradeFirmwareRowRemoteTaskPage8");
            this.betchUpgradeFirmwareRowRemoteTaskPage8.Name = "betchUpgradeFirmwareRowRemoteTaskPage8";

            resources.ApplyResources(this.betchUpgradeFirmwareRowRemoteTaskPage9, "betchUpgradeFirmwareRowRemoteTaskPage9");
            this.betchUpgradeFirmwareRowRemoteTaskPage9.Name = "betchUpgradeFirmwareRowRemoteTaskPage9";

            resources.ApplyResources(this.betchUpgradeFirmwareRowRemoteTaskPage10, "betchUpgradeFirmwareRowRemoteTaskPage10");
            this.betchUpgradeFirmwareRowRemoteTaskPage10.Name = "betchUpgradeFirmwareRowRemoteTaskPage10";

            // -----------------
            // CM720BetchUpgradeFirmwareRemoteTaskPage
            // -----------------
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            this.Controls.Add(this.contentFLP);
            this.Controls.Add(this.buttomPanel);
            this.Controls.Add(this.topPanel);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BetchUpgradeFirmwareRemoteTaskPage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.topPanel.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.deviceNamePanel.ResumeLayout(false);
            this.deviceNamePanel.PerformLayout();
            this.deviceTypePanel.ResumeLayout(false);
            this.deviceTypePanel.PerformLayout();
            this.ipAddressPanel.ResumeLayout(false);
            this.ipAddressPanel.PerformLayout();
            this.statusPanel.ResumeLayout(false);
            this.statusPanel.PerformLayout();
            this.buttomPanel.ResumeLayout(false);
            this.contentFLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
