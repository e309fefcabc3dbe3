namespace ValriNia.P700
{
    partial class PU710ConfigurationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PU710ConfigurationForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.saveBtn = new System.Windows.Forms.Button();
            this.resetBtn = new System.Windows.Forms.Button();
            this.contentFLP = new System.Windows.Forms.FlowLayoutPanel();
            this.ethGB = new System.Windows.Forms.GroupBox();
            this.ethGroupPanel = new ETHGroupPanel();
            this.comGB = new System.Windows.Forms.GroupBox();
            this.comGroupPanel = new COMGroupPanel();
            this.redundanceGB = new System.Windows.Forms.GroupBox();
            this.redundanceCBB = new System.Windows.Forms.CheckBox();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.contentFLP.SuspendLayout();
            this.ethGB.SuspendLayout();
            this.comGB.SuspendLayout();
            this.redundanceGB.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.BackColor = System.Drawing.SystemColors.Window;
            this.buttonPanel.Controls.Add(this.saveBtn);
            this.buttonPanel.Controls.Add(this.resetBtn);
            this.buttonPanel.Name = "buttonPanel";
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
            // contentFLP
            // 
            resources.ApplyResources(this.contentFLP, "contentFLP");
            this.contentFLP.Controls.Add(this.ethGB);
            this.contentFLP.Controls.Add(this.comGB);
            this.contentFLP.Controls.Add(this.redundanceGB);
            this.contentFLP.Name = "contentFLP";
            // 
            // ethGB
            // 
            resources.ApplyResources(this.ethGB, "ethGB");
            this.ethGB.Controls.Add(this.ethGroupPanel);
            this.ethGB.Name = "ethGB";
            this.ethGB.TabStop = false;
            // 
            // ethGroupPanel
            // 
            resources.ApplyResources(this.ethGroupPanel, "ethGroupPanel");
            this.ethGroupPanel.Name = "ethGroupPanel";
            // 
            // comGB
            // 
            resources.ApplyResources(this.comGB, "comGB");
            this.comGB.Controls.Add(this.comGroupPanel);
            this.comGB.Name = "comGB";
            this.comGB.TabStop = false;
            // 
            // comGroupPanel
            // 
            resources.ApplyResources(this.comGroupPanel, "comGroupPanel");
            this.comGroupPanel.Name = "comGroupPanel";
            this.comGroupPanel.ReadOnly = false;
            // 
            // redundanceGB
            // 
            resources.ApplyResources(this.redundanceGB, "redundanceGB");
            this.redundanceGB.Controls.Add(this.redundanceCBB);
            this.redundanceGB.Name = "redundanceGB";
            this.redundanceGB.TabStop = false;
            // 
            // redundanceCBB
            // 
            resources.ApplyResources(this.redundanceCBB, "redundanceCBB");
            this.redundanceCBB.Name = "redundanceCBB";
            this.redundanceCBB.UseVisualStyleBackColor = true;
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.contentFLP);
            this.contentPanel.Controls.Add(this.buttonPanel);
            this.contentPanel.Name = "contentPanel";
            // 
            // PU710ConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PU710ConfigurationForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PU710ConfigurationForm_FormClosing);
            this.Load += new System.EventHandler(this.PU710ConfigurationForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.contentFLP.ResumeLayout(false);
            this.ethGB.ResumeLayout(false);
            this.comGB.ResumeLayout(false);
            this.redundanceGB.ResumeLayout(false);
            this.redundanceGB.PerformLayout();
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.FlowLayoutPanel contentFLP;
        private System.Windows.Forms.GroupBox ethGB;
        private System.Windows.Forms.GroupBox comGB;
        private System.Windows.Forms.GroupBox redundanceGB;
        private System.Windows.Forms.CheckBox redundanceCBB;
        private System.Windows.Forms.Panel contentPanel;
    }
}
