namespace PelmeDor.P700.GUI
{
    partial class COMPortPageForm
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(COMPortPageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.saveBtn = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.OneClickDataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PortTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BaudRateColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DataBitColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.CheckBitColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.StopBitColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.saveBtn);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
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
            resources.ApplyResources(this.dataGridView, "dataGridView");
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
            // COMPortPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "COMPortPageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.COMPortPageForm_FormClosing);
            this.Load += new System.EventHandler(this.COMPortPageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.OneClickDataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn PortTypeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn BaudRateColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn DataBitColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn CheckBitColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn StopBitColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
    }
}
