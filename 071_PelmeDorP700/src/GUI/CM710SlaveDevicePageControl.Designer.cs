namespace PelmeDor.P700.GUI
{
    partial class CM710SlaveDevicePageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CM710SlaveDevicePageControl));
            this.addrTypeCBB = new System.Windows.Forms.ComboBox();
            this.addrTypeLB = new System.Windows.Forms.Label();
            this.timeoutUnitLB = new System.Windows.Forms.Label();
            this.timeoutTB = new System.Windows.Forms.IntegerBox();
            this.timeoutLB = new System.Windows.Forms.Label();
            this.rateUnitLB = new System.Windows.Forms.Label();
            this.rateTB = new System.Windows.Forms.IntegerBox();
            this.rateLB = new System.Windows.Forms.Label();
            this.protocolCBB = new System.Windows.Forms.ComboBox();
            this.protocolLB = new System.Windows.Forms.Label();
            this.positionLB = new System.Windows.Forms.Label();
            this.positionCBB = new System.Windows.Forms.ComboBox();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // addrTypeCBB
            // 
            this.addrTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.addrTypeCBB.FormattingEnabled = true;
            this.addrTypeCBB.Items.AddRange(new object[] {
            resources.GetString("addrTypeCBB.Items"),
            resources.GetString("addrTypeCBB.Items1")});
            resources.ApplyResources(this.addrTypeCBB, "addrTypeCBB");
            this.addrTypeCBB.Name = "addrTypeCBB";
            // 
            // addrTypeLB
            // 
            resources.ApplyResources(this.addrTypeLB, "addrTypeLB");
            this.addrTypeLB.Name = "addrTypeLB";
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
            this.protocolCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.protocolCBB.FormattingEnabled = true;
            resources.ApplyResources(this.protocolCBB, "protocolCBB");
            this.protocolCBB.Name = "protocolCBB";
            // 
            // protocolLB
            // 
            resources.ApplyResources(this.protocolLB, "protocolLB");
            this.protocolLB.Name = "protocolLB";
            // 
            // positionLB
            // 
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            // 
            // positionCBB
            // 
            this.positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionCBB.FormattingEnabled = true;
            resources.ApplyResources(this.positionCBB, "positionCBB");
            this.positionCBB.Name = "positionCBB";
            this.positionCBB.SelectedIndexChanged += new System.EventHandler(this.positionCBB_SelectedIndexChanged);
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
            // CM710SlaveDevicePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.timeoutUnitLB);
            this.Controls.Add(this.timeoutTB);
            this.Controls.Add(this.deviceNameLB);
            this.Controls.Add(this.timeoutLB);
            this.Controls.Add(this.deviceNameTB);
            this.Controls.Add(this.rateUnitLB);
            this.Controls.Add(this.positionLB);
            this.Controls.Add(this.rateTB);
            this.Controls.Add(this.positionCBB);
            this.Controls.Add(this.rateLB);
            this.Controls.Add(this.protocolLB);
            this.Controls.Add(this.addrTypeCBB);
            this.Controls.Add(this.protocolCBB);
            this.Controls.Add(this.addrTypeLB);
            this.Name = "CM710SlaveDevicePageControl";
            this.Load += new System.EventHandler(this.CM710SlaveDevicePageControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ComboBox addrTypeCBB;
        private System.Windows.Forms.Label addrTypeLB;
        private System.Windows.Forms.Label timeoutUnitLB;
        private System.Windows.Forms.IntegerBox timeoutTB;
        private System.Windows.Forms.Label timeoutLB;
        private System.Windows.Forms.Label rateUnitLB;
        private System.Windows.Forms.IntegerBox rateTB;
        private System.Windows.Forms.Label rateLB;
        private System.Windows.Forms.ComboBox protocolCBB;
        private System.Windows.Forms.Label protocolLB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.Label deviceNameLB;
    }
}
