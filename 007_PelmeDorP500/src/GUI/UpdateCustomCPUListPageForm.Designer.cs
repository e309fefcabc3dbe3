namespace PelmeDor.P500.GUI
{
    partial class UpdateCustomCPUListPageForm
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public UpdateCustomCPUListPageForm()
        {
            InitializeComponent();
        }

        private void UpdateCustomCPUListPageForm_Load(object sender, System.EventArgs e)
        {
            RenderUI();
        }

        private void UpdateCustomCPUListPageForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            CloseUI();
        }
        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCustomCPUListPageForm));
            this.SuspendLayout();
            // 
            // UpdateCustomCPUListPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "UpdateCustomCPUListPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateCustomCPUListPageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateCustomCPUListPageForm_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
