namespace PelmeDor
{
    partial class CompileWarningDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompileWarningDialog));
            this.promptLB = new System.Windows.Forms.Label();
            this.promptCB = new System.Windows.Forms.CheckBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.resourceNameLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // promptLB
            // 
            resources.ApplyResources(this.promptLB, "promptLB");
            this.promptLB.Name = "promptLB";
            // 
            // promptCB
            // 
            resources.ApplyResources(this.promptCB, "promptCB");
            this.promptCB.Name = "promptCB";
            this.promptCB.UseVisualStyleBackColor = true;
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // resourceNameLB
            // 
            resources.ApplyResources(this.resourceNameLB, "resourceNameLB");
            this.resourceNameLB.Name = "resourceNameLB";
            // 
            // CompileWarningDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.resourceNameLB);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.promptCB);
            this.Controls.Add(this.promptLB);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CompileWarningDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CompileWarningDialog_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label promptLB;
        private System.Windows.Forms.CheckBox promptCB;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Label resourceNameLB;
    }
}
