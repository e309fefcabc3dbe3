namespace PelmeDor.Common.GSD.Project.GUI
{
    partial class GSDFileManagerPageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GSDFileManagerPageForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.systemTabPage = new System.Windows.Forms.TabPage();
            this.projectTabPage = new System.Windows.Forms.TabPage();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.systemTabPage);
            this.tabControl.Controls.Add(this.projectTabPage);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // systemTabPage
            // 
            resources.ApplyResources(this.systemTabPage, "systemTabPage");
            this.systemTabPage.Name = "systemTabPage";
            this.systemTabPage.UseVisualStyleBackColor = true;
            // 
            // projectTabPage
            // 
            resources.ApplyResources(this.projectTabPage, "projectTabPage");
            this.projectTabPage.Name = "projectTabPage";
            this.projectTabPage.UseVisualStyleBackColor = true;
            // 
            // GSDFileManagerPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl);
            this.Name = "GSDFileManagerPageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GSDFileManagerPageForm_FormClosing);
            this.Load += new System.EventHandler(this.GSDFileManagerPageForm_Load);
            this.Shown += new System.EventHandler(this.GSDFileManagerPageForm_Shown);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage systemTabPage;
        private System.Windows.Forms.TabPage projectTabPage;
    }
}
