namespace PelmeDor.Common.GUI {
	partial class MitsubishiPLCVariableBrowsePageForm {
		private System.ComponentModel.IContainer? components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MitsubishiPLCVariableBrowsePageForm));
			this.buttonFLP = new System.Windows.Forms.FlowLayoutPanel();
			this.deleteBtn = new System.Windows.Forms.Button();
			this.updateBtn = new System.Windows.Forms.Button();
			this.batchAddBtn = new System.Windows.Forms.Button();
			this.addBtn = new System.Windows.Forms.Button();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.PLCAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.IOTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.OPCColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.buttonFLP.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonFLP
			// 
			this.buttonFLP.Controls.Add(this.deleteBtn);
			this.buttonFLP.Controls.Add(this.updateBtn);
			this.buttonFLP.Controls.Add(this.batchAddBtn);
			this.buttonFLP.Controls.Add(this.addBtn);
			resources.ApplyResources(this.buttonFLP, "buttonFLP");
			this.buttonFLP.Name = "buttonFLP";
			// 
			// deleteBtn
			// 
			resources.ApplyResources(this.deleteBtn, "deleteBtn");
			this.deleteBtn.Name = "deleteBtn";
			this.deleteBtn.UseVisualStyleBackColor = true;
			this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
			// 
			// updateBtn
			// 
			resources.ApplyResources(this.updateBtn, "updateBtn");
			this.updateBtn.Name = "updateBtn";
			this.updateBtn.UseVisualStyleBackColor = true;
			this.updateBtn.Click += new System.EventHandler(this.updateBtn_Click);
			// 
			// batchAddBtn
			// 
			resources.ApplyResources(this.batchAddBtn, "batchAddBtn");
			this.batchAddBtn.Name = "batchAddBtn";
			this.batchAddBtn.UseVisualStyleBackColor = true;
			this.batchAddBtn.Click += new System.EventHandler(this.batchAddBtn_Click);
			// 
			// addBtn
			// 
			resources.ApplyResources(this.addBtn, "addBtn");
			this.addBtn.Name = "addBtn";
			this.addBtn.UseVisualStyleBackColor = true;
			this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.NameColumn,
			this.PLCAddressColumn,
			this.DataTypeColumn,
			this.IOTypeColumn,
			this.OPCColumn,
			this.DescriptionColumn});
			resources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.RowTemplate.Height = 23;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
			this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
			this.dataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridView_UserDeletingRow);
			// 
			// NameColumn
			// 
			resources.ApplyResources(this.NameColumn, "NameColumn");
			this.NameColumn.Name = "NameColumn";
			this.NameColumn.ReadOnly = true;
			// 
			// PLCAddressColumn
			// 
			resources.ApplyResources(this.PLCAddressColumn, "PLCAddressColumn");
			this.PLCAddressColumn.Name = "PLCAddressColumn";
			this.PLCAddressColumn.ReadOnly = true;
			// 
			// DataTypeColumn
			// 
			resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
			this.DataTypeColumn.Name = "DataTypeColumn";
			this.DataTypeColumn.ReadOnly = true;
			// 
			// IOTypeColumn
			// 
			resources.ApplyResources(this.IOTypeColumn, "IOTypeColumn");
			this.IOTypeColumn.Name = "IOTypeColumn";
			this.IOTypeColumn.ReadOnly = true;
			// 
			// OPCColumn
			// 
			resources.ApplyResources(this.OPCColumn, "OPCColumn");
			this.OPCColumn.Name = "OPCColumn";
			this.OPCColumn.ReadOnly = true;
			// 
			// DescriptionColumn
			// 
			this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
			this.DescriptionColumn.Name = "DescriptionColumn";
			this.DescriptionColumn.ReadOnly = true;
			// 
			// MitsubishiPLCVariableBrowsePageForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.buttonFLP);
			this.Name = "MitsubishiPLCVariableBrowsePageForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MitsubishiPLCVariableBrowsePageForm_FormClosing);
			this.Load += new System.EventHandler(this.MitsubishiPLCVariableBrowsePageForm_Load);
			this.buttonFLP.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.FlowLayoutPanel buttonFLP;
		private System.Windows.Forms.Button deleteBtn;
		private System.Windows.Forms.Button updateBtn;
		private System.Windows.Forms.Button batchAddBtn;
		private System.Windows.Forms.Button addBtn;
		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn PLCAddressColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn DataTypeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn IOTypeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn OPCColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
	}
}
