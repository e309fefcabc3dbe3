namespace ValriNia.P500.GUI
{
    partial class LanguageConfigPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguageConfigPanel));
            this.languageLB = new System.Windows.Forms.Label();
            this.languageCBB = new System.Windows.Forms.ComboBox();
            this.timeModeLB = new System.Windows.Forms.Label();
            this.timeModeCBB = new System.Windows.Forms.ComboBox();
            this.timeZoneLB = new System.Windows.Forms.Label();
            this.timeZoneCBB = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // languageLB
            resources.ApplyResources(this.languageLB, "languageLB");
            this.languageLB.Name = "languageLB";
            // languageCBB
            resources.ApplyResources(this.languageCBB, "languageCBB");
            this.languageCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageCBB.FormattingEnabled = true;
            this.languageCBB.Name = "languageCBB";
            this.languageCBB.SelectedIndexChanged += new System.EventHandler(this.languageCBB_SelectedIndexChanged);
            // timeModeLB
            resources.ApplyResources(this.timeModeLB, "timeModeLB");
            this.timeModeLB.Name = "timeModeLB";
            // timeModeCBB
            resources.ApplyResources(this.timeModeCBB, "timeModeCBB");
            this.timeModeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.timeModeCBB.FormattingEnabled = true;
            this.timeModeCBB.Name = "timeModeCBB";
            this.timeModeCBB.SelectedIndexChanged += new System.EventHandler(this.timeModeCBB_SelectedIndexChanged);
            // timeZoneLB
            resources.ApplyResources(this.timeZoneLB, "timeZoneLB");
            this.timeZoneLB.Name = "timeZoneLB";
            // timeZoneCBB
            resources.ApplyResources(this.timeZoneCBB, "timeZoneCBB");
            this.timeZoneCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.timeZoneCBB.FormattingEnabled = true;
            this.timeZoneCBB.Name = "timeZoneCBB";
            this.timeZoneCBB.SelectedIndexChanged += new System.EventHandler(this.timeZoneCBB_SelectedIndexChanged);
            // LanguageConfigPanel
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.timeZoneCBB);
            this.Controls.Add(this.timeZoneLB);
            this.Controls.Add(this.timeModeCBB);
            this.Controls.Add(this.timeModeLB);
            this.Controls.Add(this.languageCBB);
            this.Controls.Add(this.languageLB);
            this.Name = "LanguageConfigPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label languageLB;
        private System.Windows.Forms.ComboBox languageCBB;
        private System.Windows.Forms.Label timeModeLB;
        private System.Windows.Forms.ComboBox timeModeCBB;
        private System.Windows.Forms.Label timeZoneLB;
        private System.Windows.Forms.ComboBox timeZoneCBB;
    }
}
