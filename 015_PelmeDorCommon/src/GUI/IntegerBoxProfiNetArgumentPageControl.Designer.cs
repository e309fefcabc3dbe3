namespace PelmeDor.Common.GUI
{
    partial class IntegerBoxProfiNetArgumentPageControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntegerBoxProfiNetArgumentPageControl));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.textBox = new System.Windows.Forms.IntegerBox();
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
            // IntegerBoxProfiNetArgumentPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "IntegerBoxProfiNetArgumentPageControl";
            this.tableLayoutPanel.ResumeLayout(false);
            this.lbPanel.ResumeLayout(false);
            this.lbPanel.PerformLayout();
            this.tbPanel.ResumeLayout(false);
            this.tbPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.IntegerBox textBox;
        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel lbPanel;
        private System.Windows.Forms.Panel tbPanel;
    }
}
