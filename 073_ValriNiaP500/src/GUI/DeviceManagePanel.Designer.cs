namespace ValriNia.P500.GUI
{
    partial class DeviceManagePanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceManagePanel));
            this.flowLP = new System.Windows.Forms.FlowLayoutPanel();
            this.vpnActGB = new System.Windows.Forms.GroupBox();
            this.vpnActManagePanel = new ValriNia.P500.GUI.VPNManagePanel();
            this.productActGB = new System.Windows.Forms.GroupBox();
            this.productActManagePanel = new ValriNia.P500.GUI.ActivationManagePanel();
            this.firmwareUpdateGB = new System.Windows.Forms.GroupBox();
            this.firmwareVersionManagePanel = new ValriNia.P500.GUI.FirmwareManagePanel();
            this.deviceLogGB = new System.Windows.Forms.GroupBox();
            this.deviceLogManagePanel = new ValriNia.P500.GUI.DeviceLogManagePanel();
            this.deviceResetGB = new System.Windows.Forms.GroupBox();
            this.deviceResetManagePanel = new ValriNia.P500.GUI.DeviceResetManagePanel();
            this.flowLP.SuspendLayout();
            this.vpnActGB.SuspendLayout();
            this.productActGB.SuspendLayout();
            this.firmwareUpdateGB.SuspendLayout();
            this.deviceLogGB.SuspendLayout();
            this.deviceResetGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLP
            // 
            resources.ApplyResources(this.flowLP, "flowLP");
            this.flowLP.Controls.Add(this.vpnActGB);
            this.flowLP.Controls.Add(this.productActGB);
            this.flowLP.Controls.Add(this.firmwareUpdateGB);
            this.flowLP.Controls.Add(this.deviceLogGB);
            this.flowLP.Controls.Add(this.deviceResetGB);
            this.flowLP.Name = "flowLP";
            // 
            // vpnActGB
            // 
            this.vpnActGB.Controls.Add(this.vpnActManagePanel);
            resources.ApplyResources(this.vpnActGB, "vpnActGB");
            this.vpnActGB.Name = "vpnActGB";
            this.vpnActGB.TabStop = false;
            // 
            // vpnActManagePanel
            // 
            resources.ApplyResources(this.vpnActManagePanel, "vpnActManagePanel");
            this.vpnActManagePanel.Name = "vpnActManagePanel";
            // 
            // productActGB
            // 
            this.productActGB.Controls.Add(this.productActManagePanel);
            resources.ApplyResources(this.productActGB, "productActGB");
            this.productActGB.Name = "productActGB";
            this.productActGB.TabStop = false;
            // 
            // productActManagePanel
            // 
            resources.ApplyResources(this.productActManagePanel, "productActManagePanel");
            this.productActManagePanel.Name = "productActManagePanel";
            // 
            // firmwareUpdateGB
            // 
            this.firmwareUpdateGB.Controls.Add(this.firmwareVersionManagePanel);
            resources.ApplyResources(this.firmwareUpdateGB, "firmwareUpdateGB");
            this.firmwareUpdateGB.Name = "firmwareUpdateGB";
            this.firmwareUpdateGB.TabStop = false;
            // 
            // firmwareVersionManagePanel
            // 
            resources.ApplyResources(this.firmwareVersionManagePanel, "firmwareVersionManagePanel");
            this.firmwareVersionManagePanel.Name = "firmwareVersionManagePanel";
            // 
            // deviceLogGB
            // 
            this.deviceLogGB.Controls.Add(this.deviceLogManagePanel);
            resources.ApplyResources(this.deviceLogGB, "deviceLogGB");
            this.deviceLogGB.Name = "deviceLogGB";
            this.deviceLogGB.TabStop = false;
            // 
            // deviceLogManagePanel
            // 
            resources.ApplyResources(this.deviceLogManagePanel, "deviceLogManagePanel");
            this.deviceLogManagePanel.Name = "deviceLogManagePanel";
            // 
            // deviceResetGB
            // 
            this.deviceResetGB.Controls.Add(this.deviceResetManagePanel);
            resources.ApplyResources(this.deviceResetGB, "deviceResetGB");
            this.deviceResetGB.Name = "deviceResetGB";
            this.deviceResetGB.TabStop = false;
            // 
            // deviceResetManagePanel
            // 
            resources.ApplyResources(this.deviceResetManagePanel, "deviceResetManagePanel");
            this.deviceResetManagePanel.Name = "deviceResetManagePanel";
            // 
            // DeviceManagePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.flowLP);
            this.Name = "DeviceManagePanel";
            this.flowLP.ResumeLayout(false);
            this.vpnActGB.ResumeLayout(false);
            this.productActGB.ResumeLayout(false);
            this.firmwareUpdateGB.ResumeLayout(false);
            this.deviceLogGB.ResumeLayout(false);
            this.deviceResetGB.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLP;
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
