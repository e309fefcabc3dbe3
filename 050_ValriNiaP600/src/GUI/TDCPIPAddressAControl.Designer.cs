namespace ValriNia.P600.GUI
{
    partial class TDCPIPAddressAControl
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TDCPIPAddressAControl));
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.macAddressLBPanel = new System.Windows.Forms.Panel();
            this.macAddressLB = new System.Windows.Forms.Label();
            this.ipAddressLBPanel = new System.Windows.Forms.Panel();
            this.ipAddressLB = new System.Windows.Forms.Label();
            this.subNetMaskLBPanel = new System.Windows.Forms.Panel();
            this.subNetMaskLB = new System.Windows.Forms.Label();
            this.gatewayLBPanel = new System.Windows.Forms.Panel();
            this.gatewayLB = new System.Windows.Forms.Label();
            this.macAddressTBPanel = new System.Windows.Forms.Panel();
            this.macAddressTB = new System.Windows.Forms.TextBox();
            this.ipAddressTBPanel = new System.Windows.Forms.Panel();
            this.ipAddressTB = new System.Windows.Forms.IPAddressBox();
            this.subNetMaskTBPanel = new System.Windows.Forms.Panel();
            this.subNetMaskTB = new System.Windows.Forms.IPAddressBox();
            this.gatewayTBPanel = new System.Windows.Forms.Panel();
            this.gatewayTB = new System.Windows.Forms.IPAddressBox();
            this.centerTLP.SuspendLayout();
            this.macAddressLBPanel.SuspendLayout();
            this.ipAddressLBPanel.SuspendLayout();
            this.subNetMaskLBPanel.SuspendLayout();
            this.gatewayLBPanel.SuspendLayout();
            this.macAddressTBPanel.SuspendLayout();
            this.ipAddressTBPanel.SuspendLayout();
            this.subNetMaskTBPanel.SuspendLayout();
            this.gatewayTBPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.macAddressLBPanel, 0, 1);
            this.centerTLP.Controls.Add(this.ipAddressLBPanel, 0, 3);
            this.centerTLP.Controls.Add(this.subNetMaskLBPanel, 0, 5);
            this.centerTLP.Controls.Add(this.gatewayLBPanel, 0, 7);
            this.centerTLP.Controls.Add(this.macAddressTBPanel, 2, 1);
            this.centerTLP.Controls.Add(this.ipAddressTBPanel, 2, 3);
            this.centerTLP.Controls.Add(this.subNetMaskTBPanel, 2, 5);
            this.centerTLP.Controls.Add(this.gatewayTBPanel, 2, 7);
            this.centerTLP.Name = "centerTLP";
            // 
            // macAddressLBPanel
            // 
            this.macAddressLBPanel.Controls.Add(this.macAddressLB);
            resources.ApplyResources(this.macAddressLBPanel, "macAddressLBPanel");
            this.macAddressLBPanel.Name = "macAddressLBPanel";
            // 
            // macAddressLB
            // 
            resources.ApplyResources(this.macAddressLB, "macAddressLB");
            this.macAddressLB.Name = "macAddressLB";
            // 
            // ipAddressLBPanel
            // 
            this.ipAddressLBPanel.Controls.Add(this.ipAddressLB);
            resources.ApplyResources(this.ipAddressLBPanel, "ipAddressLBPanel");
            this.ipAddressLBPanel.Name = "ipAddressLBPanel";
            // 
            // ipAddressLB
            // 
            resources.ApplyResources(this.ipAddressLB, "ipAddressLB");
            this.ipAddressLB.Name = "ipAddressLB";
            // 
            // subNetMaskLBPanel
            // 
            this.subNetMaskLBPanel.Controls.Add(this.subNetMaskLB);
            resources.ApplyResources(this.subNetMaskLBPanel, "subNetMaskLBPanel");
            this.subNetMaskLBPanel.Name = "subNetMaskLBPanel";
            // 
            // subNetMaskLB
            // 
            resources.ApplyResources(this.subNetMaskLB, "subNetMaskLB");
            this.subNetMaskLB.Name = "subNetMaskLB";
            // 
            // gatewayLBPanel
            // 
            this.gatewayLBPanel.Controls.Add(this.gatewayLB);
            resources.ApplyResources(this.gatewayLBPanel, "gatewayLBPanel");
            this.gatewayLBPanel.Name = "gatewayLBPanel";
            // 
            // gatewayLB
            // 
            resources.ApplyResources(this.gatewayLB, "gatewayLB");
            this.gatewayLB.Name = "gatewayLB";
            // 
            // macAddressTBPanel
            // 
            this.macAddressTBPanel.Controls.Add(this.macAddressTB);
            resources.ApplyResources(this.macAddressTBPanel, "macAddressTBPanel");
            this.macAddressTBPanel.Name = "macAddressTBPanel";
            // 
            // macAddressTB
            // 
            resources.ApplyResources(this.macAddressTB, "macAddressTB");
            this.macAddressTB.Name = "macAddressTB";
            this.macAddressTB.ReadOnly = true;
            // 
            // ipAddressTBPanel
            // 
            this.ipAddressTBPanel.Controls.Add(this.ipAddressTB);
            resources.ApplyResources(this.ipAddressTBPanel, "ipAddressTBPanel");
            this.ipAddressTBPanel.Name = "ipAddressTBPanel";
            // 
            // ipAddressTB
            // 
            this.ipAddressTB.AllowInternalTab = false;
            resources.ApplyResources(this.ipAddressTB, "ipAddressTB");
            this.ipAddressTB.AutoHeight = true;
            this.ipAddressTB.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressTB.Name = "ipAddressTB";
            this.ipAddressTB.ReadOnly = false;
            // 
            // subNetMaskTBPanel
            // 
            this.subNetMaskTBPanel.Controls.Add(this.subNetMaskTB);
            resources.ApplyResources(this.subNetMaskTBPanel, "subNetMaskTBPanel");
            this.subNetMaskTBPanel.Name = "subNetMaskTBPanel";
            // 
            // subNetMaskTB
            // 
            this.subNetMaskTB.AllowInternalTab = false;
            resources.ApplyResources(this.subNetMaskTB, "subNetMaskTB");
            this.subNetMaskTB.AutoHeight = true;
            this.subNetMaskTB.BackColor = System.Drawing.SystemColors.Window;
            this.subNetMaskTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.subNetMaskTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.subNetMaskTB.Name = "subNetMaskTB";
            this.subNetMaskTB.ReadOnly = false;
            // 
            // gatewayTBPanel
            // 
            this.gatewayTBPanel.Controls.Add(this.gatewayTB);
            resources.ApplyResources(this.gatewayTBPanel, "gatewayTBPanel");
            this.gatewayTBPanel.Name = "gatewayTBPanel";
            // 
            // gatewayTB
            // 
            this.gatewayTB.AllowInternalTab = false;
            resources.ApplyResources(this.gatewayTB, "gatewayTB");
            this.gatewayTB.AutoHeight = true;
            this.gatewayTB.BackColor = System.Drawing.SystemColors.Window;
            this.gatewayTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gatewayTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.gatewayTB.Name = "gatewayTB";
            this.gatewayTB.ReadOnly = false;
            // 
            // TDCPIPAddressAControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "TDCPIPAddressAControl";
            this.centerTLP.ResumeLayout(false);
            this.macAddressLBPanel.ResumeLayout(false);
            this.macAddressLBPanel.PerformLayout();
            this.ipAddressLBPanel.ResumeLayout(false);
            this.ipAddressLBPanel.PerformLayout();
            this.subNetMaskLBPanel.ResumeLayout(false);
            this.subNetMaskLBPanel.PerformLayout();
            this.gatewayLBPanel.ResumeLayout(false);
            this.gatewayLBPanel.PerformLayout();
            this.macAddressTBPanel.ResumeLayout(false);
            this.macAddressTBPanel.PerformLayout();
            this.ipAddressTBPanel.ResumeLayout(false);
            this.subNetMaskTBPanel.ResumeLayout(false);
            this.gatewayTBPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.Panel macAddressLBPanel;
        private System.Windows.Forms.Panel ipAddressLBPanel;
        private System.Windows.Forms.Panel subNetMaskLBPanel;
        private System.Windows.Forms.Panel gatewayLBPanel;
        private System.Windows.Forms.Panel macAddressTBPanel;
        private System.Windows.Forms.Panel ipAddressTBPanel;
        private System.Windows.Forms.Panel subNetMaskTBPanel;
        private System.Windows.Forms.Panel gatewayTBPanel;
        private System.Windows.Forms.Label macAddressLB;
        private System.Windows.Forms.Label ipAddressLB;
        private System.Windows.Forms.Label subNetMaskLB;
        private System.Windows.Forms.Label gatewayLB;
        private System.Windows.Forms.TextBox macAddressTB;
        private System.Windows.Forms.IPAddressBox ipAddressTB;
        private System.Windows.Forms.IPAddressBox subNetMaskTB;
        private System.Windows.Forms.IPAddressBox gatewayTB;
    }
}
