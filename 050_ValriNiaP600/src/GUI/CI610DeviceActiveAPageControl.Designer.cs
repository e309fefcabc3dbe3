namespace ValriNia.P600.GUI
{
    partial class CI610DeviceActiveAPageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CI610DeviceActiveAPageControl));
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.statusLBPanel = new System.Windows.Forms.Panel();
            this.statusLB = new System.Windows.Forms.Label();
            this.timeLBPanel = new System.Windows.Forms.Panel();
            this.timeLB = new System.Windows.Forms.Label();
            this.remainingTimeLBPanel = new System.Windows.Forms.Panel();
            this.remainingTimeLB = new System.Windows.Forms.Label();
            this.statusTBPanel = new System.Windows.Forms.Panel();
            this.statusTB = new System.Windows.Forms.TextBox();
            this.activeTimeLBPanel = new System.Windows.Forms.Panel();
            this.activeTimeTB = new System.Windows.Forms.TextBox();
            this.expirationTimeTBPanel = new System.Windows.Forms.Panel();
            this.expirationTimeTB = new System.Windows.Forms.TextBox();
            this.remainingTimeTBPanel = new System.Windows.Forms.Panel();
            this.remainingTimeTB = new System.Windows.Forms.TextBox();
            this.timeHyphenLB = new System.Windows.Forms.Label();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.codeLBPanel = new System.Windows.Forms.Panel();
            this.codeLB = new System.Windows.Forms.Label();
            this.codeTBPanel = new System.Windows.Forms.Panel();
            this.codeTB = new System.Windows.Forms.TextBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.centerTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.statusLBPanel.SuspendLayout();
            this.timeLBPanel.SuspendLayout();
            this.remainingTimeLBPanel.SuspendLayout();
            this.statusTBPanel.SuspendLayout();
            this.activeTimeLBPanel.SuspendLayout();
            this.expirationTimeTBPanel.SuspendLayout();
            this.remainingTimeTBPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.codeLBPanel.SuspendLayout();
            this.codeTBPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.topTLP, 0, 1);
            this.centerTLP.Controls.Add(this.contentTLP, 0, 2);
            this.centerTLP.Name = "centerTLP";
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.statusLBPanel, 1, 0);
            this.topTLP.Controls.Add(this.timeLBPanel, 1, 2);
            this.topTLP.Controls.Add(this.remainingTimeLBPanel, 1, 4);
            this.topTLP.Controls.Add(this.statusTBPanel, 3, 0);
            this.topTLP.Controls.Add(this.activeTimeLBPanel, 3, 2);
            this.topTLP.Controls.Add(this.expirationTimeTBPanel, 5, 2);
            this.topTLP.Controls.Add(this.remainingTimeTBPanel, 3, 4);
            this.topTLP.Controls.Add(this.timeHyphenLB, 4, 2);
            this.topTLP.Name = "topTLP";
            // 
            // statusLBPanel
            // 
            this.statusLBPanel.Controls.Add(this.statusLB);
            resources.ApplyResources(this.statusLBPanel, "statusLBPanel");
            this.statusLBPanel.Name = "statusLBPanel";
            // 
            // statusLB
            // 
            resources.ApplyResources(this.statusLB, "statusLB");
            this.statusLB.Name = "statusLB";
            // 
            // timeLBPanel
            // 
            this.timeLBPanel.Controls.Add(this.timeLB);
            resources.ApplyResources(this.timeLBPanel, "timeLBPanel");
            this.timeLBPanel.Name = "timeLBPanel";
            // 
            // timeLB
            // 
            resources.ApplyResources(this.timeLB, "timeLB");
            this.timeLB.Name = "timeLB";
            // 
            // remainingTimeLBPanel
            // 
            this.remainingTimeLBPanel.Controls.Add(this.remainingTimeLB);
            resources.ApplyResources(this.remainingTimeLBPanel, "remainingTimeLBPanel");
            this.remainingTimeLBPanel.Name = "remainingTimeLBPanel";
            // 
            // remainingTimeLB
            // 
            resources.ApplyResources(this.remainingTimeLB, "remainingTimeLB");
            this.remainingTimeLB.Name = "remainingTimeLB";
            // 
            // statusTBPanel
            // 
            this.statusTBPanel.Controls.Add(this.statusTB);
            resources.ApplyResources(this.statusTBPanel, "statusTBPanel");
            this.statusTBPanel.Name = "statusTBPanel";
            // 
            // statusTB
            // 
            resources.ApplyResources(this.statusTB, "statusTB");
            this.statusTB.Name = "statusTB";
            this.statusTB.ReadOnly = true;
            // 
            // activeTimeLBPanel
            // 
            this.activeTimeLBPanel.Controls.Add(this.activeTimeTB);
            resources.ApplyResources(this.activeTimeLBPanel, "activeTimeLBPanel");
            this.activeTimeLBPanel.Name = "activeTimeLBPanel";
            // 
            // activeTimeTB
            // 
            resources.ApplyResources(this.activeTimeTB, "activeTimeTB");
            this.activeTimeTB.Name = "activeTimeTB";
            this.activeTimeTB.ReadOnly = true;
            // 
            // expirationTimeTBPanel
            // 
            this.expirationTimeTBPanel.Controls.Add(this.expirationTimeTB);
            resources.ApplyResources(this.expirationTimeTBPanel, "expirationTimeTBPanel");
            this.expirationTimeTBPanel.Name = "expirationTimeTBPanel";
            // 
            // expirationTimeTB
            // 
            resources.ApplyResources(this.expirationTimeTB, "expirationTimeTB");
            this.expirationTimeTB.Name = "expirationTimeTB";
            this.expirationTimeTB.ReadOnly = true;
            // 
            // remainingTimeTBPanel
            // 
            this.remainingTimeTBPanel.Controls.Add(this.remainingTimeTB);
            resources.ApplyResources(this.remainingTimeTBPanel, "remainingTimeTBPanel");
            this.remainingTimeTBPanel.Name = "remainingTimeTBPanel";
            // 
            // remainingTimeTB
            // 
            resources.ApplyResources(this.remainingTimeTB, "remainingTimeTB");
            this.remainingTimeTB.Name = "remainingTimeTB";
            this.remainingTimeTB.ReadOnly = true;
            // 
            // timeHyphenLB
            // 
            resources.ApplyResources(this.timeHyphenLB, "timeHyphenLB");
            this.timeHyphenLB.Name = "timeHyphenLB";
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.codeLBPanel, 1, 0);
            this.contentTLP.Controls.Add(this.codeTBPanel, 3, 0);
            this.contentTLP.Controls.Add(this.okBtn, 5, 0);
            this.contentTLP.Name = "contentTLP";
            // 
            // codeLBPanel
            // 
            this.codeLBPanel.Controls.Add(this.codeLB);
            resources.ApplyResources(this.codeLBPanel, "codeLBPanel");
            this.codeLBPanel.Name = "codeLBPanel";
            // 
            // codeLB
            // 
            resources.ApplyResources(this.codeLB, "codeLB");
            this.codeLB.Name = "codeLB";
            // 
            // codeTBPanel
            // 
            this.codeTBPanel.Controls.Add(this.codeTB);
            resources.ApplyResources(this.codeTBPanel, "codeTBPanel");
            this.codeTBPanel.Name = "codeTBPanel";
            // 
            // codeTB
            // 
            resources.ApplyResources(this.codeTB, "codeTB");
            this.codeTB.Name = "codeTB";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // CI610DeviceActiveAPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "CI610DeviceActiveAPageControl";
            this.centerTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.statusLBPanel.ResumeLayout(false);
            this.statusLBPanel.PerformLayout();
            this.timeLBPanel.ResumeLayout(false);
            this.timeLBPanel.PerformLayout();
            this.remainingTimeLBPanel.ResumeLayout(false);
            this.remainingTimeLBPanel.PerformLayout();
            this.statusTBPanel.ResumeLayout(false);
            this.statusTBPanel.PerformLayout();
            this.activeTimeLBPanel.ResumeLayout(false);
            this.activeTimeLBPanel.PerformLayout();
            this.expirationTimeTBPanel.ResumeLayout(false);
            this.expirationTimeTBPanel.PerformLayout();
            this.remainingTimeTBPanel.ResumeLayout(false);
            this.remainingTimeTBPanel.PerformLayout();
            this.contentTLP.ResumeLayout(false);
            this.codeLBPanel.ResumeLayout(false);
            this.codeLBPanel.PerformLayout();
            this.codeTBPanel.ResumeLayout(false);
            this.codeTBPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel statusLBPanel;
        private System.Windows.Forms.Panel timeLBPanel;
        private System.Windows.Forms.Panel remainingTimeLBPanel;
        private System.Windows.Forms.Panel statusTBPanel;
        private System.Windows.Forms.Panel activeTimeLBPanel;
        private System.Windows.Forms.Panel expirationTimeTBPanel;
        private System.Windows.Forms.Panel remainingTimeTBPanel;
        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.Panel codeLBPanel;
        private System.Windows.Forms.Panel codeTBPanel;
        private System.Windows.Forms.Label timeHyphenLB;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Label statusLB;
        private System.Windows.Forms.Label timeLB;
        private System.Windows.Forms.Label remainingTimeLB;
        private System.Windows.Forms.Label codeLB;
        private System.Windows.Forms.TextBox statusTB;
        private System.Windows.Forms.TextBox activeTimeTB;
        private System.Windows.Forms.TextBox expirationTimeTB;
        private System.Windows.Forms.TextBox remainingTimeTB;
        private System.Windows.Forms.TextBox codeTB;
    }
}
