namespace PelmeDor.P500.GUI
{
    partial class UpdateCustomCIListPageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCustomCIListPageForm));
            this.SuspendLayout();
            // 
            // UpdateCustomCIListPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "UpdateCustomCIListPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateCustomCIListPageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateCustomCIListPageForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
