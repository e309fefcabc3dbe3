namespace PelmeDor.Common.GUI
{
    partial class ComboBox1ProfiNetArgumentPageControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.nameLB = new System.Windows.Forms.Label();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lbPanel = new System.Windows.Forms.Panel();
            this.tbPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel.SuspendLayout();
            this.lbPanel.SuspendLayout();
            this.tbPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBox
            // 
            this.comboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Location = new System.Drawing.Point(3, 10);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(223, 24);
            this.comboBox.TabIndex = 0;
            // 
            // nameLB
            // 
            this.nameLB.AutoSize = true;
            this.nameLB.Location = new System.Drawing.Point(3, 17);
            this.nameLB.Name = "nameLB";
            this.nameLB.Size = new System.Drawing.Size(53, 12);
            this.nameLB.TabIndex = 1;
            this.nameLB.Text = "Argument";
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.lbPanel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.tbPanel, 1, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(470, 50);
            this.tableLayoutPanel.TabIndex = 2;
            // 
            // lbPanel
            // 
            this.lbPanel.Controls.Add(this.nameLB);
            this.lbPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbPanel.Location = new System.Drawing.Point(3, 3);
            this.lbPanel.Name = "lbPanel";
            this.lbPanel.Size = new System.Drawing.Size(229, 44);
            this.lbPanel.TabIndex = 0;
            // 
            // tbPanel
            // 
            this.tbPanel.Controls.Add(this.comboBox);
            this.tbPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbPanel.Location = new System.Drawing.Point(238, 3);
            this.tbPanel.Name = "tbPanel";
            this.tbPanel.Size = new System.Drawing.Size(229, 44);
            this.tbPanel.TabIndex = 1;
            // 
            // ComboBox1ProfiNetArgumentPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ComboBox1ProfiNetArgumentPageControl";
            this.Size = new System.Drawing.Size(470, 50);
            this.tableLayoutPanel.ResumeLayout(false);
            this.lbPanel.ResumeLayout(false);
            this.lbPanel.PerformLayout();
            this.tbPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ComboBox comboBox;
        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel lbPanel;
        private System.Windows.Forms.Panel tbPanel;
    }
}
