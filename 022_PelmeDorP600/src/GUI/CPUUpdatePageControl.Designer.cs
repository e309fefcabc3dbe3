namespace PelmeDor.P600.GUI
{
    partial class CPUUpdatePageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CPUUpdatePageControl));
            this.opcuaPortTB = new System.Windows.Forms.TextBox();
            this.opcuaEnableCB = new System.Windows.Forms.CheckBox();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.deviceTypeLB = new System.Windows.Forms.Label();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.opcuaPortLB = new System.Windows.Forms.Label();
            this.descRTB = new System.Windows.Forms.RichTextBox();
            this.descLB = new System.Windows.Forms.Label();
            this.deviceTypeTB = new System.Windows.Forms.TextBox();
            this.ipAddressLB = new System.Windows.Forms.Label();
            this.ipAddressTB = new System.Windows.Forms.IPAddressBox();
            this.SuspendLayout();
            // 
            // opcuaPortTB
            // 
            resources.ApplyResources(this.opcuaPortTB, "opcuaPortTB");
            this.opcuaPortTB.Name = "opcuaPortTB";
            this.opcuaPortTB.ReadOnly = true;
            // 
            // opcuaEnableCB
            // 
            resources.ApplyResources(this.opcuaEnableCB, "opcuaEnableCB");
            this.opcuaEnableCB.Name = "opcuaEnableCB";
            this.opcuaEnableCB.UseVisualStyleBackColor = true;
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            // 
            // deviceTypeLB
            // 
            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
            // 
            // opcuaPortLB
            // 
            resources.ApplyResources(this.opcuaPortLB, "opcuaPortLB");
            this.opcuaPortLB.Name = "opcuaPortLB";
            // 
            // descRTB
            // 
            resources.ApplyResources(this.descRTB, "descRTB");
            this.descRTB.Name = "descRTB";
            // 
            // descLB
            // 
            resources.ApplyResources(this.descLB, "descLB");
            this.descLB.Name = "descLB";
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
            // 
            // ipAddressLB
            // 
            resources.ApplyResources(this.ipAddressLB, "ipAddressLB");
            this.ipAddressLB.Name = "ipAddressLB";
            // 
            // ipAddressTB
            // 
            resources.ApplyResources(this.ipAddressTB, "ipAddressTB");
            this.ipAddressTB.AllowInternalTab = false;
            this.ipAddressTB.AutoHeight = true;
            this.ipAddressTB.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressTB.Name = "ipAddressTB";
            this.ipAddressTB.ReadOnly = false;
            // 
            // CPUUpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ipAddressTB);
            this.Controls.Add(this.ipAddressLB);
            this.Controls.Add(this.opcuaPortTB);
            this.Controls.Add(this.opcuaEnableCB);
            this.Controls.Add(this.deviceNameLB);
            this.Controls.Add(this.deviceTypeLB);
            this.Controls.Add(this.deviceNameTB);
            this.Controls.Add(this.opcuaPortLB);
            this.Controls.Add(this.descRTB);
            this.Controls.Add(this.descLB);
            this.Controls.Add(this.deviceTypeTB);
            this.Name = "CPUUpdatePageControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox opcuaPortTB;
        private System.Windows.Forms.CheckBox opcuaEnableCB;
        private System.Windows.Forms.Label deviceNameLB;
        private System.Windows.Forms.Label deviceTypeLB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.Label opcuaPortLB;
        private System.Windows.Forms.RichTextBox descRTB;
        private System.Windows.Forms.Label descLB;
        private System.Windows.Forms.TextBox deviceTypeTB;
        private System.Windows.Forms.Label ipAddressLB;
        private System.Windows.Forms.IPAddressBox ipAddressTB;
    }
}
