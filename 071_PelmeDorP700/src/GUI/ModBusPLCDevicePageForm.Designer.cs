namespace PelmeDor.P700.GUI
{
    partial class ModBusPLCDevicePageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModBusPLCDevicePageForm));
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.positionLB = new System.Windows.Forms.Label();
            this.positionCBB = new System.Windows.Forms.ComboBox();
            this.addrTypeLB = new System.Windows.Forms.Label();
            this.addrTypeCBB = new System.Windows.Forms.ComboBox();
            this.descriptionLB = new System.Windows.Forms.Label();
            this.descriptionRTB = new System.Windows.Forms.RichTextBox();
            this.resetBtn = new System.Windows.Forms.Button();
            this.saveBtn = new System.Windows.Forms.Button();
            this.changedCB = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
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
            // addrTypeLB
            // 
            resources.ApplyResources(this.addrTypeLB, "addrTypeLB");
            this.addrTypeLB.Name = "addrTypeLB";
            // 
            // addrTypeCBB
            // 
            this.addrTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.addrTypeCBB.FormattingEnabled = true;
            resources.ApplyResources(this.addrTypeCBB, "addrTypeCBB");
            this.addrTypeCBB.Name = "addrTypeCBB";
            // 
            // descriptionLB
            // 
            resources.ApplyResources(this.descriptionLB, "descriptionLB");
            this.descriptionLB.Name = "descriptionLB";
            // 
            // descriptionRTB
            // 
            resources.ApplyResources(this.descriptionRTB, "descriptionRTB");
            this.descriptionRTB.Name = "descriptionRTB";
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
            // 
            // saveBtn
            // 
            resources.ApplyResources(this.saveBtn, "saveBtn");
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            // 
            // changedCB
            // 
            resources.ApplyResources(this.changedCB, "changedCB");
            this.changedCB.Name = "changedCB";
            this.changedCB.UseVisualStyleBackColor = true;
            // 
            // ModBusPLCDevicePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.changedCB);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.resetBtn);
            this.Controls.Add(this.descriptionRTB);
            this.Controls.Add(this.descriptionLB);
            this.Controls.Add(this.addrTypeCBB);
            this.Controls.Add(this.addrTypeLB);
            this.Controls.Add(this.positionCBB);
            this.Controls.Add(this.positionLB);
            this.Controls.Add(this.deviceNameTB);
            this.Controls.Add(this.deviceNameLB);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModBusPLCDevicePageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModBusPLCDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.ModBusPLCDevicePageForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label deviceNameLB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.Label addrTypeLB;
        private System.Windows.Forms.ComboBox addrTypeCBB;
        private System.Windows.Forms.Label descriptionLB;
        private System.Windows.Forms.RichTextBox descriptionRTB;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.CheckBox changedCB;
    }
}
