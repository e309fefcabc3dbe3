namespace PelmeDor.P500.GUI
{
    partial class ModBusSlaveVariableListPageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModBusSlaveVariableListPageForm));
            this.cancelBtn = new System.Windows.Forms.Button();
            this.saveBtn = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.OneClickDataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewVariableNameBoxColumn2();
            this.functionCodeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.IOTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.AddressColumn = new System.Windows.Forms.DataGridViewUnsignedIntegerBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonTLP2 = new System.Windows.Forms.TableLayoutPanel();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.buttonTLP1 = new System.Windows.Forms.TableLayoutPanel();
            this.btn_export = new System.Windows.Forms.Button();
            this.btn_delete = new System.Windows.Forms.Button();
            this.btn_Import = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageDeviceVariables = new System.Windows.Forms.TabPage();
            this.tabPageDeviceProperty = new System.Windows.Forms.TabPage();
            this.panelProp = new System.Windows.Forms.Panel();
            this.dataGridViewProperty = new System.Windows.Forms.OneClickDataGridView();
            this.propName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropValue = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.TLP_Prop = new System.Windows.Forms.TableLayoutPanel();
            this.btnPropSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.buttonTLP2.SuspendLayout();
            this.buttonTLP1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageDeviceVariables.SuspendLayout();
            this.tabPageDeviceProperty.SuspendLayout();
            this.panelProp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProperty)).BeginInit();
            this.TLP_Prop.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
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
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.functionCodeColumn,
            this.IOTypeColumn,
            this.DataTypeColumn,
            this.AddressColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            this.dataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView_EditingControlShowing);
            this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            this.dataGridView.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView_UserAddedRow);
            // 
            // NameColumn
            // 
            this.NameColumn.Frozen = true;
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            // 
            // functionCodeColumn
            // 
            resources.ApplyResources(this.functionCodeColumn, "functionCodeColumn");
            this.functionCodeColumn.Name = "functionCodeColumn";
            this.functionCodeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // IOTypeColumn
            // 
            resources.ApplyResources(this.IOTypeColumn, "IOTypeColumn");
            this.IOTypeColumn.Name = "IOTypeColumn";
            // 
            // DataTypeColumn
            // 
            resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
            this.DataTypeColumn.Name = "DataTypeColumn";
            this.DataTypeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // AddressColumn
            // 
            resources.ApplyResources(this.AddressColumn, "AddressColumn");
            this.AddressColumn.Name = "AddressColumn";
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
            this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // buttonTLP2
            // 
            resources.ApplyResources(this.buttonTLP2, "buttonTLP2");
            this.buttonTLP2.Controls.Add(this.cancelBtn, 3, 0);
            this.buttonTLP2.Controls.Add(this.saveBtn, 1, 0);
            this.buttonTLP2.Name = "buttonTLP2";
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // buttonTLP1
            // 
            resources.ApplyResources(this.buttonTLP1, "buttonTLP1");
            this.buttonTLP1.Controls.Add(this.btn_export, 3, 0);
            this.buttonTLP1.Controls.Add(this.btn_delete, 5, 0);
            this.buttonTLP1.Controls.Add(this.btn_Import, 1, 0);
            this.buttonTLP1.Name = "buttonTLP1";
            // 
            // btn_export
            // 
            resources.ApplyResources(this.btn_export, "btn_export");
            this.btn_export.Name = "btn_export";
            this.btn_export.UseVisualStyleBackColor = true;
            this.btn_export.Click += new System.EventHandler(this.btn_export_Click);
            // 
            // btn_delete
            // 
            resources.ApplyResources(this.btn_delete, "btn_delete");
            this.btn_delete.Name = "btn_delete";
            this.btn_delete.UseVisualStyleBackColor = true;
            this.btn_delete.Click += new System.EventHandler(this.btn_delete_Click);
            // 
            // btn_Import
            // 
            resources.ApplyResources(this.btn_Import, "btn_Import");
            this.btn_Import.Name = "btn_Import";
            this.btn_Import.UseVisualStyleBackColor = true;
            this.btn_Import.Click += new System.EventHandler(this.btn_Import_Click);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPageDeviceVariables);
            this.tabControl.Controls.Add(this.tabPageDeviceProperty);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPageDeviceVariables
            // 
            resources.ApplyResources(this.tabPageDeviceVariables, "tabPageDeviceVariables");
            this.tabPageDeviceVariables.Controls.Add(this.dataGridView);
            this.tabPageDeviceVariables.Controls.Add(this.buttonTLP1);
            this.tabPageDeviceVariables.Controls.Add(this.buttonTLP2);
            this.tabPageDeviceVariables.Name = "tabPageDeviceVariables";
            this.tabPageDeviceVariables.UseVisualStyleBackColor = true;
            // 
            // tabPageDeviceProperty
            // 
            resources.ApplyResources(this.tabPageDeviceProperty, "tabPageDeviceProperty");
            this.tabPageDeviceProperty.Controls.Add(this.panelProp);
            this.tabPageDeviceProperty.Name = "tabPageDeviceProperty";
            this.tabPageDeviceProperty.UseVisualStyleBackColor = true;
            // 
            // panelProp
            // 
            resources.ApplyResources(this.panelProp, "panelProp");
            this.panelProp.Controls.Add(this.dataGridViewProperty);
            this.panelProp.Controls.Add(this.TLP_Prop);
            this.panelProp.Name = "panelProp";
            // 
            // dataGridViewProperty
            // 
            resources.ApplyResources(this.dataGridViewProperty, "dataGridViewProperty");
            this.dataGridViewProperty.AllowUserToAddRows = false;
            this.dataGridViewProperty.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewProperty.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.propName,
            this.PropValue});
            this.dataGridViewProperty.Name = "dataGridViewProperty";
            this.dataGridViewProperty.RowTemplate.Height = 23;
            this.dataGridViewProperty.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            // 
            // propName
            // 
            resources.ApplyResources(this.propName, "propName");
            this.propName.Name = "propName";
            this.propName.ReadOnly = true;
            this.propName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PropValue
            // 
            this.PropValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.PropValue, "PropValue");
            this.PropValue.Name = "PropValue";
            this.PropValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // TLP_Prop
            // 
            resources.ApplyResources(this.TLP_Prop, "TLP_Prop");
            this.TLP_Prop.Controls.Add(this.btnPropSave, 1, 0);
            this.TLP_Prop.Name = "TLP_Prop";
            // 
            // btnPropSave
            // 
            resources.ApplyResources(this.btnPropSave, "btnPropSave");
            this.btnPropSave.Name = "btnPropSave";
            this.btnPropSave.UseVisualStyleBackColor = true;
            this.btnPropSave.Click += new System.EventHandler(this.btnPropSave_Click);
            // 
            // ModBusSlaveVariableListPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModBusSlaveVariableListPageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModBusSlaveVariableListPageForm_FormClosing);
            this.Load += new System.EventHandler(this.ModBusVariableListPageForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.buttonTLP2.ResumeLayout(false);
            this.buttonTLP1.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageDeviceVariables.ResumeLayout(false);
            this.tabPageDeviceProperty.ResumeLayout(false);
            this.panelProp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProperty)).EndInit();
            this.TLP_Prop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.OneClickDataGridView dataGridView;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.TableLayoutPanel buttonTLP2;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.TableLayoutPanel buttonTLP1;
        private System.Windows.Forms.Button btn_export;
        private System.Windows.Forms.Button btn_Import;
        private System.Windows.Forms.Button btn_delete;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageDeviceVariables;
        private System.Windows.Forms.TabPage tabPageDeviceProperty;
        private System.Windows.Forms.Panel panelProp;
        private System.Windows.Forms.OneClickDataGridView dataGridViewProperty;
        private System.Windows.Forms.TableLayoutPanel TLP_Prop;
        private System.Windows.Forms.Button btnPropSave;
        private System.Windows.Forms.DataGridViewTextBoxColumn propName;
        private System.Windows.Forms.DataGridViewComboBoxColumn PropValue;
        private System.Windows.Forms.DataGridViewVariableNameBoxColumn2 NameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn functionCodeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn IOTypeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn DataTypeColumn;
        private System.Windows.Forms.DataGridViewUnsignedIntegerBoxColumn AddressColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn OPCColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
    }
}
