namespace ValriNia.P500.GUI
{
    partial class ETHConfigPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ETHConfigPanel));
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
            this.ipAddressTB.AllowInternalTab = false;
            this.ipAddressTB.AutoHeight = true;
            this.ipAddressTB.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressTB.Name = "ipAddressTB";
            this.ipAddressTB.ReadOnly = false;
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
            this.maskAddressTB.AllowInternalTab = false;
            this.maskAddressTB.AutoHeight = true;
            this.maskAddressTB.BackColor = System.Drawing.SystemColors.Window;
            this.maskAddressTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.maskAddressTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.maskAddressTB.Name = "maskAddressTB";
            this.maskAddressTB.ReadOnly = false;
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
            this.gatewayTB.AllowInternalTab = false;
            this.gatewayTB.AutoHeight = true;
            this.gatewayTB.BackColor = System.Drawing.SystemColors.Window;
            this.gatewayTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gatewayTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.gatewayTB.Name = "gatewayTB";
            this.gatewayTB.ReadOnly = false;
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
            // ETHConfigPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.macAddressTB);
            this.Controls.Add(this.macAddressLB);
            this.Controls.Add(this.gatewayTB);
            this.Controls.Add(this.gatewayLB);
            this.Controls.Add(this.maskAddressTB);
            this.Controls.Add(this.maskAddressLB);
            this.Controls.Add(this.ipAddressTB);
            this.Controls.Add(this.ipAddressLB);
            this.Controls.Add(this.nameTB);
            this.Controls.Add(this.nameLB);
            this.Name = "ETHConfigPanel";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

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
    }
}
