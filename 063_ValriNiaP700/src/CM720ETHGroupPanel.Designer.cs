namespace ValriNia.P700
{
    partial class CM720ETHGroupPanel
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
            this.contentPanel = new System.Windows.Forms.Panel();
            this.ethPagePanel1 = new ValriNia.P700.CM720ETHPagePanel();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.ethPagePanel1);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(477, 159);
            this.contentPanel.TabIndex = 0;
            // 
            // ethPagePanel1
            // 
            this.ethPagePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ethPagePanel1.Location = new System.Drawing.Point(4, 4);
            this.ethPagePanel1.Margin = new System.Windows.Forms.Padding(4);
            this.ethPagePanel1.Name = "ethPagePanel1";
            this.ethPagePanel1.Size = new System.Drawing.Size(230, 150);
            this.ethPagePanel1.TabIndex = 0;
            // 
            // CM720ETHGroupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Name = "CM720ETHGroupPanel";
            this.Size = new System.Drawing.Size(477, 159);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel contentPanel;
        private CM720ETHPagePanel ethPagePanel1;
    }
}
