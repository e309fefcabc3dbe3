namespace ValriNia.P500.GUI
{
    partial class CI510DeviceInfoPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CI510DeviceInfoPanel));
            this.flowLP = new System.Windows.Forms.FlowLayoutPanel();
            this.plcInfoGB = new System.Windows.Forms.GroupBox();
            this.plcInfoPanel = new ValriNia.P500.GUI.PLCInfoPanel();
            this.ethInfoGB = new System.Windows.Forms.GroupBox();
            this.ethInfoGroupPanel = new ValriNia.P500.GUI.ETHInfoGroupPanel();
            this.flowLP.SuspendLayout();
            this.plcInfoGB.SuspendLayout();
            this.ethInfoGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLP
            // 
            resources.ApplyResources(this.flowLP, "flowLP");
            this.flowLP.Controls.Add(this.plcInfoGB);
            this.flowLP.Controls.Add(this.ethInfoGB);
            this.flowLP.Name = "flowLP";
            // 
            // plcInfoGB
            // 
            this.plcInfoGB.Controls.Add(this.plcInfoPanel);
            resources.ApplyResources(this.plcInfoGB, "plcInfoGB");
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
            this.ethInfoGB.Controls.Add(this.ethInfoGroupPanel);
            resources.ApplyResources(this.ethInfoGB, "ethInfoGB");
            this.ethInfoGB.Name = "ethInfoGB";
            this.ethInfoGB.TabStop = false;
            // 
            // ethInfoGroupPanel
            // 
            resources.ApplyResources(this.ethInfoGroupPanel, "ethInfoGroupPanel");
            this.ethInfoGroupPanel.Name = "ethInfoGroupPanel";
            // 
            // CI510DeviceInfoPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.flowLP);
            this.Name = "CI510DeviceInfoPanel";
            this.flowLP.ResumeLayout(false);
            this.plcInfoGB.ResumeLayout(false);
            this.ethInfoGB.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLP;
        private System.Windows.Forms.GroupBox plcInfoGB;
        private PLCInfoPanel plcInfoPanel;
        private System.Windows.Forms.GroupBox ethInfoGB;
        private ETHInfoGroupPanel ethInfoGroupPanel;
    }
}
