namespace PelmeDor.P500.GUI
{
    partial class ModBusSlaveDevicePageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModBusSlaveDevicePageControl));
            this.ipAddressControl2 = new IPAddressControlLib.IPAddressControl();
            this.lbl_IP2 = new System.Windows.Forms.Label();
            this.ipAddressControl1 = new IPAddressControlLib.IPAddressControl();
            this.lbl_IP1 = new System.Windows.Forms.Label();
            this.tbx_port = new System.Windows.Forms.TextBox();
            this.lbl_port = new System.Windows.Forms.Label();
            this.timeoutUnitLB = new System.Windows.Forms.Label();
            this.timeoutTB = new System.Windows.Forms.IntegerBox();
            this.timeoutLB = new System.Windows.Forms.Label();
            this.rateUnitLB = new System.Windows.Forms.Label();
            this.rateTB = new System.Windows.Forms.IntegerBox();
            this.rateLB = new System.Windows.Forms.Label();
            this.protocolCBB = new System.Windows.Forms.ComboBox();
            this.protocolLB = new System.Windows.Forms.Label();
            this.positionCBB = new System.Windows.Forms.ComboBox();
            this.positionLB = new System.Windows.Forms.Label();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ipAddressControl2
            // 
            resources.ApplyResources(this.ipAddressControl2, "ipAddressControl2");
            this.ipAddressControl2.AllowInternalTab = false;
            this.ipAddressControl2.AutoHeight = true;
            this.ipAddressControl2.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControl2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControl2.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControl2.Name = "ipAddressControl2";
            this.ipAddressControl2.ReadOnly = false;
            // 
            // lbl_IP2
            // 
            resources.ApplyResources(this.lbl_IP2, "lbl_IP2");
            this.lbl_IP2.Name = "lbl_IP2";
            // 
            // ipAddressControl1
            // 
            resources.ApplyResources(this.ipAddressControl1, "ipAddressControl1");
            this.ipAddressControl1.AllowInternalTab = false;
            this.ipAddressControl1.AutoHeight = true;
            this.ipAddressControl1.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControl1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControl1.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControl1.Name = "ipAddressControl1";
            this.ipAddressControl1.ReadOnly = false;
            // 
            // lbl_IP1
            // 
            resources.ApplyResources(this.lbl_IP1, "lbl_IP1");
            this.lbl_IP1.Name = "lbl_IP1";
            // 
            // tbx_port
            // 
            resources.ApplyResources(this.tbx_port, "tbx_port");
            this.tbx_port.Name = "tbx_port";
            // 
            // lbl_port
            // 
            resources.ApplyResources(this.lbl_port, "lbl_port");
            this.lbl_port.Name = "lbl_port";
            // 
            // timeoutUnitLB
            // 
            resources.ApplyResources(this.timeoutUnitLB, "timeoutUnitLB");
            this.timeoutUnitLB.Name = "timeoutUnitLB";
            // 
            // timeoutTB
            // 
            resources.ApplyResources(this.timeoutTB, "timeoutTB");
            this.timeoutTB.Name = "timeoutTB";
            // 
            // timeoutLB
            // 
            resources.ApplyResources(this.timeoutLB, "timeoutLB");
            this.timeoutLB.Name = "timeoutLB";
            // 
            // rateUnitLB
            // 
            resources.ApplyResources(this.rateUnitLB, "rateUnitLB");
            this.rateUnitLB.Name = "rateUnitLB";
            // 
            // rateTB
            // 
            resources.ApplyResources(this.rateTB, "rateTB");
            this.rateTB.Name = "rateTB";
            // 
            // rateLB
            // 
            resources.ApplyResources(this.rateLB, "rateLB");
            this.rateLB.Name = "rateLB";
            // 
            // protocolCBB
            // 
            resources.ApplyResources(this.protocolCBB, "protocolCBB");
            this.protocolCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.protocolCBB.FormattingEnabled = true;
            this.protocolCBB.Name = "protocolCBB";
            // 
            // protocolLB
            // 
            resources.ApplyResources(this.protocolLB, "protocolLB");
            this.protocolLB.Name = "protocolLB";
            // 
            // positionCBB
            // 
            resources.ApplyResources(this.positionCBB, "positionCBB");
            this.positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionCBB.FormattingEnabled = true;
            this.positionCBB.Name = "positionCBB";
            this.positionCBB.SelectedIndexChanged += new System.EventHandler(this.positionCBB_SelectedIndexChanged);
            // 
            // positionLB
            // 
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            // 
            // ModBusSlaveDevicePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ipAddressControl2);
            this.Controls.Add(this.lbl_IP2);
            this.Controls.Add(this.ipAddressControl1);
            this.Controls.Add(this.lbl_IP1);
            this.Controls.Add(this.tbx_port);
            this.Controls.Add(this.lbl_port);
            this.Controls.Add(this.timeoutUnitLB);
            this.Controls.Add(this.timeoutTB);
            this.Controls.Add(this.timeoutLB);
            this.Controls.Add(this.rateUnitLB);
            this.Controls.Add(this.rateTB);
            this.Controls.Add(this.rateLB);
            this.Controls.Add(this.protocolCBB);
            this.Controls.Add(this.protocolLB);
            this.Controls.Add(this.positionCBB);
            this.Controls.Add(this.positionLB);
            this.Controls.Add(this.deviceNameTB);
            this.Controls.Add(this.deviceNameLB);
            this.Name = "ModBusSlaveDevicePageControl";
            this.Load += new System.EventHandler(this.ModBusSlaveDevicePageControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IPAddressControlLib.IPAddressControl ipAddressControl2;
        private System.Windows.Forms.Label lbl_IP2;
        private IPAddressControlLib.IPAddressControl ipAddressControl1;
        private System.Windows.Forms.Label lbl_IP1;
        private System.Windows.Forms.TextBox tbx_port;
        private System.Windows.Forms.Label lbl_port;
        private System.Windows.Forms.Label timeoutUnitLB;
        private System.Windows.Forms.IntegerBox timeoutTB;
        private System.Windows.Forms.Label timeoutLB;
        private System.Windows.Forms.Label rateUnitLB;
        private System.Windows.Forms.IntegerBox rateTB;
        private System.Windows.Forms.Label rateLB;
        private System.Windows.Forms.ComboBox protocolCBB;
        private System.Windows.Forms.Label protocolLB;
        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.Label deviceNameLB;
    }
}
