namespace PelmeDor.P600.GUI
{
    partial class COMPortUpdatePageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(COMPortUpdatePageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.saveBtn = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PortTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BaudRateColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DataBitColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.CheckBitColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.StopBitColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.buttonTLP);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.saveBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // saveBtn
            // 
            resources.ApplyResources(this.saveBtn, "saveBtn");
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            // 
            // dataGridView
            // 
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.PortTypeColumn,
            this.BaudRateColumn,
            this.DataBitColumn,
            this.CheckBitColumn,
            this.StopBitColumn,
            this.DescriptionColumn});
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            // 
            // NameColumn
            // 
            this.NameColumn.Frozen = true;
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PortTypeColumn
            // 
            resources.ApplyResources(this.PortTypeColumn, "PortTypeColumn");
            this.PortTypeColumn.Name = "PortTypeColumn";
            this.PortTypeColumn.ReadOnly = true;
            this.PortTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BaudRateColumn
            // 
            resources.ApplyResources(this.BaudRateColumn, "BaudRateColumn");
            this.BaudRateColumn.Name = "BaudRateColumn";
            // 
            // DataBitColumn
            // 
            resources.ApplyResources(this.DataBitColumn, "DataBitColumn");
            this.DataBitColumn.Name = "DataBitColumn";
            // 
            // CheckBitColumn
            // 
            resources.ApplyResources(this.CheckBitColumn, "CheckBitColumn");
            this.CheckBitColumn.Name = "CheckBitColumn";
            // 
            // StopBitColumn
            // 
            resources.ApplyResources(this.StopBitColumn, "StopBitColumn");
            this.StopBitColumn.Name = "StopBitColumn";
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // COMPortUpdatePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "COMPortUpdatePageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.COMPortPageForm_FormClosing);
            this.Load += new System.EventHandler(this.COMPortPageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn PortTypeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn BaudRateColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn DataBitColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn CheckBitColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn StopBitColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
    }
}
