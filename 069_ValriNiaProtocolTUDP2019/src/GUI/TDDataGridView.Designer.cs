namespace ValriNia.Protocol.TUDP2019.GUI
{
    partial class TDDataGridView
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TDDataGridView));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IPAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsHostColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PositionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SoftwareVersionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttomPanel = new System.Windows.Forms.Panel();
            this.deviceCountValueLB = new System.Windows.Forms.Label();
            this.deviceCountLB = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.buttomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DeviceTypeColumn,
            this.IPAddressColumn,
            this.IsHostColumn,
            this.PositionColumn,
            this.SoftwareVersionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DeviceDataGridView_CellDoubleClick);
            this.dataGridView.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseClick);
            this.dataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
            // 
            // NameColumn
            // 
            this.NameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.NameColumn.Frozen = true;
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DeviceTypeColumn
            // 
            this.DeviceTypeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.DeviceTypeColumn, "DeviceTypeColumn");
            this.DeviceTypeColumn.Name = "DeviceTypeColumn";
            this.DeviceTypeColumn.ReadOnly = true;
            this.DeviceTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // IPAddressColumn
            // 
            this.IPAddressColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.IPAddressColumn, "IPAddressColumn");
            this.IPAddressColumn.Name = "IPAddressColumn";
            this.IPAddressColumn.ReadOnly = true;
            this.IPAddressColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // IsHostColumn
            // 
            this.IsHostColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.IsHostColumn, "IsHostColumn");
            this.IsHostColumn.Name = "IsHostColumn";
            this.IsHostColumn.ReadOnly = true;
            this.IsHostColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PositionColumn
            // 
            this.PositionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.PositionColumn, "PositionColumn");
            this.PositionColumn.Name = "PositionColumn";
            this.PositionColumn.ReadOnly = true;
            this.PositionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // SoftwareVersionColumn
            // 
            this.SoftwareVersionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.SoftwareVersionColumn, "SoftwareVersionColumn");
            this.SoftwareVersionColumn.Name = "SoftwareVersionColumn";
            this.SoftwareVersionColumn.ReadOnly = true;
            this.SoftwareVersionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // buttomPanel
            // 
            this.buttomPanel.BackColor = System.Drawing.SystemColors.Info;
            this.buttomPanel.Controls.Add(this.deviceCountValueLB);
            this.buttomPanel.Controls.Add(this.deviceCountLB);
            resources.ApplyResources(this.buttomPanel, "buttomPanel");
            this.buttomPanel.Name = "buttomPanel";
            // 
            // deviceCountValueLB
            // 
            resources.ApplyResources(this.deviceCountValueLB, "deviceCountValueLB");
            this.deviceCountValueLB.Name = "deviceCountValueLB";
            // 
            // deviceCountLB
            // 
            resources.ApplyResources(this.deviceCountLB, "deviceCountLB");
            this.deviceCountLB.Name = "deviceCountLB";
            // 
            // TDDataGridView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttomPanel);
            this.Name = "TDDataGridView";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.buttomPanel.ResumeLayout(false);
            this.buttomPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.Panel buttomPanel;
        private System.Windows.Forms.Label deviceCountValueLB;
        private System.Windows.Forms.Label deviceCountLB;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn IPAddressColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn IsHostColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn PositionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn SoftwareVersionColumn;
    }
}
