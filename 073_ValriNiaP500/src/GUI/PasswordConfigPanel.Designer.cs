namespace ValriNia.P500.GUI
{
    partial class PasswordConfigPanel
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordConfigPanel));
            this.oldPasswordLB = new System.Windows.Forms.Label();
            this.newPasswordLB = new System.Windows.Forms.Label();
            this.oldPasswordTB = new System.Windows.Forms.TextBox();
            this.newPasswordTB = new System.Windows.Forms.TextBox();
            this.oldPasswordCB = new System.Windows.Forms.CheckBox();
            this.newPasswordCB = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // oldPasswordLB
            resources.ApplyResources(this.oldPasswordLB, "oldPasswordLB");
            this.oldPasswordLB.Name = "oldPasswordLB";
            // newPasswordLB
            resources.ApplyResources(this.newPasswordLB, "newPasswordLB");
            this.newPasswordLB.Name = "newPasswordLB";
            // oldPasswordTB
            resources.ApplyResources(this.oldPasswordTB, "oldPasswordTB");
            this.oldPasswordTB.Name = "oldPasswordTB";
            this.oldPasswordTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.oldPasswordTB_KeyPress);
            // newPasswordTB
            resources.ApplyResources(this.newPasswordTB, "newPasswordTB");
            this.newPasswordTB.Name = "newPasswordTB";
            this.newPasswordTB.TextChanged += new System.EventHandler(this.newPasswordTB_TextChanged);
            this.newPasswordTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.newPasswordTB_KeyPress);
            // oldPasswordCB
            resources.ApplyResources(this.oldPasswordCB, "oldPasswordCB");
            this.oldPasswordCB.Name = "oldPasswordCB";
            this.oldPasswordCB.UseVisualStyleBackColor = true;
            this.oldPasswordCB.CheckedChanged += new System.EventHandler(this.oldPasswordCB_CheckedChanged);
            // newPasswordCB
            resources.ApplyResources(this.newPasswordCB, "newPasswordCB");
            this.newPasswordCB.Name = "newPasswordCB";
            this.newPasswordCB.UseVisualStyleBackColor = true;
            this.newPasswordCB.CheckedChanged += new System.EventHandler(this.newPasswordCB_CheckedChanged);
            // PasswordConfigPanel
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.newPasswordCB);
            this.Controls.Add(this.oldPasswordCB);
            this.Controls.Add(this.newPasswordTB);
            this.Controls.Add(this.oldPasswordTB);
            this.Controls.Add(this.newPasswordLB);
            this.Controls.Add(this.oldPasswordLB);
            this.Name = "PasswordConfigPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label oldPasswordLB;
        private System.Windows.Forms.Label newPasswordLB;
        private System.Windows.Forms.TextBox oldPasswordTB;
        private System.Windows.Forms.TextBox newPasswordTB;
        private System.Windows.Forms.CheckBox oldPasswordCB;
        private System.Windows.Forms.CheckBox newPasswordCB;
    }
}
