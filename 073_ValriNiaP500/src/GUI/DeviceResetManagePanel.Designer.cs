namespace ValriNia.P500.GUI
{
    partial class DeviceResetManagePanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceResetManagePanel));
            this.resetBtn = new System.Windows.Forms.Button();
            this.rebootPLCBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // resetBtn
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
            // rebootPLCBtn
            resources.ApplyResources(this.rebootPLCBtn, "rebootPLCBtn");
            this.rebootPLCBtn.Name = "rebootPLCBtn";
            this.rebootPLCBtn.UseVisualStyleBackColor = true;
            this.rebootPLCBtn.Click += new System.EventHandler(this.rebootPLCBtn_Click);
            // DeviceResetManagePanel
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.rebootPLCBtn);
            this.Controls.Add(this.resetBtn);
            this.Name = "DeviceResetManagePanel";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Button rebootPLCBtn;
    }
}
