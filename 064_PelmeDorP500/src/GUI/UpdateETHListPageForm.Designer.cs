namespace PelmeDor.P500.GUI
{
	partial class UpdateETHListPageForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateETHListPageForm));
			this.dataGridView = new System.Windows.Forms.OneClickDataGridView();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
			this.okBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.PortTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.IPAddressColumn = new System.Windows.Forms.DataGridViewIPAddressBoxColumn();
			this.ApplayColumn = new System.Windows.Forms.DataGridViewRadioButtonColumn();
			this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.buttonPanel.SuspendLayout();
			this.buttonTLP.SuspendLayout();
			this.SuspendLayout();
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
            this.IPAddressColumn,
            this.ApplayColumn,
            this.DescriptionColumn});
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowTemplate.Height = 23;
			this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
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
			this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
			this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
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
			// NameColumn
			// 
			this.NameColumn.Frozen = true;
			resources.ApplyResources(this.NameColumn, "NameColumn");
			this.NameColumn.Name = "NameColumn";
			this.NameColumn.ReadOnly = true;
			// 
			// PortTypeColumn
			// 
			resources.ApplyResources(this.PortTypeColumn, "PortTypeColumn");
			this.PortTypeColumn.Name = "PortTypeColumn";
			this.PortTypeColumn.ReadOnly = true;
			// 
			// IPAddressColumn
			// 
			resources.ApplyResources(this.IPAddressColumn, "IPAddressColumn");
			this.IPAddressColumn.Name = "IPAddressColumn";
			// 
			// ApplayColumn
			// 
			resources.ApplyResources(this.ApplayColumn, "ApplayColumn");
			this.ApplayColumn.Name = "ApplayColumn";
			// 
			// DescriptionColumn
			// 
			this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
			this.DescriptionColumn.Name = "DescriptionColumn";
			// 
			// UpdateETHListPageForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.buttonPanel);
			this.Name = "UpdateETHListPageForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateETHListPageForm_FormClosing);
			this.Load += new System.EventHandler(this.UpdateETHListPageForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.buttonPanel.ResumeLayout(false);
			this.buttonTLP.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.OneClickDataGridView dataGridView;

		/// <summary>
		/// 操作按钮面板
		/// </summary>
		private System.Windows.Forms.Panel buttonPanel;

		/// <summary>
		/// 确定按钮
		/// </summary>
		private System.Windows.Forms.Button okBtn;

		/// <summary>
		/// 按钮表格布局容器
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel buttonTLP;

		/// <summary>
		/// 取消按钮
		/// </summary>
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn PortTypeColumn;
		private System.Windows.Forms.DataGridViewIPAddressBoxColumn IPAddressColumn;
		private System.Windows.Forms.DataGridViewRadioButtonColumn ApplayColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
	}
}
