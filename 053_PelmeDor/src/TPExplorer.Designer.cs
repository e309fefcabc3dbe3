namespace PelmeDor
{
    partial class TPExplorer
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

        #region 组件设计器生成的代码
        private void InitializeComponent()
        {
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.configurationCBB = new System.Windows.Forms.ComboBox();
            this.resourceCBB = new System.Windows.Forms.ComboBox();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.topTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // topTLP
            // 
            this.topTLP.ColumnCount = 2;
            this.topTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.topTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.topTLP.Controls.Add(this.configurationCBB, 0, 0);
            this.topTLP.Controls.Add(this.resourceCBB, 1, 0);
            this.topTLP.Dock = System.Windows.Forms.DockStyle.Top;
            this.topTLP.Location = new System.Drawing.Point(0, 0);
            this.topTLP.Name = "topTLP";
            this.topTLP.RowCount = 1;
            this.topTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.topTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.topTLP.Size = new System.Drawing.Size(217, 27);
            this.topTLP.TabIndex = 0;
            // 
            // configurationCBB
            // 
            this.configurationCBB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configurationCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.configurationCBB.FormattingEnabled = true;
            this.configurationCBB.Location = new System.Drawing.Point(3, 3);
            this.configurationCBB.Name = "configurationCBB";
            this.configurationCBB.Size = new System.Drawing.Size(102, 20);
            this.configurationCBB.TabIndex = 0;
            this.configurationCBB.SelectedIndexChanged += new System.EventHandler(this.configurationCBB_SelectedIndexChanged);
            // 
            // resourceCBB
            // 
            this.resourceCBB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resourceCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.resourceCBB.FormattingEnabled = true;
            this.resourceCBB.Location = new System.Drawing.Point(111, 3);
            this.resourceCBB.Name = "resourceCBB";
            this.resourceCBB.Size = new System.Drawing.Size(103, 20);
            this.resourceCBB.TabIndex = 1;
            this.resourceCBB.SelectedIndexChanged += new System.EventHandler(this.resourceCBB_SelectedIndexChanged);
            // 
            // contentPanel
            // 
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 27);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(217, 369);
            this.contentPanel.TabIndex = 1;
            // 
            // TPExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.topTLP);
            this.Name = "TPExplorer";
            this.Size = new System.Drawing.Size(217, 396);
            this.topTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.ComboBox configurationCBB;
        private System.Windows.Forms.ComboBox resourceCBB;
    }
}
