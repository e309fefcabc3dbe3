namespace ValriNia.P500.GUI
{
    partial class DeviceManageGroupPanel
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
            this.vpnActGB = new System.Windows.Forms.GroupBox();
            this.vpnActManagePanel = new ValriNia.P500.GUI.VPNManagePanel();
            this.productActGB = new System.Windows.Forms.GroupBox();
            this.productActManagePanel = new ValriNia.P500.GUI.ActivationManagePanel();
            this.firmwareUpdateGB = new System.Windows.Forms.GroupBox();
            this.firmwareVersionManagePanel = new ValriNia.P500.GUI.FirmwareManagePanel();
            this.deviceResetGB = new System.Windows.Forms.GroupBox();
            this.deviceResetManagePanel = new ValriNia.P500.GUI.DeviceResetManagePanel();
            this.deviceLogGB = new System.Windows.Forms.GroupBox();
            this.deviceLogManagePanel = new ValriNia.P500.GUI.DeviceLogManagePanel();
            this.vpnActGB.SuspendLayout();
            this.productActGB.SuspendLayout();
            this.firmwareUpdateGB.SuspendLayout();
            this.deviceResetGB.SuspendLayout();
            this.deviceLogGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // vpnActGB
            // 
            this.vpnActGB.Controls.Add(this.vpnActManagePanel);
            this.vpnActGB.Location = new System.Drawing.Point(3, 3);
            this.vpnActGB.Name = "vpnActGB";
            this.vpnActGB.Size = new System.Drawing.Size(362, 92);
            this.vpnActGB.TabIndex = 0;
            this.vpnActGB.TabStop = false;
            this.vpnActGB.Text = "VPN激活";
            // 
            // vpnActManagePanel
            // 
            this.vpnActManagePanel.Location = new System.Drawing.Point(6, 20);
            this.vpnActManagePanel.Name = "vpnActManagePanel";
            this.vpnActManagePanel.Size = new System.Drawing.Size(350, 65);
            this.vpnActManagePanel.TabIndex = 0;
            // 
            // productActGB
            // 
            this.productActGB.Controls.Add(this.productActManagePanel);
            this.productActGB.Location = new System.Drawing.Point(3, 101);
            this.productActGB.Name = "productActGB";
            this.productActGB.Size = new System.Drawing.Size(362, 118);
            this.productActGB.TabIndex = 1;
            this.productActGB.TabStop = false;
            this.productActGB.Text = "产品激活";
            // 
            // productActManagePanel
            // 
            this.productActManagePanel.Location = new System.Drawing.Point(6, 20);
            this.productActManagePanel.Name = "productActManagePanel";
            this.productActManagePanel.Size = new System.Drawing.Size(350, 90);
            this.productActManagePanel.TabIndex = 0;
            // 
            // firmwareUpdateGB
            // 
            this.firmwareUpdateGB.Controls.Add(this.firmwareVersionManagePanel);
            this.firmwareUpdateGB.Location = new System.Drawing.Point(3, 225);
            this.firmwareUpdateGB.Name = "firmwareUpdateGB";
            this.firmwareUpdateGB.Size = new System.Drawing.Size(362, 200);
            this.firmwareUpdateGB.TabIndex = 2;
            this.firmwareUpdateGB.TabStop = false;
            this.firmwareUpdateGB.Text = "固件升级";
            // 
            // firmwareVersionManagePanel
            // 
            this.firmwareVersionManagePanel.Location = new System.Drawing.Point(6, 20);
            this.firmwareVersionManagePanel.Name = "firmwareVersionManagePanel";
            this.firmwareVersionManagePanel.Size = new System.Drawing.Size(350, 175);
            this.firmwareVersionManagePanel.TabIndex = 0;
            // 
            // deviceResetGB
            // 
            this.deviceResetGB.Controls.Add(this.deviceResetManagePanel);
            this.deviceResetGB.Location = new System.Drawing.Point(3, 497);
            this.deviceResetGB.Name = "deviceResetGB";
            this.deviceResetGB.Size = new System.Drawing.Size(361, 57);
            this.deviceResetGB.TabIndex = 3;
            this.deviceResetGB.TabStop = false;
            this.deviceResetGB.Text = "重启复位";
            // 
            // deviceResetManagePanel
            // 
            this.deviceResetManagePanel.Location = new System.Drawing.Point(5, 20);
            this.deviceResetManagePanel.Name = "deviceResetManagePanel";
            this.deviceResetManagePanel.Size = new System.Drawing.Size(350, 30);
            this.deviceResetManagePanel.TabIndex = 0;
            // 
            // deviceLogGB
            // 
            this.deviceLogGB.Controls.Add(this.deviceLogManagePanel);
            this.deviceLogGB.Location = new System.Drawing.Point(2, 431);
            this.deviceLogGB.Name = "deviceLogGB";
            this.deviceLogGB.Size = new System.Drawing.Size(362, 60);
            this.deviceLogGB.TabIndex = 4;
            this.deviceLogGB.TabStop = false;
            this.deviceLogGB.Text = "日志";
            // 
            // deviceLogManagePanel
            // 
            this.deviceLogManagePanel.Location = new System.Drawing.Point(6, 20);
            this.deviceLogManagePanel.Name = "deviceLogManagePanel";
            this.deviceLogManagePanel.Size = new System.Drawing.Size(350, 30);
            this.deviceLogManagePanel.TabIndex = 0;
            // 
            // DeviceManageGroupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.deviceLogGB);
            this.Controls.Add(this.deviceResetGB);
            this.Controls.Add(this.firmwareUpdateGB);
            this.Controls.Add(this.productActGB);
            this.Controls.Add(this.vpnActGB);
            this.Name = "DeviceManageGroupPanel";
            this.Size = new System.Drawing.Size(370, 558);
            this.vpnActGB.ResumeLayout(false);
            this.productActGB.ResumeLayout(false);
            this.firmwareUpdateGB.ResumeLayout(false);
            this.deviceResetGB.ResumeLayout(false);
            this.deviceLogGB.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox vpnActGB;
        private VPNManagePanel vpnActManagePanel;
        private System.Windows.Forms.GroupBox productActGB;
        private ActivationManagePanel productActManagePanel;
        private System.Windows.Forms.GroupBox firmwareUpdateGB;
        private FirmwareManagePanel firmwareVersionManagePanel;
        private System.Windows.Forms.GroupBox deviceResetGB;
        private DeviceResetManagePanel deviceResetManagePanel;
        private System.Windows.Forms.GroupBox deviceLogGB;
        private DeviceLogManagePanel deviceLogManagePanel;
    }
}
