namespace ValriNia.P700
{
    partial class CM720ConfigurationForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CM720ConfigurationForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.saveBtn = new System.Windows.Forms.Button();
            this.resetBtn = new System.Windows.Forms.Button();
            this.contentFLP = new System.Windows.Forms.FlowLayoutPanel();
            this.ethGB = new System.Windows.Forms.GroupBox();
            this.ethGroupPanel = new ValriNia.P700.CM720ETHGroupPanel();
            this.redundanceGB = new System.Windows.Forms.GroupBox();
            this.redundanceCBB = new System.Windows.Forms.CheckBox();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.contentFLP.SuspendLayout();
            this.ethGB.SuspendLayout();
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
            // CM720ConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CM720ConfigurationForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CM720ConfigurationForm_FormClosing);
            this.Load += new System.EventHandler(this.CM720ConfigurationForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.contentFLP.ResumeLayout(false);
            this.ethGB.ResumeLayout(false);
            this.redundanceGB.ResumeLayout(false);
            this.redundanceGB.PerformLayout();
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.FlowLayoutPanel contentFLP;
        private System.Windows.Forms.GroupBox ethGB;
        private CM720ETHGroupPanel ethGroupPanel;
        private System.Windows.Forms.GroupBox redundanceGB;
        private System.Windows.Forms.CheckBox redundanceCBB;
        private System.Windows.Forms.Panel contentPanel;
    }
}
