namespace ValriNia.P500.GUI
{
    partial class PLCInfoGroupPanel
    {
        private System.Windows.Forms.GroupBox plcInfoGB;
        private PLCInfoPanel plcInfoPanel;
        private System.Windows.Forms.GroupBox ethInfoGB;
        private ETHInfoGroupPanel ethInfoGroupPanel;
        private System.Windows.Forms.GroupBox simInfoGB;
        private SIMInfoPanel simInfoPanel;
        private System.Windows.Forms.GroupBox gpsGB;
        private GPSInfoPanel gpsInfoPanel;
        private System.Windows.Forms.GroupBox locGB;
        private LOCInfoPanel locInfoPanel;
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
            this.plcInfoGB = new System.Windows.Forms.GroupBox();
            this.plcInfoPanel = new ValriNia.P500.GUI.PLCInfoPanel();
            this.ethInfoGB = new System.Windows.Forms.GroupBox();
            this.ethInfoGroupPanel = new ValriNia.P500.GUI.ETHInfoGroupPanel();
            this.simInfoGB = new System.Windows.Forms.GroupBox();
            this.simInfoPanel = new ValriNia.P500.GUI.SIMInfoPanel();
            this.gpsGB = new System.Windows.Forms.GroupBox();
            this.gpsInfoPanel = new ValriNia.P500.GUI.GPSInfoPanel();
            this.locGB = new System.Windows.Forms.GroupBox();
            this.locInfoPanel = new ValriNia.P500.GUI.LOCInfoPanel();
            this.plcInfoGB.SuspendLayout();
            this.ethInfoGB.SuspendLayout();
            this.simInfoGB.SuspendLayout();
            this.gpsGB.SuspendLayout();
            this.locGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // plcInfoGB
            // 
            this.plcInfoGB.Controls.Add(this.plcInfoPanel);
            this.plcInfoGB.Location = new System.Drawing.Point(4, 4);
            this.plcInfoGB.Name = "plcInfoGB";
            this.plcInfoGB.Size = new System.Drawing.Size(475, 173);
            this.plcInfoGB.TabIndex = 0;
            this.plcInfoGB.TabStop = false;
            this.plcInfoGB.Text = "PLC信息";
            // 
            // plcInfoPanel
            // 
            this.plcInfoPanel.Location = new System.Drawing.Point(6, 20);
            this.plcInfoPanel.Name = "plcInfoPanel";
            this.plcInfoPanel.Size = new System.Drawing.Size(460, 145);
            this.plcInfoPanel.TabIndex = 0;
            // 
            // ethInfoGB
            // 
            this.ethInfoGB.Controls.Add(this.ethInfoGroupPanel);
            this.ethInfoGB.Location = new System.Drawing.Point(3, 183);
            this.ethInfoGB.Name = "ethInfoGB";
            this.ethInfoGB.Size = new System.Drawing.Size(475, 386);
            this.ethInfoGB.TabIndex = 1;
            this.ethInfoGB.TabStop = false;
            this.ethInfoGB.Text = "网络端口";
            // 
            // ethInfoGroupPanel
            // 
            this.ethInfoGroupPanel.Location = new System.Drawing.Point(26, 20);
            this.ethInfoGroupPanel.Name = "ethInfoGroupPanel";
            this.ethInfoGroupPanel.Size = new System.Drawing.Size(420, 356);
            this.ethInfoGroupPanel.TabIndex = 0;
            // 
            // simInfoGB
            // 
            this.simInfoGB.Controls.Add(this.simInfoPanel);
            this.simInfoGB.Location = new System.Drawing.Point(4, 576);
            this.simInfoGB.Name = "simInfoGB";
            this.simInfoGB.Size = new System.Drawing.Size(475, 188);
            this.simInfoGB.TabIndex = 2;
            this.simInfoGB.TabStop = false;
            this.simInfoGB.Text = "4G信号";
            // 
            // simInfoPanel
            // 
            this.simInfoPanel.Location = new System.Drawing.Point(120, 20);
            this.simInfoPanel.Name = "simInfoPanel";
            this.simInfoPanel.Size = new System.Drawing.Size(225, 160);
            this.simInfoPanel.TabIndex = 0;
            // 
            // gpsGB
            // 
            this.gpsGB.Controls.Add(this.gpsInfoPanel);
            this.gpsGB.Location = new System.Drawing.Point(4, 771);
            this.gpsGB.Name = "gpsGB";
            this.gpsGB.Size = new System.Drawing.Size(474, 222);
            this.gpsGB.TabIndex = 3;
            this.gpsGB.TabStop = false;
            this.gpsGB.Text = "GPS";
            // 
            // gpsInfoPanel
            // 
            this.gpsInfoPanel.Location = new System.Drawing.Point(120, 20);
            this.gpsInfoPanel.Name = "gpsInfoPanel";
            this.gpsInfoPanel.Size = new System.Drawing.Size(190, 195);
            this.gpsInfoPanel.TabIndex = 1;
            // 
            // locGB
            // 
            this.locGB.Controls.Add(this.locInfoPanel);
            this.locGB.Location = new System.Drawing.Point(4, 999);
            this.locGB.Name = "locGB";
            this.locGB.Size = new System.Drawing.Size(474, 65);
            this.locGB.TabIndex = 4;
            this.locGB.TabStop = false;
            this.locGB.Text = "组态";
            // 
            // locInfoPanel
            // 
            this.locInfoPanel.Location = new System.Drawing.Point(48, 20);
            this.locInfoPanel.Name = "locInfoPanel";
            this.locInfoPanel.Size = new System.Drawing.Size(380, 35);
            this.locInfoPanel.TabIndex = 0;
            // 
            // PLCInfoGroupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.locGB);
            this.Controls.Add(this.gpsGB);
            this.Controls.Add(this.simInfoGB);
            this.Controls.Add(this.ethInfoGB);
            this.Controls.Add(this.plcInfoGB);
            this.Name = "PLCInfoGroupPanel";
            this.Size = new System.Drawing.Size(485, 1069);
            this.plcInfoGB.ResumeLayout(false);
            this.ethInfoGB.ResumeLayout(false);
            this.simInfoGB.ResumeLayout(false);
            this.gpsGB.ResumeLayout(false);
            this.locGB.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
