namespace PelmeDor.P600.GUI
{
    partial class ChannelList2UpdatePageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelList2UpdatePageForm));
            this.saveBtn = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ChannelTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.buttonTLP.SuspendLayout();
            this.centerTLP.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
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
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DataTypeColumn,
            this.ChannelTypeColumn,
            this.OPCColumn,
            this.DescriptionColumn});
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
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.saveBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.dataGridView, 0, 0);
            this.centerTLP.Controls.Add(this.buttonPanel, 0, 1);
            this.centerTLP.Name = "centerTLP";
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.buttonTLP);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // ChannelList2UpdatePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ChannelList2UpdatePageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChannelList2UpdatePageForm_FormClosing);
            this.Load += new System.EventHandler(this.ChannelList2UpdatePageForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.buttonTLP.ResumeLayout(false);
            this.centerTLP.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataTypeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn ChannelTypeColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn OPCColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button cancelBtn;
    }
}
