namespace PelmeDor.P600.GUI
{
    partial class DXChannelList2UpdatePageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DXChannelList2UpdatePageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ChannelTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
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
            this.DataTypeColumn,
            this.IOTypeColumn,
            this.ChannelTypeColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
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
            // DataTypeColumn
            // 
            resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
            this.DataTypeColumn.Name = "DataTypeColumn";
            this.DataTypeColumn.ReadOnly = true;
            this.DataTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // IOTypeColumn
            // 
            resources.ApplyResources(this.IOTypeColumn, "IOTypeColumn");
            this.IOTypeColumn.Name = "IOTypeColumn";
            this.IOTypeColumn.ReadOnly = true;
            // 
            // ChannelTypeColumn
            // 
            resources.ApplyResources(this.ChannelTypeColumn, "ChannelTypeColumn");
            this.ChannelTypeColumn.Name = "ChannelTypeColumn";
            // 
            // OPCColumn
            // 
            resources.ApplyResources(this.OPCColumn, "OPCColumn");
            this.OPCColumn.Name = "OPCColumn";
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DXChannelList2UpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "DXChannelList2UpdatePageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOTypeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn ChannelTypeColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn OPCColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
    }
}
