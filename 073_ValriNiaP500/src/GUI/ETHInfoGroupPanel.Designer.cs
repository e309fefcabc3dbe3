namespace ValriNia.P500.GUI
{
    partial class ETHInfoGroupPanel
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ETHInfoGroupPanel));
            this.ethInfoPanel1 = new ValriNia.P500.GUI.ETHConfigPanel();
            this.ethInfoPanel2 = new ValriNia.P500.GUI.ETHConfigPanel();
            this.ethInfoPanel3 = new ValriNia.P500.GUI.ETHConfigPanel();
            this.ethInfoPanel4 = new ValriNia.P500.GUI.ETHConfigPanel();
            this.SuspendLayout();
            // 
            // ethInfoPanel1
            // 
            resources.ApplyResources(this.ethInfoPanel1, "ethInfoPanel1");
            this.ethInfoPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ethInfoPanel1.Name = "ethInfoPanel1";
            // 
            // ethInfoPanel2
            // 
            resources.ApplyResources(this.ethInfoPanel2, "ethInfoPanel2");
            this.ethInfoPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ethInfoPanel2.Name = "ethInfoPanel2";
            // 
            // ethInfoPanel3
            // 
            resources.ApplyResources(this.ethInfoPanel3, "ethInfoPanel3");
            this.ethInfoPanel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ethInfoPanel3.Name = "ethInfoPanel3";
            // 
            // ethInfoPanel4
            // 
            resources.ApplyResources(this.ethInfoPanel4, "ethInfoPanel4");
            this.ethInfoPanel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ethInfoPanel4.Name = "ethInfoPanel4";
            // 
            // ETHInfoGroupPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ethInfoPanel4);
            this.Controls.Add(this.ethInfoPanel3);
            this.Controls.Add(this.ethInfoPanel2);
            this.Controls.Add(this.ethInfoPanel1);
            this.Name = "ETHInfoGroupPanel";
            this.ResumeLayout(false);

        }

        #endregion

        private ETHConfigPanel ethInfoPanel1;
        private ETHConfigPanel ethInfoPanel2;
        private ETHConfigPanel ethInfoPanel3;
        private ETHConfigPanel ethInfoPanel4;

    }
}
