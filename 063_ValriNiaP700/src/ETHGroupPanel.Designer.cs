namespace ValriNia.P700
{
    partial class ETHGroupPanel
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.contentPanel = new System.Windows.Forms.Panel();
            this.ethPagePanel2 = new ValriNia.P700.ETHPagePanel();
            this.ethPagePanel1 = new ValriNia.P700.ETHPagePanel();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.ethPagePanel2);
            this.contentPanel.Controls.Add(this.ethPagePanel1);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(477, 159);
            this.contentPanel.TabIndex = 0;
            // 
            // ethPagePanel2
            // 
            this.ethPagePanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ethPagePanel2.Location = new System.Drawing.Point(242, 4);
            this.ethPagePanel2.Margin = new System.Windows.Forms.Padding(4);
            this.ethPagePanel2.Name = "ethPagePanel2";
            this.ethPagePanel2.Size = new System.Drawing.Size(230, 150);
            this.ethPagePanel2.TabIndex = 1;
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
            // ETHGroupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Name = "ETHGroupPanel";
            this.Size = new System.Drawing.Size(477, 159);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel contentPanel;
        private ETHPagePanel ethPagePanel1;
        private ETHPagePanel ethPagePanel2;
    }
}
