namespace ValriNia.P500.GUI
{
    partial class DeviceInfoPanel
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceInfoPanel));
            this.flowLP = new System.Windows.Forms.FlowLayoutPanel();
            this.plcInfoGB = new System.Windows.Forms.GroupBox();
            this.plcInfoPanel = new ValriNia.P500.GUI.PLCInfoPanel();
            this.ethInfoGB = new System.Windows.Forms.GroupBox();
            this.ethInfoGroupPanel = new ValriNia.P500.GUI.ETHInfoGroupPanel();
            this.simInfoGB = new System.Windows.Forms.GroupBox();
            this.simInfoPanel = new ValriNia.P500.GUI.SIMInfoPanel();
            this.gpsGB = new System.Windows.Forms.GroupBox();
            this.gpsInfoPanel = new ValriNia.P500.GUI.GPSInfoPanel();
            this.flowLP.SuspendLayout();
            this.plcInfoGB.SuspendLayout();
            this.ethInfoGB.SuspendLayout();
            this.simInfoGB.SuspendLayout();
            this.gpsGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLP
            // 
            resources.ApplyResources(this.flowLP, "flowLP");
            this.flowLP.Controls.Add(this.plcInfoGB);
            this.flowLP.Controls.Add(this.ethInfoGB);
            this.flowLP.Controls.Add(this.simInfoGB);
            this.flowLP.Controls.Add(this.gpsGB);
            this.flowLP.Name = "flowLP";
            // 
            // plcInfoGB
            // 
            resources.ApplyResources(this.plcInfoGB, "plcInfoGB");
            this.plcInfoGB.Controls.Add(this.plcInfoPanel);
            this.plcInfoGB.Name = "plcInfoGB";
            this.plcInfoGB.TabStop = false;
            // 
            // plcInfoPanel
            // 
            resources.ApplyResources(this.plcInfoPanel, "plcInfoPanel");
            this.plcInfoPanel.Name = "plcInfoPanel";
            // 
            // ethInfoGB
            // 
            resources.ApplyResources(this.ethInfoGB, "ethInfoGB");
            this.ethInfoGB.Controls.Add(this.ethInfoGroupPanel);
            this.ethInfoGB.Name = "ethInfoGB";
            this.ethInfoGB.TabStop = false;
            // 
            // ethInfoGroupPanel
            // 
            resources.ApplyResources(this.ethInfoGroupPanel, "ethInfoGroupPanel");
            this.ethInfoGroupPanel.Name = "ethInfoGroupPanel";
            // 
            // simInfoGB
            // 
            resources.ApplyResources(this.simInfoGB, "simInfoGB");
            this.simInfoGB.Controls.Add(this.simInfoPanel);
            this.simInfoGB.Name = "simInfoGB";
            this.simInfoGB.TabStop = false;
            // 
            // simInfoPanel
            // 
            resources.ApplyResources(this.simInfoPanel, "simInfoPanel");
            this.simInfoPanel.Name = "simInfoPanel";
            // 
            // gpsGB
            // 
            resources.ApplyResources(this.gpsGB, "gpsGB");
            this.gpsGB.Controls.Add(this.gpsInfoPanel);
            this.gpsGB.Name = "gpsGB";
            this.gpsGB.TabStop = false;
            // 
            // gpsInfoPanel
            // 
            resources.ApplyResources(this.gpsInfoPanel, "gpsInfoPanel");
            this.gpsInfoPanel.Name = "gpsInfoPanel";
            // 
            // DeviceInfoPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.flowLP);
            this.Name = "DeviceInfoPanel";
            this.flowLP.ResumeLayout(false);
            this.plcInfoGB.ResumeLayout(false);
            this.ethInfoGB.ResumeLayout(false);
            this.simInfoGB.ResumeLayout(false);
            this.gpsGB.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLP;
        private System.Windows.Forms.GroupBox plcInfoGB;
        private PLCInfoPanel plcInfoPanel;
        private System.Windows.Forms.GroupBox ethInfoGB;
        private ETHInfoGroupPanel ethInfoGroupPanel;
        private System.Windows.Forms.GroupBox simInfoGB;
        private SIMInfoPanel simInfoPanel;
        private System.Windows.Forms.GroupBox gpsGB;
        private GPSInfoPanel gpsInfoPanel;
    }
}
