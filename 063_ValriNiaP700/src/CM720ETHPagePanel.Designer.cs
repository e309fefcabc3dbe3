namespace ValriNia.P700
{
    partial class CM720ETHPagePanel
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ETHPagePanel));
            this.nameLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.TextBox();
            this.ipAddressLB = new System.Windows.Forms.Label();
            this.ipAddressTB = new System.Windows.Forms.IPAddressBox();
            this.maskAddressLB = new System.Windows.Forms.Label();
            this.maskAddressTB = new System.Windows.Forms.IPAddressBox();
            this.gatewayLB = new System.Windows.Forms.Label();
            this.gatewayTB = new System.Windows.Forms.IPAddressBox();
            this.macAddressLB = new System.Windows.Forms.Label();
            this.macAddressTB = new System.Windows.Forms.TextBox();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.contentPanel.SuspendLayout();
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
            // ipAddressLB
            // 
            resources.ApplyResources(this.ipAddressLB, "ipAddressLB");
            this.ipAddressLB.Name = "ipAddressLB";
            // 
            // ipAddressTB
            // 
            resources.ApplyResources(this.ipAddressTB, "ipAddressTB");
            this.ipAddressTB.Name = "ipAddressTB";
            this.ipAddressTB.TextChanged += new System.EventHandler(this.ipAddressTB_TextChanged);
            // 
            // maskAddressLB
            // 
            resources.ApplyResources(this.maskAddressLB, "maskAddressLB");
            this.maskAddressLB.Name = "maskAddressLB";
            // 
            // maskAddressTB
            // 
            resources.ApplyResources(this.maskAddressTB, "maskAddressTB");
            this.maskAddressTB.Name = "maskAddressTB";
            this.maskAddressTB.TextChanged += new System.EventHandler(this.maskAddressTB_TextChanged);
            // 
            // gatewayLB
            // 
            resources.ApplyResources(this.gatewayLB, "gatewayLB");
            this.gatewayLB.Name = "gatewayLB";
            // 
            // gatewayTB
            // 
            resources.ApplyResources(this.gatewayTB, "gatewayTB");
            this.gatewayTB.Name = "gatewayTB";
            this.gatewayTB.TextChanged += new System.EventHandler(this.gatewayTB_TextChanged);
            // 
            // macAddressLB
            // 
            resources.ApplyResources(this.macAddressLB, "macAddressLB");
            this.macAddressLB.Name = "macAddressLB";
            // 
            // macAddressTB
            // 
            resources.ApplyResources(this.macAddressTB, "macAddressTB");
            this.macAddressTB.Name = "macAddressTB";
            this.macAddressTB.ReadOnly = true;
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.macAddressTB);
            this.contentPanel.Controls.Add(this.macAddressLB);
            this.contentPanel.Controls.Add(this.gatewayTB);
            this.contentPanel.Controls.Add(this.gatewayLB);
            this.contentPanel.Controls.Add(this.maskAddressTB);
            this.contentPanel.Controls.Add(this.maskAddressLB);
            this.contentPanel.Controls.Add(this.ipAddressTB);
            this.contentPanel.Controls.Add(this.ipAddressLB);
            this.contentPanel.Controls.Add(this.nameTB);
            this.contentPanel.Controls.Add(this.nameLB);
            this.contentPanel.Name = "contentPanel";
            // 
            // ETHPagePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.contentPanel);
            this.Name = "ETHPagePanel";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.TextBox nameTB;
        private System.Windows.Forms.Label ipAddressLB;
        private System.Windows.Forms.IPAddressBox ipAddressTB;
        private System.Windows.Forms.Label maskAddressLB;
        private System.Windows.Forms.IPAddressBox maskAddressTB;
        private System.Windows.Forms.Label gatewayLB;
        private System.Windows.Forms.IPAddressBox gatewayTB;
        private System.Windows.Forms.Label macAddressLB;
        private System.Windows.Forms.TextBox macAddressTB;
        private System.Windows.Forms.Panel contentPanel;
    }
}
