namespace PelmeDor.Common.GUI
{
    partial class TextBoxProfiNetArgumentPageControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextBoxProfiNetArgumentPageControl));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.textBox = new System.Windows.Forms.TextBox();
            this.nameLB = new System.Windows.Forms.Label();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lbPanel = new System.Windows.Forms.Panel();
            this.tbPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel.SuspendLayout();
            this.lbPanel.SuspendLayout();
            this.tbPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox
            // 
            resources.ApplyResources(this.textBox, "textBox");
            this.textBox.Name = "textBox";
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.lbPanel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.tbPanel, 1, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // lbPanel
            // 
            this.lbPanel.Controls.Add(this.nameLB);
            resources.ApplyResources(this.lbPanel, "lbPanel");
            this.lbPanel.Name = "lbPanel";
            // 
            // tbPanel
            // 
            this.tbPanel.Controls.Add(this.textBox);
            resources.ApplyResources(this.tbPanel, "tbPanel");
            this.tbPanel.Name = "tbPanel";
            // 
            // TextBoxProfiNetArgumentPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "TextBoxProfiNetArgumentPageControl";
            this.tableLayoutPanel.ResumeLayout(false);
            this.lbPanel.ResumeLayout(false);
            this.lbPanel.PerformLayout();
            this.tbPanel.ResumeLayout(false);
            this.tbPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel lbPanel;
        private System.Windows.Forms.Panel tbPanel;
    }
}
