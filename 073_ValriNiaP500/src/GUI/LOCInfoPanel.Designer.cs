namespace ValriNia.P500.GUI
{
    partial class LOCInfoPanel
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
            this.doCountLB = new System.Windows.Forms.Label();
            this.doCountTB = new System.Windows.Forms.TextBox();
            this.diCountLB = new System.Windows.Forms.Label();
            this.diCountTB = new System.Windows.Forms.TextBox();
            this.aoCountLB = new System.Windows.Forms.Label();
            this.aoCountTB = new System.Windows.Forms.TextBox();
            this.aiCountLB = new System.Windows.Forms.Label();
            this.aiCountTB = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // doCountLB
            // 
            this.doCountLB.AutoSize = true;
            this.doCountLB.Location = new System.Drawing.Point(10, 10);
            this.doCountLB.Name = "doCountLB";
            this.doCountLB.Size = new System.Drawing.Size(29, 12);
            this.doCountLB.TabIndex = 0;
            this.doCountLB.Text = "DO：";
            // 
            // doCountTB
            // 
            this.doCountTB.Location = new System.Drawing.Point(45, 7);
            this.doCountTB.Name = "doCountTB";
            this.doCountTB.ReadOnly = true;
            this.doCountTB.Size = new System.Drawing.Size(50, 21);
            this.doCountTB.TabIndex = 1;
            // 
            // diCountLB
            // 
            this.diCountLB.AutoSize = true;
            this.diCountLB.Location = new System.Drawing.Point(101, 10);
            this.diCountLB.Name = "diCountLB";
            this.diCountLB.Size = new System.Drawing.Size(29, 12);
            this.diCountLB.TabIndex = 2;
            this.diCountLB.Text = "DI：";
            // 
            // diCountTB
            // 
            this.diCountTB.Location = new System.Drawing.Point(136, 7);
            this.diCountTB.Name = "diCountTB";
            this.diCountTB.ReadOnly = true;
            this.diCountTB.Size = new System.Drawing.Size(50, 21);
            this.diCountTB.TabIndex = 3;
            // 
            // aoCountLB
            // 
            this.aoCountLB.AutoSize = true;
            this.aoCountLB.Location = new System.Drawing.Point(192, 10);
            this.aoCountLB.Name = "aoCountLB";
            this.aoCountLB.Size = new System.Drawing.Size(29, 12);
            this.aoCountLB.TabIndex = 4;
            this.aoCountLB.Text = "AO：";
            // 
            // aoCountTB
            // 
            this.aoCountTB.Location = new System.Drawing.Point(227, 7);
            this.aoCountTB.Name = "aoCountTB";
            this.aoCountTB.ReadOnly = true;
            this.aoCountTB.Size = new System.Drawing.Size(50, 21);
            this.aoCountTB.TabIndex = 5;
            // 
            // aiCountLB
            // 
            this.aiCountLB.AutoSize = true;
            this.aiCountLB.Location = new System.Drawing.Point(283, 10);
            this.aiCountLB.Name = "aiCountLB";
            this.aiCountLB.Size = new System.Drawing.Size(29, 12);
            this.aiCountLB.TabIndex = 6;
            this.aiCountLB.Text = "AI：";
            // 
            // aiCountTB
            // 
            this.aiCountTB.Location = new System.Drawing.Point(318, 7);
            this.aiCountTB.Name = "aiCountTB";
            this.aiCountTB.ReadOnly = true;
            this.aiCountTB.Size = new System.Drawing.Size(50, 21);
            this.aiCountTB.TabIndex = 7;
            // 
            // LOCInfoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.aiCountTB);
            this.Controls.Add(this.aiCountLB);
            this.Controls.Add(this.aoCountTB);
            this.Controls.Add(this.aoCountLB);
            this.Controls.Add(this.diCountTB);
            this.Controls.Add(this.diCountLB);
            this.Controls.Add(this.doCountTB);
            this.Controls.Add(this.doCountLB);
            this.Name = "LOCInfoPanel";
            this.Size = new System.Drawing.Size(380, 35);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label doCountLB;
        private System.Windows.Forms.TextBox doCountTB;
        private System.Windows.Forms.Label diCountLB;
        private System.Windows.Forms.TextBox diCountTB;
        private System.Windows.Forms.Label aoCountLB;
        private System.Windows.Forms.TextBox aoCountTB;
        private System.Windows.Forms.Label aiCountLB;
        private System.Windows.Forms.TextBox aiCountTB;
    }
}
