namespace ValriNia.P600.GUI
{
    partial class FBUForm
    {
        /// <summary>
        /// 設計工具所需的變數
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 設計工具支援所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FBUForm));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.SelectColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DeviceNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IPAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HardwareVersionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SoftwareVersionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ChangeStatusColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.updateSoftwareVersionTB = new System.Windows.Forms.TextBox();
            this.updateSoftwareVersionLB = new System.Windows.Forms.Label();
            this.updateHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.updateHardwareVersionLB = new System.Windows.Forms.Label();
            this.selectAllCB = new System.Windows.Forms.CheckBox();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.selectAllPanel = new System.Windows.Forms.Panel();
            this.updateHardwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.updateHardwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.updateSoftwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.updateSoftwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.centerTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.selectAllPanel.SuspendLayout();
            this.updateHardwareVersionLBPanel.SuspendLayout();
            this.updateHardwareVersionTBPanel.SuspendLayout();
            this.updateSoftwareVersionLBPanel.SuspendLayout();
            this.updateSoftwareVersionTBPanel.SuspendLayout();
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
            this.SelectColumn,
            this.DeviceNameColumn,
            this.DeviceTypeColumn,
            this.IPAddressColumn,
            this.HardwareVersionColumn,
            this.SoftwareVersionColumn,
            this.ChangeStatusColumn});
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            // 
            // SelectColumn
            // 
            resources.ApplyResources(this.SelectColumn, "SelectColumn");
            this.SelectColumn.Name = "SelectColumn";
            // 
            // DeviceNameColumn
            // 
            resources.ApplyResources(this.DeviceNameColumn, "DeviceNameColumn");
            this.DeviceNameColumn.Name = "DeviceNameColumn";
            this.DeviceNameColumn.ReadOnly = true;
            this.DeviceNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DeviceTypeColumn
            // 
            resources.ApplyResources(this.DeviceTypeColumn, "DeviceTypeColumn");
            this.DeviceTypeColumn.Name = "DeviceTypeColumn";
            this.DeviceTypeColumn.ReadOnly = true;
            this.DeviceTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // IPAddressColumn
            // 
            resources.ApplyResources(this.IPAddressColumn, "IPAddressColumn");
            this.IPAddressColumn.Name = "IPAddressColumn";
            this.IPAddressColumn.ReadOnly = true;
            // 
            // HardwareVersionColumn
            // 
            resources.ApplyResources(this.HardwareVersionColumn, "HardwareVersionColumn");
            this.HardwareVersionColumn.Name = "HardwareVersionColumn";
            this.HardwareVersionColumn.ReadOnly = true;
            // 
            // SoftwareVersionColumn
            // 
            resources.ApplyResources(this.SoftwareVersionColumn, "SoftwareVersionColumn");
            this.SoftwareVersionColumn.Name = "SoftwareVersionColumn";
            this.SoftwareVersionColumn.ReadOnly = true;
            // 
            // ChangeStatusColumn
            // 
            this.ChangeStatusColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ChangeStatusColumn, "ChangeStatusColumn");
            this.ChangeStatusColumn.Name = "ChangeStatusColumn";
            this.ChangeStatusColumn.ReadOnly = true;
            this.ChangeStatusColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // updateSoftwareVersionTB
            // 
            resources.ApplyResources(this.updateSoftwareVersionTB, "updateSoftwareVersionTB");
            this.updateSoftwareVersionTB.Name = "updateSoftwareVersionTB";
            this.updateSoftwareVersionTB.ReadOnly = true;
            // 
            // updateSoftwareVersionLB
            // 
            resources.ApplyResources(this.updateSoftwareVersionLB, "updateSoftwareVersionLB");
            this.updateSoftwareVersionLB.Name = "updateSoftwareVersionLB";
            // 
            // updateHardwareVersionTB
            // 
            resources.ApplyResources(this.updateHardwareVersionTB, "updateHardwareVersionTB");
            this.updateHardwareVersionTB.Name = "updateHardwareVersionTB";
            this.updateHardwareVersionTB.ReadOnly = true;
            // 
            // updateHardwareVersionLB
            // 
            resources.ApplyResources(this.updateHardwareVersionLB, "updateHardwareVersionLB");
            this.updateHardwareVersionLB.Name = "updateHardwareVersionLB";
            // 
            // selectAllCB
            // 
            resources.ApplyResources(this.selectAllCB, "selectAllCB");
            this.selectAllCB.Name = "selectAllCB";
            this.selectAllCB.UseVisualStyleBackColor = true;
            this.selectAllCB.CheckedChanged += new System.EventHandler(this.selectAllCB_CheckedChanged);
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.dataGridView, 0, 1);
            this.centerTLP.Controls.Add(this.topTLP, 0, 0);
            this.centerTLP.Controls.Add(this.buttonTLP, 0, 2);
            this.centerTLP.Name = "centerTLP";
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.selectAllPanel, 0, 0);
            this.topTLP.Controls.Add(this.updateHardwareVersionLBPanel, 1, 0);
            this.topTLP.Controls.Add(this.updateHardwareVersionTBPanel, 2, 0);
            this.topTLP.Controls.Add(this.updateSoftwareVersionLBPanel, 3, 0);
            this.topTLP.Controls.Add(this.updateSoftwareVersionTBPanel, 4, 0);
            this.topTLP.Name = "topTLP";
            // 
            // selectAllPanel
            // 
            resources.ApplyResources(this.selectAllPanel, "selectAllPanel");
            this.selectAllPanel.Controls.Add(this.selectAllCB);
            this.selectAllPanel.Name = "selectAllPanel";
            // 
            // updateHardwareVersionLBPanel
            // 
            resources.ApplyResources(this.updateHardwareVersionLBPanel, "updateHardwareVersionLBPanel");
            this.updateHardwareVersionLBPanel.Controls.Add(this.updateHardwareVersionLB);
            this.updateHardwareVersionLBPanel.Name = "updateHardwareVersionLBPanel";
            // 
            // updateHardwareVersionTBPanel
            // 
            resources.ApplyResources(this.updateHardwareVersionTBPanel, "updateHardwareVersionTBPanel");
            this.updateHardwareVersionTBPanel.Controls.Add(this.updateHardwareVersionTB);
            this.updateHardwareVersionTBPanel.Name = "updateHardwareVersionTBPanel";
            // 
            // updateSoftwareVersionLBPanel
            // 
            resources.ApplyResources(this.updateSoftwareVersionLBPanel, "updateSoftwareVersionLBPanel");
            this.updateSoftwareVersionLBPanel.Controls.Add(this.updateSoftwareVersionLB);
            this.updateSoftwareVersionLBPanel.Name = "updateSoftwareVersionLBPanel";
            // 
            // updateSoftwareVersionTBPanel
            // 
            resources.ApplyResources(this.updateSoftwareVersionTBPanel, "updateSoftwareVersionTBPanel");
            this.updateSoftwareVersionTBPanel.Controls.Add(this.updateSoftwareVersionTB);
            this.updateSoftwareVersionTBPanel.Name = "updateSoftwareVersionTBPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // FBUForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "FBUForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BetchUpgradeFirmwareForm_FormClosing);
            this.Load += new System.EventHandler(this.BetchUpgradeFirmwareForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.centerTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.selectAllPanel.ResumeLayout(false);
            this.selectAllPanel.PerformLayout();
            this.updateHardwareVersionLBPanel.ResumeLayout(false);
            this.updateHardwareVersionLBPanel.PerformLayout();
            this.updateHardwareVersionTBPanel.ResumeLayout(false);
            this.updateHardwareVersionTBPanel.PerformLayout();
            this.updateSoftwareVersionLBPanel.ResumeLayout(false);
            this.updateSoftwareVersionLBPanel.PerformLayout();
            this.updateSoftwareVersionTBPanel.ResumeLayout(false);
            this.updateSoftwareVersionTBPanel.PerformLayout();
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.CheckBox selectAllCB;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Label updateHardwareVersionLB;
        private System.Windows.Forms.TextBox updateHardwareVersionTB;
        private System.Windows.Forms.Label updateSoftwareVersionLB;
        private System.Windows.Forms.TextBox updateSoftwareVersionTB;
        private System.Windows.Forms.DataGridViewCheckBoxColumn SelectColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn IPAddressColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn HardwareVersionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn SoftwareVersionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChangeStatusColumn;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Panel selectAllPanel;
        private System.Windows.Forms.Panel updateHardwareVersionLBPanel;
        private System.Windows.Forms.Panel updateHardwareVersionTBPanel;
        private System.Windows.Forms.Panel updateSoftwareVersionLBPanel;
        private System.Windows.Forms.Panel updateSoftwareVersionTBPanel;
    }
}
