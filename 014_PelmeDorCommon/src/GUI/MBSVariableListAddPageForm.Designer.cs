namespace PelmeDor.Common.GUI
{
    partial class MBSVariableListAddPageForm
    {
        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MBSVariableListAddPageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.batchGenBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.importBtn = new System.Windows.Forms.Button();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.OneClickDataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewVariableNameBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.IOTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.AddrOffsetColumn = new System.Windows.Forms.DataGridViewIntegerBoxColumn();
            this.BitOffsetColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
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
            this.buttonTLP.Controls.Add(this.batchGenBtn, 5, 0);
            this.buttonTLP.Controls.Add(this.okBtn, 7, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 9, 0);
            this.buttonTLP.Controls.Add(this.importBtn, 3, 0);
            this.buttonTLP.Controls.Add(this.deleteBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // batchGenBtn
            // 
            resources.ApplyResources(this.batchGenBtn, "batchGenBtn");
            this.batchGenBtn.Name = "batchGenBtn";
            this.batchGenBtn.UseVisualStyleBackColor = true;
            this.batchGenBtn.Click += new System.EventHandler(this.batchGenBtn_Click);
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
            // importBtn
            // 
            resources.ApplyResources(this.importBtn, "importBtn");
            this.importBtn.Name = "importBtn";
            this.importBtn.UseVisualStyleBackColor = true;
            this.importBtn.Click += new System.EventHandler(this.importBtn_Click);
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
            this.AddrOffsetColumn,
            this.BitOffsetColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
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
            // AddrOffsetColumn
            // 
            resources.ApplyResources(this.AddrOffsetColumn, "AddrOffsetColumn");
            this.AddrOffsetColumn.Name = "AddrOffsetColumn";
            // 
            // BitOffsetColumn
            // 
            resources.ApplyResources(this.BitOffsetColumn, "BitOffsetColumn");
            this.BitOffsetColumn.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7"});
            this.BitOffsetColumn.Name = "BitOffsetColumn";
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
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // MBSVariableListAddPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonPanel);
            this.Name = "MBSVariableListAddPageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MBSVariableistAddPageForm_FormClosing);
            this.Load += new System.EventHandler(this.MBSVariableListAddPageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button batchGenBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.OneClickDataGridView dataGridView;
        private System.Windows.Forms.DataGridViewVariableNameBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn DataTypeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn IOTypeColumn;
        private System.Windows.Forms.DataGridViewIntegerBoxColumn AddrOffsetColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn BitOffsetColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn OPCColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
        private System.Windows.Forms.Button importBtn;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Button deleteBtn;
    }
}
