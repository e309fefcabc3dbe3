namespace PelmeDor.Common.GUI
{
    partial class ProfiNetArgumentPageControl
    {
        /// <summary>
        /// <para>名称:组件容器</para>
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// <para>名称:释放资源</para>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetArgumentPageControl));
            this.SuspendLayout();
            // 
            // ProfiNetArgumentPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ProfiNetArgumentPageControl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
