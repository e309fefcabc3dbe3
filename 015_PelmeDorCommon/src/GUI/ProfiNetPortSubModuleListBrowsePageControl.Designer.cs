namespace PelmeDor.Common.GUI
{
    partial class ProfiNetPortSubModuleListBrowsePageControl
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
        }//end dispose

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetPortSubModuleListBrowsePageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VirtualColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FixedColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PositionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MonitorColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AutoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InfoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.VirtualColumn,
            this.FixedColumn,
            this.PositionColumn,
            this.RateColumn,
            this.MonitorColumn,
            this.AutoColumn,
            this.InfoColumn});
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // VirtualColumn
            // 
            resources.ApplyResources(this.VirtualColumn, "VirtualColumn");
            this.VirtualColumn.Name = "VirtualColumn";
            this.VirtualColumn.ReadOnly = true;
            // 
            // FixedColumn
            // 
            resources.ApplyResources(this.FixedColumn, "FixedColumn");
            this.FixedColumn.Name = "FixedColumn";
            this.FixedColumn.ReadOnly = true;
            // 
            // PositionColumn
            // 
            resources.ApplyResources(this.PositionColumn, "PositionColumn");
            this.PositionColumn.Name = "PositionColumn";
            this.PositionColumn.ReadOnly = true;
            // 
            // RateColumn
            // 
            resources.ApplyResources(this.RateColumn, "RateColumn");
            this.RateColumn.Name = "RateColumn";
            this.RateColumn.ReadOnly = true;
            // 
            // MonitorColumn
            // 
            resources.ApplyResources(this.MonitorColumn, "MonitorColumn");
            this.MonitorColumn.Name = "MonitorColumn";
            this.MonitorColumn.ReadOnly = true;
            // 
            // AutoColumn
            // 
            resources.ApplyResources(this.AutoColumn, "AutoColumn");
            this.AutoColumn.Name = "AutoColumn";
            this.AutoColumn.ReadOnly = true;
            // 
            // InfoColumn
            // 
            this.InfoColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.InfoColumn, "InfoColumn");
            this.InfoColumn.Name = "InfoColumn";
            this.InfoColumn.ReadOnly = true;
            // 
            // ProfiNetPortSubModuleListBrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "ProfiNetPortSubModuleListBrowsePageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }//end InitializeComponent

        #endregion

        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn VirtualColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn FixedColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn PositionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn RateColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn MonitorColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn AutoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn InfoColumn;

    }//end ProfiNetPortSubModuleListBrowsePageControl
}//end namespace
