namespace PelmeDor.Common.GUI
{
    partial class ProfiNetFixedSubModule2UpdatePageControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetFixedSubModule2UpdatePageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.TextBox();
            this.infoLB = new System.Windows.Forms.Label();
            this.infoRTB = new System.Windows.Forms.RichTextBox();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topPanel = new System.Windows.Forms.Panel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topPanel2 = new System.Windows.Forms.Panel();
            this.topTLP2 = new System.Windows.Forms.TableLayoutPanel();
            this.nameLBPanel = new System.Windows.Forms.Panel();
            this.nameTBPanel = new System.Windows.Forms.Panel();
            this.positionLBPanel = new System.Windows.Forms.Panel();
            this.positionLB = new System.Windows.Forms.Label();
            this.positionTBPanel = new System.Windows.Forms.Panel();
            this.positionTB = new System.Windows.Forms.TextBox();
            this.addressPanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.hardwareReleaseLPPanel = new System.Windows.Forms.Panel();
            this.hardwareReleaseLB = new System.Windows.Forms.Label();
            this.softwareReleaseLBPanel = new System.Windows.Forms.Panel();
            this.softwareVersionLB = new System.Windows.Forms.Label();
            this.hardwareReleaseTBPanel = new System.Windows.Forms.Panel();
            this.harewareRepleaseTB = new System.Windows.Forms.TextBox();
            this.softwarePanelTBPanel = new System.Windows.Forms.Panel();
            this.softwwareReleaseTB = new System.Windows.Forms.TextBox();
            this.saerialNumberLBPanel = new System.Windows.Forms.Panel();
            this.serialNumberLB = new System.Windows.Forms.Label();
            this.serialNumberTBPanel = new System.Windows.Forms.Panel();
            this.serialNumberTB = new System.Windows.Forms.TextBox();
            this.infoLBPanel = new System.Windows.Forms.Panel();
            this.infoTBPanel = new System.Windows.Forms.Panel();
            this.centerTLP.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.topPanel2.SuspendLayout();
            this.topTLP2.SuspendLayout();
            this.nameLBPanel.SuspendLayout();
            this.nameTBPanel.SuspendLayout();
            this.positionLBPanel.SuspendLayout();
            this.positionTBPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.hardwareReleaseLPPanel.SuspendLayout();
            this.softwareReleaseLBPanel.SuspendLayout();
            this.hardwareReleaseTBPanel.SuspendLayout();
            this.softwarePanelTBPanel.SuspendLayout();
            this.saerialNumberLBPanel.SuspendLayout();
            this.serialNumberTBPanel.SuspendLayout();
            this.infoLBPanel.SuspendLayout();
            this.infoTBPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ReadOnly = true;
            // 
            // infoLB
            // 
            resources.ApplyResources(this.infoLB, "infoLB");
            this.infoLB.Name = "infoLB";
            // 
            // infoRTB
            // 
            resources.ApplyResources(this.infoRTB, "infoRTB");
            this.infoRTB.Name = "infoRTB";
            this.infoRTB.ReadOnly = true;
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.topPanel, 0, 0);
            this.centerTLP.Controls.Add(this.buttonPanel, 0, 1);
            this.centerTLP.Name = "centerTLP";
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Controls.Add(this.topTLP);
            this.topPanel.Name = "topPanel";
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.topPanel2, 0, 0);
            this.topTLP.Controls.Add(this.addressPanel, 0, 1);
            this.topTLP.Name = "topTLP";
            // 
            // topPanel2
            // 
            resources.ApplyResources(this.topPanel2, "topPanel2");
            this.topPanel2.Controls.Add(this.topTLP2);
            this.topPanel2.Name = "topPanel2";
            // 
            // topTLP2
            // 
            resources.ApplyResources(this.topTLP2, "topTLP2");
            this.topTLP2.Controls.Add(this.nameLBPanel, 0, 0);
            this.topTLP2.Controls.Add(this.nameTBPanel, 1, 0);
            this.topTLP2.Controls.Add(this.positionLBPanel, 2, 0);
            this.topTLP2.Controls.Add(this.positionTBPanel, 3, 0);
            this.topTLP2.Name = "topTLP2";
            // 
            // nameLBPanel
            // 
            resources.ApplyResources(this.nameLBPanel, "nameLBPanel");
            this.nameLBPanel.Controls.Add(this.nameLB);
            this.nameLBPanel.Name = "nameLBPanel";
            // 
            // nameTBPanel
            // 
            resources.ApplyResources(this.nameTBPanel, "nameTBPanel");
            this.nameTBPanel.Controls.Add(this.nameTB);
            this.nameTBPanel.Name = "nameTBPanel";
            // 
            // positionLBPanel
            // 
            resources.ApplyResources(this.positionLBPanel, "positionLBPanel");
            this.positionLBPanel.Controls.Add(this.positionLB);
            this.positionLBPanel.Name = "positionLBPanel";
            // 
            // positionLB
            // 
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            // 
            // positionTBPanel
            // 
            resources.ApplyResources(this.positionTBPanel, "positionTBPanel");
            this.positionTBPanel.Controls.Add(this.positionTB);
            this.positionTBPanel.Name = "positionTBPanel";
            // 
            // positionTB
            // 
            resources.ApplyResources(this.positionTB, "positionTB");
            this.positionTB.Name = "positionTB";
            this.positionTB.ReadOnly = true;
            // 
            // addressPanel
            // 
            resources.ApplyResources(this.addressPanel, "addressPanel");
            this.addressPanel.Name = "addressPanel";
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
            this.buttonTLP.Controls.Add(this.hardwareReleaseLPPanel, 0, 1);
            this.buttonTLP.Controls.Add(this.softwareReleaseLBPanel, 0, 2);
            this.buttonTLP.Controls.Add(this.hardwareReleaseTBPanel, 1, 1);
            this.buttonTLP.Controls.Add(this.softwarePanelTBPanel, 1, 2);
            this.buttonTLP.Controls.Add(this.saerialNumberLBPanel, 0, 0);
            this.buttonTLP.Controls.Add(this.serialNumberTBPanel, 1, 0);
            this.buttonTLP.Controls.Add(this.infoLBPanel, 0, 3);
            this.buttonTLP.Controls.Add(this.infoTBPanel, 1, 3);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // hardwareReleaseLPPanel
            // 
            resources.ApplyResources(this.hardwareReleaseLPPanel, "hardwareReleaseLPPanel");
            this.hardwareReleaseLPPanel.Controls.Add(this.hardwareReleaseLB);
            this.hardwareReleaseLPPanel.Name = "hardwareReleaseLPPanel";
            // 
            // hardwareReleaseLB
            // 
            resources.ApplyResources(this.hardwareReleaseLB, "hardwareReleaseLB");
            this.hardwareReleaseLB.Name = "hardwareReleaseLB";
            // 
            // softwareReleaseLBPanel
            // 
            resources.ApplyResources(this.softwareReleaseLBPanel, "softwareReleaseLBPanel");
            this.softwareReleaseLBPanel.Controls.Add(this.softwareVersionLB);
            this.softwareReleaseLBPanel.Name = "softwareReleaseLBPanel";
            // 
            // softwareVersionLB
            // 
            resources.ApplyResources(this.softwareVersionLB, "softwareVersionLB");
            this.softwareVersionLB.Name = "softwareVersionLB";
            // 
            // hardwareReleaseTBPanel
            // 
            resources.ApplyResources(this.hardwareReleaseTBPanel, "hardwareReleaseTBPanel");
            this.hardwareReleaseTBPanel.Controls.Add(this.harewareRepleaseTB);
            this.hardwareReleaseTBPanel.Name = "hardwareReleaseTBPanel";
            // 
            // harewareRepleaseTB
            // 
            resources.ApplyResources(this.harewareRepleaseTB, "harewareRepleaseTB");
            this.harewareRepleaseTB.Name = "harewareRepleaseTB";
            this.harewareRepleaseTB.ReadOnly = true;
            // 
            // softwarePanelTBPanel
            // 
            resources.ApplyResources(this.softwarePanelTBPanel, "softwarePanelTBPanel");
            this.softwarePanelTBPanel.Controls.Add(this.softwwareReleaseTB);
            this.softwarePanelTBPanel.Name = "softwarePanelTBPanel";
            // 
            // softwwareReleaseTB
            // 
            resources.ApplyResources(this.softwwareReleaseTB, "softwwareReleaseTB");
            this.softwwareReleaseTB.Name = "softwwareReleaseTB";
            this.softwwareReleaseTB.ReadOnly = true;
            // 
            // saerialNumberLBPanel
            // 
            resources.ApplyResources(this.saerialNumberLBPanel, "saerialNumberLBPanel");
            this.saerialNumberLBPanel.Controls.Add(this.serialNumberLB);
            this.saerialNumberLBPanel.Name = "saerialNumberLBPanel";
            // 
            // serialNumberLB
            // 
            resources.ApplyResources(this.serialNumberLB, "serialNumberLB");
            this.serialNumberLB.Name = "serialNumberLB";
            // 
            // serialNumberTBPanel
            // 
            resources.ApplyResources(this.serialNumberTBPanel, "serialNumberTBPanel");
            this.serialNumberTBPanel.Controls.Add(this.serialNumberTB);
            this.serialNumberTBPanel.Name = "serialNumberTBPanel";
            // 
            // serialNumberTB
            // 
            resources.ApplyResources(this.serialNumberTB, "serialNumberTB");
            this.serialNumberTB.Name = "serialNumberTB";
            this.serialNumberTB.ReadOnly = true;
            // 
            // infoLBPanel
            // 
            resources.ApplyResources(this.infoLBPanel, "infoLBPanel");
            this.infoLBPanel.Controls.Add(this.infoLB);
            this.infoLBPanel.Name = "infoLBPanel";
            // 
            // infoTBPanel
            // 
            resources.ApplyResources(this.infoTBPanel, "infoTBPanel");
            this.infoTBPanel.Controls.Add(this.infoRTB);
            this.infoTBPanel.Name = "infoTBPanel";
            // 
            // ProfiNetFixedSubModule2UpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ProfiNetFixedSubModule2UpdatePageControl";
            this.centerTLP.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.topPanel2.ResumeLayout(false);
            this.topTLP2.ResumeLayout(false);
            this.nameLBPanel.ResumeLayout(false);
            this.nameLBPanel.PerformLayout();
            this.nameTBPanel.ResumeLayout(false);
            this.nameTBPanel.PerformLayout();
            this.positionLBPanel.ResumeLayout(false);
            this.positionLBPanel.PerformLayout();
            this.positionTBPanel.ResumeLayout(false);
            this.positionTBPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.hardwareReleaseLPPanel.ResumeLayout(false);
            this.hardwareReleaseLPPanel.PerformLayout();
            this.softwareReleaseLBPanel.ResumeLayout(false);
            this.softwareReleaseLBPanel.PerformLayout();
            this.hardwareReleaseTBPanel.ResumeLayout(false);
            this.hardwareReleaseTBPanel.PerformLayout();
            this.softwarePanelTBPanel.ResumeLayout(false);
            this.softwarePanelTBPanel.PerformLayout();
            this.saerialNumberLBPanel.ResumeLayout(false);
            this.saerialNumberLBPanel.PerformLayout();
            this.serialNumberTBPanel.ResumeLayout(false);
            this.serialNumberTBPanel.PerformLayout();
            this.infoLBPanel.ResumeLayout(false);
            this.infoLBPanel.PerformLayout();
            this.infoTBPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.TextBox nameTB;
        private System.Windows.Forms.Label infoLB;
        private System.Windows.Forms.RichTextBox infoRTB;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.TableLayoutPanel topTLP2;
        private System.Windows.Forms.Panel nameLBPanel;
        private System.Windows.Forms.Panel nameTBPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Panel addressPanel;
        private System.Windows.Forms.Panel hardwareReleaseLPPanel;
        private System.Windows.Forms.Panel softwareReleaseLBPanel;
        private System.Windows.Forms.Panel hardwareReleaseTBPanel;
        private System.Windows.Forms.Panel softwarePanelTBPanel;
        private System.Windows.Forms.Panel infoLBPanel;
        private System.Windows.Forms.Panel infoTBPanel;
        private System.Windows.Forms.Label hardwareReleaseLB;
        private System.Windows.Forms.Label softwareVersionLB;
        private System.Windows.Forms.TextBox harewareRepleaseTB;
        private System.Windows.Forms.TextBox softwwareReleaseTB;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Panel topPanel2;
        private System.Windows.Forms.Panel saerialNumberLBPanel;
        private System.Windows.Forms.Panel serialNumberTBPanel;
        private System.Windows.Forms.Label serialNumberLB;
        private System.Windows.Forms.TextBox serialNumberTB;
        private System.Windows.Forms.Panel positionTBPanel;
        private System.Windows.Forms.TextBox positionTB;
        private System.Windows.Forms.Panel positionLBPanel;
        private System.Windows.Forms.Label positionLB;
    }
}
