using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    partial class BetchUpgradeFirmwareForm
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the designer's component container before the base form cleans up its own
        /// controls.
        /// </summary>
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BetchUpgradeFirmwareForm));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.SelectColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DeviceNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IPAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HardwareVersionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SoftwareVersionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ChangeStatusColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttomPanel = new System.Windows.Forms.Panel();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.topPanel = new System.Windows.Forms.Panel();
            this.updateSoftwareVersionTB = new System.Windows.Forms.TextBox();
            this.updateSoftwareVersionLB = new System.Windows.Forms.Label();
            this.updateHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.updateHardwareVersionLB = new System.Windows.Forms.Label();
            this.selectAllCB = new System.Windows.Forms.CheckBox();
            this.contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.buttomPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.dataGridView);
            this.contentPanel.Controls.Add(this.buttomPanel);
            this.contentPanel.Controls.Add(this.topPanel);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // dataGridView
            // 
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
            resources.ApplyResources(this.dataGridView, "dataGridView");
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
            // buttomPanel
            // 
            this.buttomPanel.Controls.Add(this.cancelBtn);
            this.buttomPanel.Controls.Add(this.okBtn);
            resources.ApplyResources(this.buttomPanel, "buttomPanel");
            this.buttomPanel.Name = "buttomPanel";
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
            // topPanel
            // 
            this.topPanel.Controls.Add(this.updateSoftwareVersionTB);
            this.topPanel.Controls.Add(this.updateSoftwareVersionLB);
            this.topPanel.Controls.Add(this.updateHardwareVersionTB);
            this.topPanel.Controls.Add(this.updateHardwareVersionLB);
            this.topPanel.Controls.Add(this.selectAllCB);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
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
            // BetchUpgradeFirmwareForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BetchUpgradeFirmwareForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BetchUpgradeFirmwareForm_FormClosing);
            this.Load += new System.EventHandler(this.BetchUpgradeFirmwareForm_Load);
            this.contentPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.buttomPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private Panel contentPanel;
        private Panel topPanel;
        private Panel buttomPanel;
        /// <summary>
        /// RenderUI and okBtn_Click read Cells[0] as the selection checkbox, so SelectColumn must
        /// stay the first column.
        /// </summary>
        private DataGridView dataGridView;
        /// <summary>
        /// Setting this checkbox marks or clears every row. Clearing a single row unchecks it
        /// without touching the others.
        /// </summary>
        private CheckBox selectAllCB;
        private Button cancelBtn;
        private Button okBtn;
        private Label updateHardwareVersionLB;
        private TextBox updateHardwareVersionTB;
        private Label updateSoftwareVersionLB;
        private TextBox updateSoftwareVersionTB;
        private DataGridViewCheckBoxColumn SelectColumn;
        private DataGridViewTextBoxColumn DeviceNameColumn;
        private DataGridViewTextBoxColumn DeviceTypeColumn;
        private DataGridViewTextBoxColumn IPAddressColumn;
        private DataGridViewTextBoxColumn HardwareVersionColumn;
        private DataGridViewTextBoxColumn SoftwareVersionColumn;
        private DataGridViewTextBoxColumn ChangeStatusColumn;
    }
}
