namespace ValriNia.P500.GUI
{
    partial class DeviceLogManagePanel
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceLogManagePanel));
            this.downloadLogBtn = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // downloadLogBtn
            resources.ApplyResources(this.downloadLogBtn, "downloadLogBtn");
            this.downloadLogBtn.Name = "downloadLogBtn";
            this.downloadLogBtn.UseVisualStyleBackColor = true;
            this.downloadLogBtn.Click += new System.EventHandler(this.downloadLogBtn_Click);
            // saveFileDialog
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // DeviceLogManagePanel
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.downloadLogBtn);
            this.Name = "DeviceLogManagePanel";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button downloadLogBtn;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
    }
}
