namespace PelmeDor.Common.GUI
{
    partial class ProfiNetSubModuleAddPageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetSubModuleAddPageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.TextBox();
            this.positionLB = new System.Windows.Forms.Label();
            this.positionCBB = new System.Windows.Forms.ComboBox();
            this.infoLB = new System.Windows.Forms.Label();
            this.infoRTB = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ReadOnly = true;
            // 
            // positionLB
            // 
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            // 
            // positionCBB
            // 
            resources.ApplyResources(this.positionCBB, "positionCBB");
            this.positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionCBB.FormattingEnabled = true;
            this.positionCBB.Name = "positionCBB";
            // 
            // infoLB
            // 
            resources.ApplyResources(this.infoLB, "infoLB");
            this.infoLB.Name = "infoLB";
            // 
            // infoRTB
            // 
            resources.ApplyResources(this.infoRTB, "infoRTB");
            this.infoRTB.Name = "infoRTB";
            this.infoRTB.ReadOnly = true;
            // 
            // ProfiNetSubModuleAddPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.infoRTB);
            this.Controls.Add(this.infoLB);
            this.Controls.Add(this.positionCBB);
            this.Controls.Add(this.positionLB);
            this.Controls.Add(this.nameTB);
            this.Controls.Add(this.nameLB);
            this.Name = "ProfiNetSubModuleAddPageControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.TextBox nameTB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.Label infoLB;
        private System.Windows.Forms.RichTextBox infoRTB;
    }
}
