namespace ValriNia.P600.GUI {
    partial class ModBusTCPProtocolAPageControl {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModBusTCPProtocolAPageControl));
            this.keepAliveTB = new System.Windows.Forms.IntegerBox();
            this.keepAliveLB = new System.Windows.Forms.Label();
            this.linkCountTB = new System.Windows.Forms.IntegerBox();
            this.portTB = new System.Windows.Forms.IntegerBox();
            this.linkCountLB = new System.Windows.Forms.Label();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.keepAliveLBPanel = new System.Windows.Forms.Panel();
            this.portLBPanel = new System.Windows.Forms.Panel();
            this.portLB = new System.Windows.Forms.Label();
            this.linkCountLBPanel = new System.Windows.Forms.Panel();
            this.linkCountTBPanel = new System.Windows.Forms.Panel();
            this.pathTBPanel = new System.Windows.Forms.Panel();
            this.keepAliveTBPanel = new System.Windows.Forms.Panel();
            this.enableTBPanel = new System.Windows.Forms.Panel();
            this.enableCB = new System.Windows.Forms.CheckBox();
            this.keepAliveUnitLBPanel = new System.Windows.Forms.Panel();
            this.keepAliveUnitLB = new System.Windows.Forms.Label();
            this.centerTLP.SuspendLayout();
            this.keepAliveLBPanel.SuspendLayout();
            this.portLBPanel.SuspendLayout();
            this.linkCountLBPanel.SuspendLayout();
            this.linkCountTBPanel.SuspendLayout();
            this.pathTBPanel.SuspendLayout();
            this.keepAliveTBPanel.SuspendLayout();
            this.enableTBPanel.SuspendLayout();
            this.keepAliveUnitLBPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // keepAliveTB
            // 
            resources.ApplyResources(this.keepAliveTB, "keepAliveTB");
            this.keepAliveTB.Name = "keepAliveTB";
            // 
            // keepAliveLB
            // 
            resources.ApplyResources(this.keepAliveLB, "keepAliveLB");
            this.keepAliveLB.Name = "keepAliveLB";
            // 
            // linkCountTB
            // 
            resources.ApplyResources(this.linkCountTB, "linkCountTB");
            this.linkCountTB.Name = "linkCountTB";
            // 
            // portTB
            // 
            resources.ApplyResources(this.portTB, "portTB");
            this.portTB.Name = "portTB";
            // 
            // linkCountLB
            // 
            resources.ApplyResources(this.linkCountLB, "linkCountLB");
            this.linkCountLB.Name = "linkCountLB";
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.keepAliveLBPanel, 0, 7);
            this.centerTLP.Controls.Add(this.portLBPanel, 0, 3);
            this.centerTLP.Controls.Add(this.linkCountLBPanel, 0, 5);
            this.centerTLP.Controls.Add(this.linkCountTBPanel, 1, 5);
            this.centerTLP.Controls.Add(this.pathTBPanel, 1, 3);
            this.centerTLP.Controls.Add(this.keepAliveTBPanel, 1, 7);
            this.centerTLP.Controls.Add(this.enableTBPanel, 1, 1);
            this.centerTLP.Controls.Add(this.keepAliveUnitLBPanel, 2, 7);
            this.centerTLP.Name = "centerTLP";
            // 
            // keepAliveLBPanel
            // 
            this.keepAliveLBPanel.Controls.Add(this.keepAliveLB);
            resources.ApplyResources(this.keepAliveLBPanel, "keepAliveLBPanel");
            this.keepAliveLBPanel.Name = "keepAliveLBPanel";
            // 
            // portLBPanel
            // 
            this.portLBPanel.Controls.Add(this.portLB);
            resources.ApplyResources(this.portLBPanel, "portLBPanel");
            this.portLBPanel.Name = "portLBPanel";
            // 
            // portLB
            // 
            resources.ApplyResources(this.portLB, "portLB");
            this.portLB.Name = "portLB";
            // 
            // linkCountLBPanel
            // 
            this.linkCountLBPanel.Controls.Add(this.linkCountLB);
            resources.ApplyResources(this.linkCountLBPanel, "linkCountLBPanel");
            this.linkCountLBPanel.Name = "linkCountLBPanel";
            // 
            // linkCountTBPanel
            // 
            this.linkCountTBPanel.Controls.Add(this.linkCountTB);
            resources.ApplyResources(this.linkCountTBPanel, "linkCountTBPanel");
            this.linkCountTBPanel.Name = "linkCountTBPanel";
            // 
            // pathTBPanel
            // 
            this.pathTBPanel.Controls.Add(this.portTB);
            resources.ApplyResources(this.pathTBPanel, "pathTBPanel");
            this.pathTBPanel.Name = "pathTBPanel";
            // 
            // keepAliveTBPanel
            // 
            this.keepAliveTBPanel.Controls.Add(this.keepAliveTB);
            resources.ApplyResources(this.keepAliveTBPanel, "keepAliveTBPanel");
            this.keepAliveTBPanel.Name = "keepAliveTBPanel";
            // 
            // enableTBPanel
            // 
            this.enableTBPanel.Controls.Add(this.enableCB);
            resources.ApplyResources(this.enableTBPanel, "enableTBPanel");
            this.enableTBPanel.Name = "enableTBPanel";
            // 
            // enableCB
            // 
            resources.ApplyResources(this.enableCB, "enableCB");
            this.enableCB.Name = "enableCB";
            this.enableCB.UseVisualStyleBackColor = true;
            this.enableCB.CheckedChanged += new System.EventHandler(this.enableCB_CheckedChanged);
            // 
            // keepAliveUnitLBPanel
            // 
            this.keepAliveUnitLBPanel.Controls.Add(this.keepAliveUnitLB);
            resources.ApplyResources(this.keepAliveUnitLBPanel, "keepAliveUnitLBPanel");
            this.keepAliveUnitLBPanel.Name = "keepAliveUnitLBPanel";
            // 
            // keepAliveUnitLB
            // 
            resources.ApplyResources(this.keepAliveUnitLB, "keepAliveUnitLB");
            this.keepAliveUnitLB.Name = "keepAliveUnitLB";
            // 
            // ModBusTCPProtocolAPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ModBusTCPProtocolAPageControl";
            this.centerTLP.ResumeLayout(false);
            this.keepAliveLBPanel.ResumeLayout(false);
            this.keepAliveLBPanel.PerformLayout();
            this.portLBPanel.ResumeLayout(false);
            this.portLBPanel.PerformLayout();
            this.linkCountLBPanel.ResumeLayout(false);
            this.linkCountLBPanel.PerformLayout();
            this.linkCountTBPanel.ResumeLayout(false);
            this.linkCountTBPanel.PerformLayout();
            this.pathTBPanel.ResumeLayout(false);
            this.pathTBPanel.PerformLayout();
            this.keepAliveTBPanel.ResumeLayout(false);
            this.keepAliveTBPanel.PerformLayout();
            this.enableTBPanel.ResumeLayout(false);
            this.enableTBPanel.PerformLayout();
            this.keepAliveUnitLBPanel.ResumeLayout(false);
            this.keepAliveUnitLBPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.IntegerBox keepAliveTB;
        private System.Windows.Forms.Label keepAliveLB;
        private System.Windows.Forms.IntegerBox linkCountTB;
        private System.Windows.Forms.IntegerBox portTB;
        private System.Windows.Forms.Label linkCountLB;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.Panel keepAliveLBPanel;
        private System.Windows.Forms.Panel portLBPanel;
        private System.Windows.Forms.Label portLB;
        private System.Windows.Forms.Panel linkCountLBPanel;
        private System.Windows.Forms.Panel linkCountTBPanel;
        private System.Windows.Forms.Panel pathTBPanel;
        private System.Windows.Forms.Panel keepAliveTBPanel;
        private System.Windows.Forms.Panel enableTBPanel;
        private System.Windows.Forms.CheckBox enableCB;
        private System.Windows.Forms.Panel keepAliveUnitLBPanel;
        private System.Windows.Forms.Label keepAliveUnitLB;
    }
}
