namespace ValriNia.P700
{
    partial class CM730COMGroupPanel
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.contentPanel = new System.Windows.Forms.Panel();
            this.comPagePanel1 = new ValriNia.P700.CM730COMPagePanel();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.comPagePanel1);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(477, 208);
            this.contentPanel.TabIndex = 0;
            // 
            // comPagePanel1
            // 
            this.comPagePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.comPagePanel1.Location = new System.Drawing.Point(4, 4);
            this.comPagePanel1.Margin = new System.Windows.Forms.Padding(4);
            this.comPagePanel1.Name = "comPagePanel1";
            this.comPagePanel1.Size = new System.Drawing.Size(230, 200);
            this.comPagePanel1.TabIndex = 0;
            // 
            // CM730COMGroupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Name = "CM730COMGroupPanel";
            this.Size = new System.Drawing.Size(477, 208);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel contentPanel;
        private CM730COMPagePanel comPagePanel1;
    }
}
