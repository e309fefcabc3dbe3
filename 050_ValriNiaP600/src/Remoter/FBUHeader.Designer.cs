namespace ValriNia.P600.Remoter
{
    partial class FBUHeader
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FBUHeader));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.namePanel = new System.Windows.Forms.Panel();
            this.nameLB = new System.Windows.Forms.Label();
            this.deviceTypePanel = new System.Windows.Forms.Panel();
            this.deviceTypeLB = new System.Windows.Forms.Label();
            this.ipAddressPanel = new System.Windows.Forms.Panel();
            this.ipAddressLB = new System.Windows.Forms.Label();
            this.statusPanel = new System.Windows.Forms.Panel();
            this.statusLB = new System.Windows.Forms.Label();
            this.tableLayoutPanel.SuspendLayout();
            this.namePanel.SuspendLayout();
            this.deviceTypePanel.SuspendLayout();
            this.ipAddressPanel.SuspendLayout();
            this.statusPanel.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.namePanel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.deviceTypePanel, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.ipAddressPanel, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.statusPanel, 3, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";

            this.namePanel.Controls.Add(this.nameLB);
            resources.ApplyResources(this.namePanel, "namePanel");
            this.namePanel.Name = "namePanel";

            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";

            this.deviceTypePanel.Controls.Add(this.deviceTypeLB);
            resources.ApplyResources(this.deviceTypePanel, "deviceTypePanel");
            this.deviceTypePanel.Name = "deviceTypePanel";

            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";

            this.ipAddressPanel.Controls.Add(this.ipAddressLB);
            resources.ApplyResources(this.ipAddressPanel, "ipAddressPanel");
            this.ipAddressPanel.Name = "ipAddressPanel";

            resources.ApplyResources(this.ipAddressLB, "ipAddressLB");
            this.ipAddressLB.Name = "ipAddressLB";

            this.statusPanel.Controls.Add(this.statusLB);
            resources.ApplyResources(this.statusPanel, "statusPanel");
            this.statusPanel.Name = "statusPanel";

            resources.ApplyResources(this.statusLB, "statusLB");
            this.statusLB.Name = "statusLB";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "FBUHeader";
            this.tableLayoutPanel.ResumeLayout(false);
            this.namePanel.ResumeLayout(false);
            this.deviceTypePanel.ResumeLayout(false);
            this.ipAddressPanel.ResumeLayout(false);
            this.statusPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel namePanel;
        private System.Windows.Forms.Panel deviceTypePanel;
        private System.Windows.Forms.Panel ipAddressPanel;
        private System.Windows.Forms.Panel statusPanel;
        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.Label deviceTypeLB;
        private System.Windows.Forms.Label ipAddressLB;
        private System.Windows.Forms.Label statusLB;
    }
}
