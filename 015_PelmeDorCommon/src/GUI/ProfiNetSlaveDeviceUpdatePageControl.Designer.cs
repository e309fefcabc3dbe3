namespace PelmeDor.Common.GUI
{
    partial class ProfiNetSlaveDeviceUpdatePageControl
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

        #region 组件设计器生成的代码
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetSlaveDeviceUpdatePageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.TextBox();
            this.positionLB = new System.Windows.Forms.Label();
            this.positionCBB = new System.Windows.Forms.ComboBox();
            this.ipLB = new System.Windows.Forms.Label();
            this.ipTB = new System.Windows.Forms.IPAddressBox();
            this.subNetMaskLB = new System.Windows.Forms.Label();
            this.subNetMaskTB = new System.Windows.Forms.IPAddressBox();
            this.SuspendLayout();
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ShortcutsEnabled = false;
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            this.positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionCBB.FormattingEnabled = true;
            resources.ApplyResources(this.positionCBB, "positionCBB");
            this.positionCBB.Name = "positionCBB";
            this.positionCBB.SelectedIndexChanged += new System.EventHandler(this.positionCBB_SelectedIndexChanged);
            resources.ApplyResources(this.ipLB, "ipLB");
            this.ipLB.Name = "ipLB";
            this.ipTB.AllowInternalTab = false;
            this.ipTB.AutoHeight = true;
            this.ipTB.BackColor = System.Drawing.SystemColors.Window;
            this.ipTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipTB, "ipTB");
            this.ipTB.Name = "ipTB";
            this.ipTB.ReadOnly = false;
            resources.ApplyResources(this.subNetMaskLB, "subNetMaskLB");
            this.subNetMaskLB.Name = "subNetMaskLB";
            this.subNetMaskTB.AllowInternalTab = false;
            this.subNetMaskTB.AutoHeight = true;
            this.subNetMaskTB.BackColor = System.Drawing.SystemColors.Window;
            this.subNetMaskTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.subNetMaskTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.subNetMaskTB, "subNetMaskTB");
            this.subNetMaskTB.Name = "subNetMaskTB";
            this.subNetMaskTB.ReadOnly = false;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.subNetMaskLB);
            this.Controls.Add(this.subNetMaskTB);
            this.Controls.Add(this.ipTB);
            this.Controls.Add(this.ipLB);
            this.Controls.Add(this.positionCBB);
            this.Controls.Add(this.positionLB);
            this.Controls.Add(this.nameTB);
            this.Controls.Add(this.nameLB);
            this.Name = "ProfiNetSlaveDeviceUpdatePageControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.TextBox nameTB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.Label ipLB;
        private System.Windows.Forms.IPAddressBox ipTB;
        private System.Windows.Forms.Label subNetMaskLB;
        private System.Windows.Forms.IPAddressBox subNetMaskTB;
    }
}
