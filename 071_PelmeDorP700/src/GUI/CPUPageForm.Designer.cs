namespace PelmeDor.P700.GUI
{
    partial class CPUPageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CPUPageForm));
            this.opcuaEnableCB = new System.Windows.Forms.CheckBox();
            this.opcuaPortTB = new System.Windows.Forms.TextBox();
            this.opcuaPortLB = new System.Windows.Forms.Label();
            this.deviceTypeTB = new System.Windows.Forms.TextBox();
            this.deviceTypeLB = new System.Windows.Forms.Label();
            this.redundancyCB = new System.Windows.Forms.CheckBox();
            this.saveBtn = new System.Windows.Forms.Button();
            this.resetBtn = new System.Windows.Forms.Button();
            this.descRTB = new System.Windows.Forms.RichTextBox();
            this.descLB = new System.Windows.Forms.Label();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // opcuaEnableCB
            // 
            resources.ApplyResources(this.opcuaEnableCB, "opcuaEnableCB");
            this.opcuaEnableCB.Name = "opcuaEnableCB";
            this.opcuaEnableCB.UseVisualStyleBackColor = true;
            // 
            // opcuaPortTB
            // 
            resources.ApplyResources(this.opcuaPortTB, "opcuaPortTB");
            this.opcuaPortTB.Name = "opcuaPortTB";
            this.opcuaPortTB.ReadOnly = true;
            // 
            // opcuaPortLB
            // 
            resources.ApplyResources(this.opcuaPortLB, "opcuaPortLB");
            this.opcuaPortLB.Name = "opcuaPortLB";
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
            // 
            // deviceTypeLB
            // 
            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";
            // 
            // redundancyCB
            // 
            resources.ApplyResources(this.redundancyCB, "redundancyCB");
            this.redundancyCB.Name = "redundancyCB";
            this.redundancyCB.UseVisualStyleBackColor = true;
            // 
            // saveBtn
            // 
            resources.ApplyResources(this.saveBtn, "saveBtn");
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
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
            // CPUPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.resetBtn);
            this.Controls.Add(this.opcuaPortTB);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.opcuaEnableCB);
            this.Controls.Add(this.deviceNameLB);
            this.Controls.Add(this.deviceTypeLB);
            this.Controls.Add(this.deviceNameTB);
            this.Controls.Add(this.redundancyCB);
            this.Controls.Add(this.opcuaPortLB);
            this.Controls.Add(this.descRTB);
            this.Controls.Add(this.descLB);
            this.Controls.Add(this.deviceTypeTB);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CPUPageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CPUPageForm_FormClosing);
            this.Load += new System.EventHandler(this.CPUPageForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox opcuaEnableCB;
        private System.Windows.Forms.TextBox opcuaPortTB;
        private System.Windows.Forms.Label opcuaPortLB;
        private System.Windows.Forms.TextBox deviceTypeTB;
        private System.Windows.Forms.Label deviceTypeLB;
        private System.Windows.Forms.CheckBox redundancyCB;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.RichTextBox descRTB;
        private System.Windows.Forms.Label descLB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.Label deviceNameLB;
    }
}
