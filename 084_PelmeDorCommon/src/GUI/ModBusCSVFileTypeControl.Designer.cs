namespace PelmeDor.Common.GUI
{
    partial class ModBusCSVFileTypeControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModBusCSVFileTypeControl));
            this.fileTypeLB = new System.Windows.Forms.Label();
            this.fileTypeCBB = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // fileTypeLB
            // 
            resources.ApplyResources(this.fileTypeLB, "fileTypeLB");
            this.fileTypeLB.Name = "fileTypeLB";
            // 
            // fileTypeCBB
            // 
            this.fileTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fileTypeCBB.FormattingEnabled = true;
            resources.ApplyResources(this.fileTypeCBB, "fileTypeCBB");
            this.fileTypeCBB.Name = "fileTypeCBB";
            // 
            // ModBusCSVFileTypeControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.fileTypeCBB);
            this.Controls.Add(this.fileTypeLB);
            this.Name = "ModBusCSVFileTypeControl";
            this.Load += new System.EventHandler(this.ModBusCSVFileTypeControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label fileTypeLB;
        private System.Windows.Forms.ComboBox fileTypeCBB;
    }
}
