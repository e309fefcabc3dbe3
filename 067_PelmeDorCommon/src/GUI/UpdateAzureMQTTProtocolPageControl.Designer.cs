namespace PelmeDor.Common.GUI
{
    partial class UpdateAzureMQTTProtocolPageControl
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateAzureMQTTProtocolPageControl));
            this.keepAliveLB = new System.Windows.Forms.Label();
            this.minUpDataTimeoutLB = new System.Windows.Forms.Label();
            this.maxUpDataTimeoutLB = new System.Windows.Forms.Label();
            this.minUpDataTimeoutUnitLB = new System.Windows.Forms.Label();
            this.maxUpDataTimeoutUnitLB = new System.Windows.Forms.Label();
            this.upDataTimeoutGB = new System.Windows.Forms.GroupBox();
            this.maxUpDataTimeoutTB = new System.Windows.Forms.IntegerBox();
            this.minUpDataTimeoutTB = new System.Windows.Forms.IntegerBox();
            this.connectionProtocolGB = new System.Windows.Forms.GroupBox();
            this.connectionStringTB = new System.Windows.Forms.TextBox();
            this.connectionStringLB = new System.Windows.Forms.Label();
            this.keepAliveTB = new System.Windows.Forms.IntegerBox();
            this.keepAliveUnitLB = new System.Windows.Forms.Label();
            this.upDataTimeoutGB.SuspendLayout();
            this.connectionProtocolGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // keepAliveLB
            // 
            resources.ApplyResources(this.keepAliveLB, "keepAliveLB");
            this.keepAliveLB.Name = "keepAliveLB";
            // 
            // minUpDataTimeoutLB
            // 
            resources.ApplyResources(this.minUpDataTimeoutLB, "minUpDataTimeoutLB");
            this.minUpDataTimeoutLB.Name = "minUpDataTimeoutLB";
            // 
            // maxUpDataTimeoutLB
            // 
            resources.ApplyResources(this.maxUpDataTimeoutLB, "maxUpDataTimeoutLB");
            this.maxUpDataTimeoutLB.Name = "maxUpDataTimeoutLB";
            // 
            // minUpDataTimeoutUnitLB
            // 
            resources.ApplyResources(this.minUpDataTimeoutUnitLB, "minUpDataTimeoutUnitLB");
            this.minUpDataTimeoutUnitLB.Name = "minUpDataTimeoutUnitLB";
            // 
            // maxUpDataTimeoutUnitLB
            // 
            resources.ApplyResources(this.maxUpDataTimeoutUnitLB, "maxUpDataTimeoutUnitLB");
            this.maxUpDataTimeoutUnitLB.Name = "maxUpDataTimeoutUnitLB";
            // 
            // upDataTimeoutGB
            // 
            resources.ApplyResources(this.upDataTimeoutGB, "upDataTimeoutGB");
            this.upDataTimeoutGB.Controls.Add(this.maxUpDataTimeoutTB);
            this.upDataTimeoutGB.Controls.Add(this.minUpDataTimeoutTB);
            this.upDataTimeoutGB.Controls.Add(this.minUpDataTimeoutLB);
            this.upDataTimeoutGB.Controls.Add(this.maxUpDataTimeoutUnitLB);
            this.upDataTimeoutGB.Controls.Add(this.maxUpDataTimeoutLB);
            this.upDataTimeoutGB.Controls.Add(this.minUpDataTimeoutUnitLB);
            this.upDataTimeoutGB.Name = "upDataTimeoutGB";
            this.upDataTimeoutGB.TabStop = false;
            // 
            // maxUpDataTimeoutTB
            // 
            resources.ApplyResources(this.maxUpDataTimeoutTB, "maxUpDataTimeoutTB");
            this.maxUpDataTimeoutTB.Name = "maxUpDataTimeoutTB";
            // 
            // minUpDataTimeoutTB
            // 
            resources.ApplyResources(this.minUpDataTimeoutTB, "minUpDataTimeoutTB");
            this.minUpDataTimeoutTB.Name = "minUpDataTimeoutTB";
            // 
            // connectionProtocolGB
            // 
            resources.ApplyResources(this.connectionProtocolGB, "connectionProtocolGB");
            this.connectionProtocolGB.Controls.Add(this.connectionStringTB);
            this.connectionProtocolGB.Controls.Add(this.connectionStringLB);
            this.connectionProtocolGB.Name = "connectionProtocolGB";
            this.connectionProtocolGB.TabStop = false;
            // 
            // connectionStringTB
            // 
            resources.ApplyResources(this.connectionStringTB, "connectionStringTB");
            this.connectionStringTB.Name = "connectionStringTB";
            // 
            // connectionStringLB
            // 
            resources.ApplyResources(this.connectionStringLB, "connectionStringLB");
            this.connectionStringLB.Name = "connectionStringLB";
            // 
            // keepAliveTB
            // 
            resources.ApplyResources(this.keepAliveTB, "keepAliveTB");
            this.keepAliveTB.Name = "keepAliveTB";
            // 
            // keepAliveUnitLB
            // 
            resources.ApplyResources(this.keepAliveUnitLB, "keepAliveUnitLB");
            this.keepAliveUnitLB.Name = "keepAliveUnitLB";
            // 
            // UpdateAzureMQTTProtocolPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.keepAliveUnitLB);
            this.Controls.Add(this.keepAliveTB);
            this.Controls.Add(this.connectionProtocolGB);
            this.Controls.Add(this.upDataTimeoutGB);
            this.Controls.Add(this.keepAliveLB);
            this.Name = "UpdateAzureMQTTProtocolPageControl";
            this.upDataTimeoutGB.ResumeLayout(false);
            this.upDataTimeoutGB.PerformLayout();
            this.connectionProtocolGB.ResumeLayout(false);
            this.connectionProtocolGB.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label keepAliveLB;
        private System.Windows.Forms.Label minUpDataTimeoutLB;
        private System.Windows.Forms.Label maxUpDataTimeoutLB;
        private System.Windows.Forms.Label minUpDataTimeoutUnitLB;
        private System.Windows.Forms.Label maxUpDataTimeoutUnitLB;
        private System.Windows.Forms.GroupBox upDataTimeoutGB;
        private System.Windows.Forms.GroupBox connectionProtocolGB;
        private System.Windows.Forms.IntegerBox keepAliveTB;
        private System.Windows.Forms.IntegerBox minUpDataTimeoutTB;
        private System.Windows.Forms.IntegerBox maxUpDataTimeoutTB;
        private System.Windows.Forms.Label keepAliveUnitLB;
        private System.Windows.Forms.Label connectionStringLB;
        private System.Windows.Forms.TextBox connectionStringTB;
    }
}
