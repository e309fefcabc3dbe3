namespace PelmeDor.Common.GUI
{
    partial class AddSytavikMQTTVariableListPageForm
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddSytavikMQTTVariableListPageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.importTSLBtn = new System.Windows.Forms.Button();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.OneClickDataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewVariableNameBoxColumn2();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.IOTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.QoSColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.IntervalColumn = new System.Windows.Forms.DataGridViewIntegerBoxColumn();
            this.HistoryColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.buttonTLP);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 5, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 7, 0);
            this.buttonTLP.Controls.Add(this.importTSLBtn, 3, 0);
            this.buttonTLP.Controls.Add(this.deleteBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // importTSLBtn
            // 
            resources.ApplyResources(this.importTSLBtn, "importTSLBtn");
            this.importTSLBtn.Name = "importTSLBtn";
            this.importTSLBtn.UseVisualStyleBackColor = true;
            this.importTSLBtn.Click += new System.EventHandler(this.importTSLButton_Click);
            // 
            // deleteBtn
            // 
            resources.ApplyResources(this.deleteBtn, "deleteBtn");
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DataTypeColumn,
            this.IOTypeColumn,
            this.QoSColumn,
            this.IntervalColumn,
            this.HistoryColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            this.dataGridView.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView_UserAddedRow);
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // DataTypeColumn
            // 
            resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
            this.DataTypeColumn.Name = "DataTypeColumn";
            // 
            // IOTypeColumn
            // 
            resources.ApplyResources(this.IOTypeColumn, "IOTypeColumn");
            this.IOTypeColumn.Name = "IOTypeColumn";
            // 
            // QoSColumn
            // 
            resources.ApplyResources(this.QoSColumn, "QoSColumn");
            this.QoSColumn.Name = "QoSColumn";
            // 
            // IntervalColumn
            // 
            resources.ApplyResources(this.IntervalColumn, "IntervalColumn");
            this.IntervalColumn.Name = "IntervalColumn";
            // 
            // HistoryColumn
            // 
            resources.ApplyResources(this.HistoryColumn, "HistoryColumn");
            this.HistoryColumn.Name = "HistoryColumn";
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
            this.DescriptionColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // AddSytavikMQTTVariableListPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonPanel);
            this.Name = "AddSytavikMQTTVariableListPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddSytavikMQTTVariableListPageForm_FormClosing);
            this.Load += new System.EventHandler(this.AddSytavikMQTTVariableListPageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        public System.Collections.Generic.List<string> NewVariableIdList;
        private System.Windows.Forms.OneClickDataGridView dataGridView;
        private System.Windows.Forms.DataGridViewVariableNameBoxColumn2 NameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn DataTypeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn IOTypeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn QoSColumn;
        private System.Windows.Forms.DataGridViewIntegerBoxColumn IntervalColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn HistoryColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn OPCColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
        private System.Windows.Forms.Button importTSLBtn;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Button deleteBtn;
        private bool ShieldEvent;
    }
}
