namespace PelmeDor.P700.GUI
{
    partial class ResourcePageControl
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourcePageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RedundanceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OPCUAPortColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OPCUAEnableColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.topFLP = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DeviceTypeColumn,
            this.RedundanceColumn,
            this.OPCUAPortColumn,
            this.OPCUAEnableColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            // 
            // NameColumn
            // 
            this.NameColumn.Frozen = true;
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DeviceTypeColumn
            // 
            resources.ApplyResources(this.DeviceTypeColumn, "DeviceTypeColumn");
            this.DeviceTypeColumn.Name = "DeviceTypeColumn";
            this.DeviceTypeColumn.ReadOnly = true;
            this.DeviceTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // RedundanceColumn
            // 
            resources.ApplyResources(this.RedundanceColumn, "RedundanceColumn");
            this.RedundanceColumn.Name = "RedundanceColumn";
            this.RedundanceColumn.ReadOnly = true;
            this.RedundanceColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // OPCUAPortColumn
            // 
            resources.ApplyResources(this.OPCUAPortColumn, "OPCUAPortColumn");
            this.OPCUAPortColumn.Name = "OPCUAPortColumn";
            this.OPCUAPortColumn.ReadOnly = true;
            this.OPCUAPortColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // OPCUAEnableColumn
            // 
            resources.ApplyResources(this.OPCUAEnableColumn, "OPCUAEnableColumn");
            this.OPCUAEnableColumn.Name = "OPCUAEnableColumn";
            this.OPCUAEnableColumn.ReadOnly = true;
            this.OPCUAEnableColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // topFLP
            // 
            resources.ApplyResources(this.topFLP, "topFLP");
            this.topFLP.Name = "topFLP";
            // 
            // ResourcePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.topFLP);
            this.Name = "ResourcePageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.FlowLayoutPanel topFLP;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn RedundanceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn OPCUAPortColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn OPCUAEnableColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
    }
}
