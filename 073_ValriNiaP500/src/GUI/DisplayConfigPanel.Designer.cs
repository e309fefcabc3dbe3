using Mimevan.Tools.App.Local;
namespace ValriNia.P500.GUI
{
    partial class DisplayConfigPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayConfigPanel));
            this.timeLB = new System.Windows.Forms.Label();
            this.timeTB = new System.Windows.Forms.IntegerBox();
            this.timeUnitLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // timeLB
            // 
            resources.ApplyResources(this.timeLB, "timeLB");
            this.timeLB.Name = "timeLB";
            // 
            // timeTB
            // 
            resources.ApplyResources(this.timeTB, "timeTB");
            this.timeTB.Name = "timeTB";
            this.timeTB.TextChanged += new System.EventHandler(this.timeTB_TextChanged);
            // 
            // timeUnitLB
            // 
            resources.ApplyResources(this.timeUnitLB, "timeUnitLB");
            this.timeUnitLB.Name = "timeUnitLB";
            // 
            // DisplayConfigPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.timeUnitLB);
            this.Controls.Add(this.timeTB);
            this.Controls.Add(this.timeLB);
            this.Name = "DisplayConfigPanel";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label timeLB;
        private System.Windows.Forms.IntegerBox timeTB;
        private System.Windows.Forms.Label timeUnitLB;
    }
}
