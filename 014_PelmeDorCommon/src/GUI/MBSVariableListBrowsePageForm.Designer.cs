namespace PelmeDor.Common.GUI
{
    partial class MBSVariableListBrowsePageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MBSVariableListBrowsePageForm));
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageDeviceVariables = new System.Windows.Forms.TabPage();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.updateBtn = new System.Windows.Forms.Button();
            this.batchAddBtn = new System.Windows.Forms.Button();
            this.addBtn = new System.Windows.Forms.Button();
            this.exportFileBtn = new System.Windows.Forms.Button();
            this.batchUpdateBtn = new System.Windows.Forms.Button();
            this.tabPageDeviceProperty = new System.Windows.Forms.TabPage();
            this.panelProp = new System.Windows.Forms.Panel();
            this.dataGridViewProperty = new System.Windows.Forms.OneClickDataGridView();
            this.TLP_Prop = new System.Windows.Forms.TableLayoutPanel();
            this.btnPropSave = new System.Windows.Forms.Button();
            this.propName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropValue = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.tabControl.SuspendLayout();
            this.tabPageDeviceVariables.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.buttonTLP.SuspendLayout();
            this.tabPageDeviceProperty.SuspendLayout();
            this.panelProp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProperty)).BeginInit();
            this.TLP_Prop.SuspendLayout();
            this.SuspendLayout();
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageDeviceVariables);
            this.tabControl.Controls.Add(this.tabPageDeviceProperty);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPageDeviceVariables
            // 
            this.tabPageDeviceVariables.Controls.Add(this.dataGridView);
            this.tabPageDeviceVariables.Controls.Add(this.buttonTLP);
            resources.ApplyResources(this.tabPageDeviceVariables, "tabPageDeviceVariables");
            this.tabPageDeviceVariables.Name = "tabPageDeviceVariables";
            this.tabPageDeviceVariables.UseVisualStyleBackColor = true;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DataTypeColumn,
            this.IOTypeColumn,
            this.AddressColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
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
            // AddressColumn
            // 
            resources.ApplyResources(this.AddressColumn, "AddressColumn");
            this.AddressColumn.Name = "AddressColumn";
            this.AddressColumn.ReadOnly = true;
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
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.deleteBtn, 11, 0);
            this.buttonTLP.Controls.Add(this.updateBtn, 7, 0);
            this.buttonTLP.Controls.Add(this.batchAddBtn, 5, 0);
            this.buttonTLP.Controls.Add(this.addBtn, 3, 0);
            this.buttonTLP.Controls.Add(this.exportFileBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.batchUpdateBtn, 9, 0);
            this.buttonTLP.Name = "buttonTLP";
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
            // exportFileBtn
            // 
            resources.ApplyResources(this.exportFileBtn, "exportFileBtn");
            this.exportFileBtn.Name = "exportFileBtn";
            this.exportFileBtn.UseVisualStyleBackColor = true;
            this.exportFileBtn.Click += new System.EventHandler(this.exportFileBtn_Click);
            // 
            // batchUpdateBtn
            // 
            resources.ApplyResources(this.batchUpdateBtn, "batchUpdateBtn");
            this.batchUpdateBtn.Name = "batchUpdateBtn";
            this.batchUpdateBtn.UseVisualStyleBackColor = true;
            this.batchUpdateBtn.Click += new System.EventHandler(this.batchUpdateBtn_Click);
            // 
            // tabPageDeviceProperty
            // 
            this.tabPageDeviceProperty.Controls.Add(this.panelProp);
            resources.ApplyResources(this.tabPageDeviceProperty, "tabPageDeviceProperty");
            this.tabPageDeviceProperty.Name = "tabPageDeviceProperty";
            this.tabPageDeviceProperty.UseVisualStyleBackColor = true;
            // 
            // panelProp
            // 
            this.panelProp.Controls.Add(this.dataGridViewProperty);
            this.panelProp.Controls.Add(this.TLP_Prop);
            resources.ApplyResources(this.panelProp, "panelProp");
            this.panelProp.Name = "panelProp";
            // 
            // dataGridViewProperty
            // 
            this.dataGridViewProperty.AllowUserToAddRows = false;
            this.dataGridViewProperty.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewProperty.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.propName,
            this.PropValue});
            resources.ApplyResources(this.dataGridViewProperty, "dataGridViewProperty");
            this.dataGridViewProperty.Name = "dataGridViewProperty";
            this.dataGridViewProperty.RowTemplate.Height = 23;
            this.dataGridViewProperty.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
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
            // MBSVariableListBrowsePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl);
            this.Name = "MBSVariableListBrowsePageForm1";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MBSVariableBrowsePageForm_FormClosing);
            this.Load += new System.EventHandler(this.MBSVariableBrowsePageForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageDeviceVariables.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.buttonTLP.ResumeLayout(false);
            this.tabPageDeviceProperty.ResumeLayout(false);
            this.panelProp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProperty)).EndInit();
            this.TLP_Prop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button deleteBtn;
        private System.Windows.Forms.Button updateBtn;
        private System.Windows.Forms.Button batchAddBtn;
        private System.Windows.Forms.Button addBtn;
        private System.Windows.Forms.Button exportFileBtn;
        private System.Windows.Forms.Button batchUpdateBtn;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageDeviceVariables;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn AddressColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn OPCColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
        private System.Windows.Forms.TabPage tabPageDeviceProperty;
        private System.Windows.Forms.OneClickDataGridView dataGridViewProperty;
        private System.Windows.Forms.Panel panelProp;
        private System.Windows.Forms.TableLayoutPanel TLP_Prop;
        private System.Windows.Forms.Button btnPropSave;
        private System.Windows.Forms.DataGridViewTextBoxColumn propName;
        private System.Windows.Forms.DataGridViewComboBoxColumn PropValue;
    }
}
