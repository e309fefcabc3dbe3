namespace ValriNia.P700
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using Mimevan.Tools.UI.Local;

    /// <summary>
    /// ETH面板。
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:File may only contain a single class", Justification = "Reviewed.")]
    public partial class ETHPagePanel : UserControl, IAppUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed.")]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ETHPagePanel));
            this.nameLB = new Label();
            this.nameTB = new TextBox();
            this.ipAddressLB = new Label();
            this.ipAddressTB = new System.Windows.Forms.IPAddressBox();
            this.maskAddressLB = new Label();
            this.maskAddressTB = new System.Windows.Forms.IPAddressBox();
            this.gatewayLB = new Label();
            this.gatewayTB = new System.Windows.Forms.IPAddressBox();
            this.macAddressLB = new Label();
            this.macAddressTB = new TextBox();
            this.contentPanel = new Panel();
            contentPanel.SuspendLayout();
            SuspendLayout();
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
            this.ipAddressTB.AllowInternalTab = false;
            this.ipAddressTB.AutoHeight = true;
            this.ipAddressTB.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipAddressTB, "ipAddressTB");
            this.ipAddressTB.Name = "ipAddressTB";
            this.ipAddressTB.ReadOnly = false;
            this.ipAddressTB.TextChanged += new System.EventHandler(this.IpAddressTB_TextChanged);
            // 
            // maskAddressLB
            // 
            resources.ApplyResources(this.maskAddressLB, "maskAddressLB");
            this.maskAddressLB.Name = "maskAddressLB";
            // 
            // maskAddressTB
            // 
            this.maskAddressTB.AllowInternalTab = false;
            this.maskAddressTB.AutoHeight = true;
            this.maskAddressTB.BackColor = System.Drawing.SystemColors.Window;
            this.maskAddressTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.maskAddressTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.maskAddressTB, "maskAddressTB");
            this.maskAddressTB.Name = "maskAddressTB";
            this.maskAddressTB.ReadOnly = false;
            this.maskAddressTB.TextChanged += new System.EventHandler(this.MaskAddressTB_TextChanged);
            // 
            // gatewayLB
            // 
            resources.ApplyResources(this.gatewayLB, "gatewayLB");
            this.gatewayLB.Name = "gatewayLB";
            // 
            // gatewayTB
            // 
            this.gatewayTB.AllowInternalTab = false;
            this.gatewayTB.AutoHeight = true;
            this.gatewayTB.BackColor = System.Drawing.SystemColors.Window;
            this.gatewayTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gatewayTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.gatewayTB, "gatewayTB");
            this.gatewayTB.Name = "gatewayTB";
            this.gatewayTB.ReadOnly = false;
            this.gatewayTB.TextChanged += new System.EventHandler(this.GatewayTB_TextChanged);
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
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // ETHPagePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.contentPanel);
            this.Name = "ETHPagePanel";
            contentPanel.ResumeLayout(false);
            contentPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// 名称。
        /// </summary>
        private Label nameLB;

        /// <summary>
        /// 端口名称。
        /// </summary>
        private TextBox nameTB;

        /// <summary>
        /// IP。
        /// </summary>
        private Label ipAddressLB;

        /// <summary>
        /// IP地址。
        /// </summary>
        private System.Windows.Forms.IPAddressBox ipAddressTB;

        /// <summary>
        /// 子网掩码。
        /// </summary>
        private Label maskAddressLB;

        /// <summary>
        /// 子网掩码。
        /// </summary>
        private System.Windows.Forms.IPAddressBox maskAddressTB;

        /// <summary>
        /// 网关。
        /// </summary>
        private Label gatewayLB;

        /// <summary>
        /// 网关。
        /// </summary>
        private System.Windows.Forms.IPAddressBox gatewayTB;

        /// <summary>
        /// MAC。
        /// </summary>
        private Label macAddressLB;

        /// <summary>
        /// MAC地址。
        /// </summary>
        private TextBox macAddressTB;

        /// <summary>
        /// 内容面板。
        /// </summary>
        private Panel contentPanel;
    }
}
