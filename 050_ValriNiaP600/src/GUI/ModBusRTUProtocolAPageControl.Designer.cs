namespace ValriNia.P600.GUI
{
    partial class ModBusRTUProtocolAPageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModBusRTUProtocolAPageControl));
            this.stopBitCBB = new System.Windows.Forms.ComboBox();
            this.checkBitCBB = new System.Windows.Forms.ComboBox();
            this.dataBitCBB = new System.Windows.Forms.ComboBox();
            this.baudRateCBB = new System.Windows.Forms.ComboBox();
            this.stopBitLB = new System.Windows.Forms.Label();
            this.checkBitLB = new System.Windows.Forms.Label();
            this.dataBitLB = new System.Windows.Forms.Label();
            this.baudRateLB = new System.Windows.Forms.Label();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.timeoutUnitLBPanel = new System.Windows.Forms.Panel();
            this.timeoutUnitLB = new System.Windows.Forms.Label();
            this.timeoutTBPanel = new System.Windows.Forms.Panel();
            this.timeoutTB = new System.Windows.Forms.IntegerBox();
            this.timeoutLBPanel = new System.Windows.Forms.Panel();
            this.timeoutLB = new System.Windows.Forms.Label();
            this.baudRateLBPanel = new System.Windows.Forms.Panel();
            this.dataBitLBPanel = new System.Windows.Forms.Panel();
            this.checkBitLBPanel = new System.Windows.Forms.Panel();
            this.stopBitLBPanel = new System.Windows.Forms.Panel();
            this.stopBitTBPanel = new System.Windows.Forms.Panel();
            this.checkBitTBPanel = new System.Windows.Forms.Panel();
            this.dataBitTBPanel = new System.Windows.Forms.Panel();
            this.baudRateTBPanel = new System.Windows.Forms.Panel();
            this.positionLBPanel = new System.Windows.Forms.Panel();
            this.positionLB = new System.Windows.Forms.Label();
            this.positionTBPanel = new System.Windows.Forms.Panel();
            this.positionTB = new System.Windows.Forms.TextBox();
            this.enableTBPanel = new System.Windows.Forms.Panel();
            this.enableCB = new System.Windows.Forms.CheckBox();
            this.centerTLP.SuspendLayout();
            this.timeoutUnitLBPanel.SuspendLayout();
            this.timeoutTBPanel.SuspendLayout();
            this.timeoutLBPanel.SuspendLayout();
            this.baudRateLBPanel.SuspendLayout();
            this.dataBitLBPanel.SuspendLayout();
            this.checkBitLBPanel.SuspendLayout();
            this.stopBitLBPanel.SuspendLayout();
            this.stopBitTBPanel.SuspendLayout();
            this.checkBitTBPanel.SuspendLayout();
            this.dataBitTBPanel.SuspendLayout();
            this.baudRateTBPanel.SuspendLayout();
            this.positionLBPanel.SuspendLayout();
            this.positionTBPanel.SuspendLayout();
            this.enableTBPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // stopBitCBB
            // 
            resources.ApplyResources(this.stopBitCBB, "stopBitCBB");
            this.stopBitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stopBitCBB.FormattingEnabled = true;
            this.stopBitCBB.Name = "stopBitCBB";
            // 
            // checkBitCBB
            // 
            resources.ApplyResources(this.checkBitCBB, "checkBitCBB");
            this.checkBitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.checkBitCBB.FormattingEnabled = true;
            this.checkBitCBB.Name = "checkBitCBB";
            // 
            // dataBitCBB
            // 
            resources.ApplyResources(this.dataBitCBB, "dataBitCBB");
            this.dataBitCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataBitCBB.FormattingEnabled = true;
            this.dataBitCBB.Name = "dataBitCBB";
            // 
            // baudRateCBB
            // 
            resources.ApplyResources(this.baudRateCBB, "baudRateCBB");
            this.baudRateCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baudRateCBB.FormattingEnabled = true;
            this.baudRateCBB.Name = "baudRateCBB";
            // 
            // stopBitLB
            // 
            resources.ApplyResources(this.stopBitLB, "stopBitLB");
            this.stopBitLB.Name = "stopBitLB";
            // 
            // checkBitLB
            // 
            resources.ApplyResources(this.checkBitLB, "checkBitLB");
            this.checkBitLB.Name = "checkBitLB";
            // 
            // dataBitLB
            // 
            resources.ApplyResources(this.dataBitLB, "dataBitLB");
            this.dataBitLB.Name = "dataBitLB";
            // 
            // baudRateLB
            // 
            resources.ApplyResources(this.baudRateLB, "baudRateLB");
            this.baudRateLB.Name = "baudRateLB";
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.timeoutUnitLBPanel, 2, 13);
            this.centerTLP.Controls.Add(this.timeoutTBPanel, 1, 13);
            this.centerTLP.Controls.Add(this.timeoutLBPanel, 0, 13);
            this.centerTLP.Controls.Add(this.baudRateLBPanel, 0, 5);
            this.centerTLP.Controls.Add(this.dataBitLBPanel, 0, 7);
            this.centerTLP.Controls.Add(this.checkBitLBPanel, 0, 9);
            this.centerTLP.Controls.Add(this.stopBitLBPanel, 0, 11);
            this.centerTLP.Controls.Add(this.stopBitTBPanel, 1, 11);
            this.centerTLP.Controls.Add(this.checkBitTBPanel, 1, 9);
            this.centerTLP.Controls.Add(this.dataBitTBPanel, 1, 7);
            this.centerTLP.Controls.Add(this.baudRateTBPanel, 1, 5);
            this.centerTLP.Controls.Add(this.positionLBPanel, 0, 3);
            this.centerTLP.Controls.Add(this.positionTBPanel, 1, 3);
            this.centerTLP.Controls.Add(this.enableTBPanel, 1, 1);
            this.centerTLP.Name = "centerTLP";
            // 
            // timeoutUnitLBPanel
            // 
            this.timeoutUnitLBPanel.Controls.Add(this.timeoutUnitLB);
            resources.ApplyResources(this.timeoutUnitLBPanel, "timeoutUnitLBPanel");
            this.timeoutUnitLBPanel.Name = "timeoutUnitLBPanel";
            // 
            // timeoutUnitLB
            // 
            resources.ApplyResources(this.timeoutUnitLB, "timeoutUnitLB");
            this.timeoutUnitLB.Name = "timeoutUnitLB";
            // 
            // timeoutTBPanel
            // 
            this.timeoutTBPanel.Controls.Add(this.timeoutTB);
            resources.ApplyResources(this.timeoutTBPanel, "timeoutTBPanel");
            this.timeoutTBPanel.Name = "timeoutTBPanel";
            // 
            // timeoutTB
            // 
            resources.ApplyResources(this.timeoutTB, "timeoutTB");
            this.timeoutTB.Name = "timeoutTB";
            // 
            // timeoutLBPanel
            // 
            this.timeoutLBPanel.Controls.Add(this.timeoutLB);
            resources.ApplyResources(this.timeoutLBPanel, "timeoutLBPanel");
            this.timeoutLBPanel.Name = "timeoutLBPanel";
            // 
            // timeoutLB
            // 
            resources.ApplyResources(this.timeoutLB, "timeoutLB");
            this.timeoutLB.Name = "timeoutLB";
            // 
            // baudRateLBPanel
            // 
            this.baudRateLBPanel.Controls.Add(this.baudRateLB);
            resources.ApplyResources(this.baudRateLBPanel, "baudRateLBPanel");
            this.baudRateLBPanel.Name = "baudRateLBPanel";
            // 
            // dataBitLBPanel
            // 
            this.dataBitLBPanel.Controls.Add(this.dataBitLB);
            resources.ApplyResources(this.dataBitLBPanel, "dataBitLBPanel");
            this.dataBitLBPanel.Name = "dataBitLBPanel";
            // 
            // checkBitLBPanel
            // 
            this.checkBitLBPanel.Controls.Add(this.checkBitLB);
            resources.ApplyResources(this.checkBitLBPanel, "checkBitLBPanel");
            this.checkBitLBPanel.Name = "checkBitLBPanel";
            // 
            // stopBitLBPanel
            // 
            this.stopBitLBPanel.Controls.Add(this.stopBitLB);
            resources.ApplyResources(this.stopBitLBPanel, "stopBitLBPanel");
            this.stopBitLBPanel.Name = "stopBitLBPanel";
            // 
            // stopBitTBPanel
            // 
            this.stopBitTBPanel.Controls.Add(this.stopBitCBB);
            resources.ApplyResources(this.stopBitTBPanel, "stopBitTBPanel");
            this.stopBitTBPanel.Name = "stopBitTBPanel";
            // 
            // checkBitTBPanel
            // 
            this.checkBitTBPanel.Controls.Add(this.checkBitCBB);
            resources.ApplyResources(this.checkBitTBPanel, "checkBitTBPanel");
            this.checkBitTBPanel.Name = "checkBitTBPanel";
            // 
            // dataBitTBPanel
            // 
            this.dataBitTBPanel.Controls.Add(this.dataBitCBB);
            resources.ApplyResources(this.dataBitTBPanel, "dataBitTBPanel");
            this.dataBitTBPanel.Name = "dataBitTBPanel";
            // 
            // baudRateTBPanel
            // 
            this.baudRateTBPanel.Controls.Add(this.baudRateCBB);
            resources.ApplyResources(this.baudRateTBPanel, "baudRateTBPanel");
            this.baudRateTBPanel.Name = "baudRateTBPanel";
            // 
            // positionLBPanel
            // 
            this.positionLBPanel.Controls.Add(this.positionLB);
            resources.ApplyResources(this.positionLBPanel, "positionLBPanel");
            this.positionLBPanel.Name = "positionLBPanel";
            // 
            // positionLB
            // 
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            // 
            // positionTBPanel
            // 
            this.positionTBPanel.Controls.Add(this.positionTB);
            resources.ApplyResources(this.positionTBPanel, "positionTBPanel");
            this.positionTBPanel.Name = "positionTBPanel";
            // 
            // positionTB
            // 
            resources.ApplyResources(this.positionTB, "positionTB");
            this.positionTB.Name = "positionTB";
            this.positionTB.ReadOnly = true;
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
            // ModBusRTUProtocolAPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ModBusRTUProtocolAPageControl";
            this.centerTLP.ResumeLayout(false);
            this.timeoutUnitLBPanel.ResumeLayout(false);
            this.timeoutUnitLBPanel.PerformLayout();
            this.timeoutTBPanel.ResumeLayout(false);
            this.timeoutTBPanel.PerformLayout();
            this.timeoutLBPanel.ResumeLayout(false);
            this.timeoutLBPanel.PerformLayout();
            this.baudRateLBPanel.ResumeLayout(false);
            this.baudRateLBPanel.PerformLayout();
            this.dataBitLBPanel.ResumeLayout(false);
            this.dataBitLBPanel.PerformLayout();
            this.checkBitLBPanel.ResumeLayout(false);
            this.checkBitLBPanel.PerformLayout();
            this.stopBitLBPanel.ResumeLayout(false);
            this.stopBitLBPanel.PerformLayout();
            this.stopBitTBPanel.ResumeLayout(false);
            this.checkBitTBPanel.ResumeLayout(false);
            this.dataBitTBPanel.ResumeLayout(false);
            this.baudRateTBPanel.ResumeLayout(false);
            this.positionLBPanel.ResumeLayout(false);
            this.positionLBPanel.PerformLayout();
            this.positionTBPanel.ResumeLayout(false);
            this.positionTBPanel.PerformLayout();
            this.enableTBPanel.ResumeLayout(false);
            this.enableTBPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox stopBitCBB;
        private System.Windows.Forms.ComboBox checkBitCBB;
        private System.Windows.Forms.ComboBox dataBitCBB;
        private System.Windows.Forms.ComboBox baudRateCBB;
        private System.Windows.Forms.Label stopBitLB;
        private System.Windows.Forms.Label checkBitLB;
        private System.Windows.Forms.Label dataBitLB;
        private System.Windows.Forms.Label baudRateLB;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.Panel baudRateLBPanel;
        private System.Windows.Forms.Panel dataBitLBPanel;
        private System.Windows.Forms.Panel checkBitLBPanel;
        private System.Windows.Forms.Panel stopBitLBPanel;
        private System.Windows.Forms.Panel stopBitTBPanel;
        private System.Windows.Forms.Panel checkBitTBPanel;
        private System.Windows.Forms.Panel dataBitTBPanel;
        private System.Windows.Forms.Panel baudRateTBPanel;
        private System.Windows.Forms.Panel positionLBPanel;
        private System.Windows.Forms.Panel positionTBPanel;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.Panel enableTBPanel;
        private System.Windows.Forms.CheckBox enableCB;
        private System.Windows.Forms.Panel timeoutLBPanel;
        private System.Windows.Forms.Label timeoutLB;
        private System.Windows.Forms.Panel timeoutTBPanel;
        private System.Windows.Forms.IntegerBox timeoutTB;
        private System.Windows.Forms.Panel timeoutUnitLBPanel;
        private System.Windows.Forms.Label timeoutUnitLB;
        private System.Windows.Forms.TextBox positionTB;
    }
}
