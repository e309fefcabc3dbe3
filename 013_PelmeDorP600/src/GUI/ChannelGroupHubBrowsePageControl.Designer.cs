      using Mimevan.Tools.UI.Local;

namespace PelmeDor.P600.GUI
{
    partial class ChannelGroupHubBrowsePageControl : IAppUIRender,
        IAppUICloser
    {
        /// <summary> 
        /// 必要的设计器变量。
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelGroupHubBrowsePageControl));
            dataGridView = new System.Windows.Forms.DataGridView();
            NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ModuleTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            PositionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ChannelCountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { NameColumn, ModuleTypeColumn, PositionColumn, ChannelCountColumn, DescriptionColumn });
            resources.ApplyResources(dataGridView, "dataGridView");
            dataGridView.Name = "dataGridView";
            dataGridView.RowTemplate.Height = 23;
            dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // NameColumn
            // 
            NameColumn.Frozen = true;
            resources.ApplyResources(NameColumn, "NameColumn");
            NameColumn.Name = "NameColumn";
            NameColumn.ReadOnly = true;
            NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ModuleTypeColumn
            // 
            resources.ApplyResources(ModuleTypeColumn, "ModuleTypeColumn");
            ModuleTypeColumn.Name = "ModuleTypeColumn";
            ModuleTypeColumn.ReadOnly = true;
            ModuleTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PositionColumn
            // 
            resources.ApplyResources(PositionColumn, "PositionColumn");
            PositionColumn.Name = "PositionColumn";
            PositionColumn.ReadOnly = true;
            PositionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ChannelCountColumn
            // 
            resources.ApplyResources(ChannelCountColumn, "ChannelCountColumn");
            ChannelCountColumn.Name = "ChannelCountColumn";
            ChannelCountColumn.ReadOnly = true;
            ChannelCountColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DescriptionColumn
            // 
            DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(DescriptionColumn, "DescriptionColumn");
            DescriptionColumn.Name = "DescriptionColumn";
            DescriptionColumn.ReadOnly = true;
            DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ChannelGroupBrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(dataGridView);
            Name = "ChannelGroupBrowsePageControl";
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ModuleTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn PositionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChannelCountColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;

        #endregion
    }
}
