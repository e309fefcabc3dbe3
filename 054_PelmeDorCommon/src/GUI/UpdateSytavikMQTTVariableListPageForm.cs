/*
 * Edits a list of MQTT variables handed to the form through its Tag as a JArray, and sends the
 * edited list to the server. When the form loads, RenderUI fetches the data-type, IO-type and QoS
 * lists through the event server client and fills the grid's combo columns and the bulk-edit
 * controls from them. It then builds one row per variable with cells in the fixed order name, data
 * type, IO type, QoS, interval, history, OPC, description, and pushes the form onto the GUI stack.
 * The bulk-edit combo boxes, text box and check boxes above the grid copy their value into the
 * matching cell of every row. On OK, CheckVariableList validates the rows, stops at the first
 * error and writes the values back into each row's Tag token; a background thread posts the list
 * and then closes the form on the UI thread, which pops the GUI stack and sets the injected
 * resources to null.
 */
namespace PelmeDor.Common.GUI
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Mimevan.Tools.UI.Local;
    using Newtonsoft.Json.Linq;
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using TorvoLin;



    /// <summary>
    /// MQTT变量页面子窗体。
    /// </summary>
    [AppUI(Name = "UpdateSytavikMQTTVariableListPageForm", Type = typeof(UpdateSytavikMQTTVariableListPageForm))]
    public class UpdateSytavikMQTTVariableListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        // 声明 NLog.Logger 实例，其名称为当前类完全名称。
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 声明运行时事件服务资源。
        [AppResourceAttribute]
        public IEventServerClient ServerClient;

        // 声明运行时界面堆栈资源。
        [AppResourceAttribute("GUIStack")]
        public IGUIStack GUIStack;

        // 声明运行时语言转换助手资源。
        [AppResourceAttribute("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        // 声明事件函数的屏蔽标志。
        private bool ShieldEvent = false;


        // 定义创建参数属性，其重载该属性是为了提供双缓冲的支持，以保证界面控件间的平滑切换。
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams paras = base.CreateParams;
                // ORs one extra extended-style bit into the parameters the base Form creates its
                // window with; every other style from base.CreateParams is kept unchanged.
                paras.ExStyle |= 0x02000000;
                return paras;
            }
        }


        // 定义界面容器控件的设计成员变量，同时将其内的其他控件都提升为成员变量。
        private Panel buttonPanel;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;

        // 为通过 InitializeComponent 方法，指定友好的自定义控件类型显示名称成员变量。
        private ExtenedTableLayoutPanel extenedTableLayoutPanel1;
        /// <summary>
        /// Bulk-edit controls: each change handler at the end of the class copies its control's
        /// current value into the matching column of every grid row at once.
        /// </summary>
        private ComboBox cbx_IOType;
        private CheckBox checkBox_opc;
        private ComboBox cbx_Qos;
        private CheckBox Checkbox_History;
        private TextBox tbx_Interval;
        /// <summary>
        /// The grid's column order comes from the AddRange call in InitializeComponent (name, data
        /// type, IO type, QoS, interval, history, OPC, description), not from the order of these
        /// fields; RenderUI, CheckVariableList and the bulk-edit handlers all address cells by that
        /// index, so a change to the column order must be made in all of them.
        /// </summary>
        private DataGridViewTextBoxColumn DescriptionColumn;
        private DataGridViewCheckBoxColumn OPCColumn;
        private DataGridViewCheckBoxColumn HistoryColumn;
        private DataGridViewIntegerBoxColumn IntervalColumn;
        private DataGridViewComboBoxColumn QoSColumn;
        private DataGridViewComboBoxColumn IOTypeColumn;
        private DataGridViewComboBoxColumn DataTypeColumn;
        private DataGridViewVariableNameBoxColumn2 NameColumn;
        private OneClickDataGridView dataGridView;

        // 设计器所需的组件容器。
        private IContainer components = null;


        // 构造界面。
        public UpdateSytavikMQTTVariableListPageForm()
        {
            // Only builds the controls; the lists and rows are filled by RenderUI when Load fires,
            // so Tag, ServerClient, GUIStack and LanguageHelper must be set before the form is
            // shown.
            InitializeComponent();
        }
        

        // 这里使用的是标准方法生成的 Dispose 方法。
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so this branch is skipped and
            // the child controls are disposed through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // 这里使用的是标准的内容生成的 InitializeComponent 方法。
        private void InitializeComponent()
        {
            // 添加支持界面多语言重用的资源管理器，用于获得标签、按钮的友好显示名称。
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateSytavikMQTTVariableListPageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.HistoryColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.IntervalColumn = new System.Windows.Forms.DataGridViewIntegerBoxColumn();
            this.QoSColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.IOTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.NameColumn = new System.Windows.Forms.DataGridViewVariableNameBoxColumn2();
            this.dataGridView = new System.Windows.Forms.OneClickDataGridView();
            this.extenedTableLayoutPanel1 = new ExtenedTableLayoutPanel();
            this.cbx_IOType = new System.Windows.Forms.ComboBox();
            this.cbx_Qos = new System.Windows.Forms.ComboBox();
            this.Checkbox_History = new System.Windows.Forms.CheckBox();
            this.checkBox_opc = new System.Windows.Forms.CheckBox();
            this.tbx_Interval = new System.Windows.Forms.TextBox();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.extenedTableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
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
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // OPCColumn
            // 
            resources.ApplyResources(this.OPCColumn, "OPCColumn");
            this.OPCColumn.Name = "OPCColumn";
            // 
            // HistoryColumn
            // 
            resources.ApplyResources(this.HistoryColumn, "HistoryColumn");
            this.HistoryColumn.Name = "HistoryColumn";
            // 
            // IntervalColumn
            // 
            resources.ApplyResources(this.IntervalColumn, "IntervalColumn");
            this.IntervalColumn.Name = "IntervalColumn";
            // 
            // QoSColumn
            // 
            resources.ApplyResources(this.QoSColumn, "QoSColumn");
            this.QoSColumn.Name = "QoSColumn";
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
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridView
            // 
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DataTypeColumn,
            this.IOTypeColumn,
            this.QoSColumn,
            this.IntervalColumn,
            this.HistoryColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            // 
            // extenedTableLayoutPanel1
            // 
            resources.ApplyResources(this.extenedTableLayoutPanel1, "extenedTableLayoutPanel1");
            this.extenedTableLayoutPanel1.Controls.Add(this.cbx_IOType, 1, 0);
            this.extenedTableLayoutPanel1.Controls.Add(this.cbx_Qos, 3, 0);
            this.extenedTableLayoutPanel1.Controls.Add(this.Checkbox_History, 7, 0);
            this.extenedTableLayoutPanel1.Controls.Add(this.checkBox_opc, 9, 0);
            this.extenedTableLayoutPanel1.Controls.Add(this.tbx_Interval, 5, 0);
            this.extenedTableLayoutPanel1.Name = "extenedTableLayoutPanel1";
            this.extenedTableLayoutPanel1.Opacity = 0;
            // 
            // cbx_IOType
            // 
            resources.ApplyResources(this.cbx_IOType, "cbx_IOType");
            this.cbx_IOType.BackColor = System.Drawing.SystemColors.Window;
            this.cbx_IOType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_IOType.FormattingEnabled = true;
            this.cbx_IOType.Name = "cbx_IOType";
            this.cbx_IOType.SelectedIndexChanged += new System.EventHandler(this.cbx_IOType_SelectedIndexChanged);
            // 
            // cbx_Qos
            // 
            resources.ApplyResources(this.cbx_Qos, "cbx_Qos");
            this.cbx_Qos.BackColor = System.Drawing.SystemColors.Window;
            this.cbx_Qos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_Qos.FormattingEnabled = true;
            this.cbx_Qos.Name = "cbx_Qos";
            this.cbx_Qos.SelectedIndexChanged += new System.EventHandler(this.cbx_Qos_SelectedIndexChanged);
            // 
            // Checkbox_History
            // 
            resources.ApplyResources(this.Checkbox_History, "Checkbox_History");
            this.Checkbox_History.Name = "Checkbox_History";
            this.Checkbox_History.UseVisualStyleBackColor = true;
            this.Checkbox_History.CheckedChanged += new System.EventHandler(this.Checkbox_History_CheckedChanged);
            // 
            // checkBox_opc
            // 
            resources.ApplyResources(this.checkBox_opc, "checkBox_opc");
            this.checkBox_opc.Name = "checkBox_opc";
            this.checkBox_opc.UseVisualStyleBackColor = true;
            this.checkBox_opc.CheckedChanged += new System.EventHandler(this.checkBox_opc_CheckedChanged);
            // 
            // tbx_Interval
            // 
            resources.ApplyResources(this.tbx_Interval, "tbx_Interval");
            this.tbx_Interval.Name = "tbx_Interval";
            this.tbx_Interval.TextChanged += new System.EventHandler(this.tbx_Interval_TextChanged);
            this.tbx_Interval.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbx_Interval_KeyPress);
            // 
            // UpdateSytavikMQTTVariableListPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.extenedTableLayoutPanel1);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonPanel);
            this.Name = "UpdateSytavikMQTTVariableListPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateSytavikMQTTVariableListPageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateSytavikMQTTVariableListPageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.extenedTableLayoutPanel1.ResumeLayout(false);
            this.extenedTableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        

        // 定义界面显示方法。
        public void RenderUI()
        {
            // 读取数据类型列表。
            log.Debug("调用公共模块获取MQTT数据类型列表");
            // Stays null when the Error callback runs or the result is not a JArray; the data-type
            // column and every row's data-type cell then get no items.
            JArray dataTypeJArray = null;
            // The local is read right after Request returns, so this and the two lookups below
            // depend on the Success or Error callback having run by then.
            this.ServerClient.CreateRequest("/TRSM/GetDataTypeList", null)
                .Success((System.Object dataTypeListObject) =>
                {
                    log.Debug("公共模块成功获取MQTT数据类型列表");
                    dataTypeJArray = (dataTypeListObject as JArray);
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "公共模块未能成功获取MQTT数据类型列表");
                })
                .Request();
            
            // 初始化MQTT数据类型下拉列表。
            if (dataTypeJArray != null && dataTypeJArray.Count > 0)
            {
                // 设置非排序表格当前行。
                foreach (JToken dataTypeJToken in dataTypeJArray)
                {
                    // 设置非排序列表格当前单元格数据类型下拉列表的待加载值项。
                    {
                        // Only the Name is kept for data types, so a data-type cell's value is the
                        // display text itself, whereas IO type and QoS map a displayed Name to a
                        // stored Value.
                        string name = dataTypeJToken.Value<String>("Name");
                        this.DataTypeColumn.Items.Add(name);
                    }
                }
                
            }


            // 读取MQTT线路的读写类型列表。
            log.Debug("调用配置模块获取MQTT读写类型列表");
            // Same request-then-read pattern as the data-type list; on failure the IO-type column,
            // cbx_IOType and every row's IO-type cell are left without items.
            JArray ioTypeJArray = null;
            this.ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeList", null)
                .Success((System.Object ioTypeListObject) =>
                {
                    log.Debug("配置模块成功获取MQTT读写类型列表");
                    ioTypeJArray = (ioTypeListObject as JArray);
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MQTT读写类型列表");
                })
                .Request();

            // 初始化MQTT线路的读写类型列表。
            if (ioTypeJArray != null && ioTypeJArray.Count > 0)
            {
                // A Name/Value table lets the column and the combo box show Name while their
                // selected value is Value; this one table object is bound to both.
                DataTable ioTypeTable = new DataTable();
                ioTypeTable.Columns.Add("Name");
                ioTypeTable.Columns.Add("Value");

                // 设置非排序表格当前行。
                foreach (JToken ioTypeJToken in ioTypeJArray)
                {
                    // 设置非排序列表格当前单元格数据类型的待加载值项。
                    {
                        // A token missing either key gives null in that table column rather than
                        // throwing.
                        string name = ioTypeJToken.Value<String>("Name");
                        string value = ioTypeJToken.Value<String>("Value");

                        DataRow ioTypeRow = ioTypeTable.NewRow();
                        ioTypeRow["Name"] = name;
                        ioTypeRow["Value"] = value;
                        ioTypeTable.Rows.Add(ioTypeRow);
                    }
                }

                this.IOTypeColumn.DisplayMember = "Name";
                this.IOTypeColumn.ValueMember = "Value";
                this.IOTypeColumn.DataSource = ioTypeTable;

                this.cbx_IOType.DisplayMember = "Name";
                this.cbx_IOType.ValueMember = "Value";
                this.cbx_IOType.DataSource = ioTypeTable;
                // Setting the index can raise SelectedIndexChanged, whose handler writes into
                // every existing row; because the grid is cleared and rebuilt further down, those
                // writes never reach the rows loaded from Tag.
                this.cbx_IOType.SelectedIndex = 0;
            }

            // 读取服务质量列表。
            log.Debug("调用配置模块获取MQTT服务质量");
            JArray qosJArray = null;
            // Same pattern again for QoS: a failed request leaves the QoS column, cbx_Qos and
            // every row's QoS cell without items.
            this.ServerClient.CreateRequest("/Config/MQTT/GetAllQosList", null)
                .Success((System.Object qosListObject) =>
                {
                    log.Debug("配置模块成功获取MQTT服务质量");
                    qosJArray = (qosListObject as JArray);
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MQTT服务质量");
                })
                .Request();

            // 初始化MQTT服务质量列表。
            if (qosJArray != null && qosJArray.Count > 0)
            {
                DataTable qosTable = new DataTable();
                qosTable.Columns.Add("Name");
                qosTable.Columns.Add("Value");

                // 设置非排序表格当前行。
                foreach (JToken qosJToken in qosJArray)
                {
                    // 设置非排序列表格当前单元格数据类型的待加载值项。
                    {
                        string name = qosJToken.Value<String>("Name");
                        string value = qosJToken.Value<String>("Value");

                        DataRow qosRow = qosTable.NewRow();
                        qosRow["Name"] = name;
                        qosRow["Value"] = value;
                        qosTable.Rows.Add(qosRow);
                    }
                }

                this.QoSColumn.DisplayMember = "Name";
                this.QoSColumn.ValueMember = "Value";
                this.QoSColumn.DataSource = qosTable;

                this.cbx_Qos.DisplayMember = "Name";
                this.cbx_Qos.ValueMember = "Value";
                this.cbx_Qos.DataSource = qosTable;
                // As with the IO-type box, any bulk write this triggers runs before the rows from
                // Tag are added, so those rows keep the QoS stored in their own token.
                this.cbx_Qos.SelectedIndex = 0;
            }
            
            // 调整表格加载时间。
            this.dataGridView.SuspendLayout();
            // Clearing first means a repeated RenderUI call replaces the rows instead of appending
            // a second copy of them.
            this.dataGridView.Rows.Clear();

            // 设置变量列表。
            JArray variableJArray = (this.Tag as JArray);
            // Tag must hold a JArray; any other value, null or an empty array leaves the grid
            // empty, and OK then sends nothing and only re-enables itself.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                // Walks the array from last to first and appends each row, so the grid shows the
                // variables reversed: tokens A, B, C appear as rows C, B, A, and the list sent on
                // OK follows that grid order.
                for (int index = variableJArray.Count - 1; index >= 0; index--)
                {
                    string name = variableJArray[index].Value<String>("Name");
                    string dataType = variableJArray[index].Value<String>("DataType");
                    string ioType = variableJArray[index].Value<String>("IOType");
                    string qos = variableJArray[index].Value<String>("QoS");
                    // The interval is kept as text here; CheckVariableList turns it back into an
                    // int with int.TryParse before sending.
                    string interval = variableJArray[index].Value<String>("Interval");
                    Boolean history = variableJArray[index].Value<Boolean>("History");
                    Boolean opc = variableJArray[index].Value<Boolean>("OPC");
                    string description = variableJArray[index].Value<String>("Description");

                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    // The row holds a reference to the source token itself; CheckVariableList
                    // writes the edited values back into this same token, so the JArray in Tag is
                    // changed in place.
                    dataGridViewRow.Tag = variableJArray[index];

                    #region 设置变量名称
                    {
                        DataGridViewVariableNameBoxCell2 dataGridViewVariableNameBoxCell = new DataGridViewVariableNameBoxCell2();
                        dataGridViewVariableNameBoxCell.Value = name;
                        // Cells go in at fixed indexes 0 to 7 matching the column order;
                        // CheckVariableList reads each index with an as-cast to one specific cell
                        // type, so a different cell type at an index yields null there.
                        dataGridViewRow.Cells.Insert(0, dataGridViewVariableNameBoxCell);
                    }
                    #endregion

                    #region 设置数据类型
                    {
                        // Each row gets its own item list filled from the same data-type names
                        // fetched above.
                        DataGridViewComboBoxCell dataTypeComboBoxCell = new DataGridViewComboBoxCell();
                        if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                        {
                            foreach (JToken dataTypeJToken in dataTypeJArray)
                            {
                                string dataTypeName = dataTypeJToken.Value<String>("Name");
                                dataTypeComboBoxCell.Items.Add(dataTypeName);
                            }
                        }
                        dataTypeComboBoxCell.Value = dataType;
                        dataGridViewRow.Cells.Insert(1, dataTypeComboBoxCell);
                    }
                    #endregion

                    #region 设置读写类型
                    {
                        DataGridViewComboBoxCell ioTypeComboBoxCell = new DataGridViewComboBoxCell();
                        if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                        {
                            // A new table is built for every row, so no two rows share a
                            // DataTable, and none shares the one bound to the column and
                            // cbx_IOType.
                            DataTable ioTypeTable = new DataTable();
                            ioTypeTable.Columns.Add("Name");
                            ioTypeTable.Columns.Add("Value");

                            // 设置非排序表格当前行。
                            foreach (JToken ioTypeJToken in ioTypeJArray)
                            {
                                // 设置非排序列表格当前单元格数据类型的待加载值项。
                                {
                                    string ioTypeName = ioTypeJToken.Value<String>("Name");
                                    string ioTypeValue = ioTypeJToken.Value<String>("Value");

                                    DataRow ioTypeRow = ioTypeTable.NewRow();
                                    ioTypeRow["Name"] = ioTypeName;
                                    ioTypeRow["Value"] = ioTypeValue;
                                    ioTypeTable.Rows.Add(ioTypeRow);
                                }
                            }

                            ioTypeComboBoxCell.DisplayMember = "Name";
                            ioTypeComboBoxCell.ValueMember = "Value";
                            ioTypeComboBoxCell.DataSource = ioTypeTable;
                        }
                        // The cell stores the "Value" member, not the display name (under Mono it holds
                        // the Name; the IOType is read back through ChosenValue).
                        ioTypeComboBoxCell.Value = ioTypeComboBoxCell.ValueFor(ioType);
                        dataGridViewRow.Cells.Insert(2, ioTypeComboBoxCell);
                    }
                    #endregion

                    #region 设置服务质量
                    {
                        DataGridViewComboBoxCell qosComboBoxCell = new DataGridViewComboBoxCell();
                        if (qosJArray != null && qosJArray.Count > 0)
                        {
                            DataTable qosTable = new DataTable();
                            qosTable.Columns.Add("Name");
                            qosTable.Columns.Add("Value");

                            // 设置非排序表格当前行。
                            foreach (JToken qosJToken in qosJArray)
                            {
                                // 设置非排序列表格当前单元格数据类型的待加载值项。
                                {
                                    string qosName = qosJToken.Value<String>("Name");
                                    string qosValue = qosJToken.Value<String>("Value");

                                    DataRow qosRow = qosTable.NewRow();
                                    qosRow["Name"] = qosName;
                                    qosRow["Value"] = qosValue;
                                    qosTable.Rows.Add(qosRow);
                                }
                            }

                            qosComboBoxCell.DisplayMember = "Name";
                            qosComboBoxCell.ValueMember = "Value";
                            qosComboBoxCell.DataSource = qosTable;
                        }
                        // Same lookup as the IO-type cell: the stored QoS text passes through
                        // ValueFor before being set, and CheckVariableList reads it back with
                        // ChosenValue.
                        qosComboBoxCell.Value = qosComboBoxCell.ValueFor(qos);
                        dataGridViewRow.Cells.Insert(3, qosComboBoxCell);
                    }
                    #endregion

                    #region 设置读写间隔
                    {
                        DataGridViewIntegerBoxCell intervalComboBoxCell = new DataGridViewIntegerBoxCell();
                        // An empty or non-numeric interval is accepted here and only rejected when
                        // OK is pressed.
                        intervalComboBoxCell.Value = interval;
                        dataGridViewRow.Cells.Insert(4, intervalComboBoxCell);
                    }
                    #endregion

                    #region 设置历史
                    {
                        DataGridViewCheckBoxCell historyComboBoxCell = new DataGridViewCheckBoxCell();
                        historyComboBoxCell.Value = history;
                        dataGridViewRow.Cells.Insert(5, historyComboBoxCell);
                    }
                    #endregion

                    #region 设置OPC
                    {
                        DataGridViewCheckBoxCell opcComboBoxCell = new DataGridViewCheckBoxCell();
                        opcComboBoxCell.Value = opc;
                        dataGridViewRow.Cells.Insert(6, opcComboBoxCell);
                    }
                    #endregion
                    
                    #region 设置描述
                    {
                        DataGridViewTextBoxCell descriptionTextBoxCell = new DataGridViewTextBoxCell();
                        descriptionTextBoxCell.Value = description;
                        dataGridViewRow.Cells.Insert(7, descriptionTextBoxCell);
                    }
                    #endregion

                    // 设置行。
                    {
                        this.dataGridView.Rows.Add(dataGridViewRow);
                    }

                }
                
            }
            // 恢复表格加载。
            this.dataGridView.ResumeLayout(true);
            
            // 推入到界面堆栈。
            this.GUIStack.Push(this);
        }


        // 定义界面关闭方法。
        public void CloseUI()
        {
            // 界面关闭时事件。
            {
                // 弹出界面堆栈。
                this.GUIStack.Pop();
            }

            // 释放运行时资源，建议在窗体彻底关闭后设置为 null。
            this.ServerClient = null;
            this.GUIStack = null;
            this.LanguageHelper = null;
        }


        /// <summary>
        /// 创建后台线程的表格数据检查方法。
        /// </summary>
        /// <returns>返回检查后的表格数据。</returns>
        private JArray CheckVariableList()
        {
            // Validates the grid rows in display order, builds the array to send from them, and
            // shows one error box and returns null at the first invalid row.
            log.Debug("检查用户的输入的数据是否正确...");
            // Stays null when the grid has no rows; okBtn_Click treats null and an empty array
            // alike and sends nothing.
            JArray variableJArray = null;
            string errorString = null;
            // Every message is translated before any row is checked, so LanguageHelper must still
            // be set whenever OK is pressed.
            string messageTypeError = this.LanguageHelper.Translate("${MQTT.MessageType.Error}");
            string variableNameNullErrorString = this.LanguageHelper.Translate("${MQTT.GUI.Variable.NameNULL}");
            // Passed to String.Format with the variable name and the limit 30 as its two
            // arguments.
            string variableNameLengthTooLongErrorString = this.LanguageHelper.Translate("${MQTT.GUI.Variable.NameIsTooLong}");
            // Used for both the server-side and the local duplicate check, formatted with the
            // variable name as its only argument.
            string variableNameRepeatErrorString = this.LanguageHelper.Translate("${MQTT.GUI.Variable.NameRepeat}");
            string variableDataTypeNullErrorString = this.LanguageHelper.Translate("${MQTT.GUI.Variable.DataTypeNULL}");
            string variableIOTypeNullErrorString = this.LanguageHelper.Translate("${MQTT.GUI.Variable.IOTypeNULL}");
            string variableQoSNullErrorString = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.Variable.QoSNULL}");
            string variableIntervalNullErrorString = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.Variable.IntervalNULL}");
            string formatOfTheListErrorString = this.LanguageHelper.Translate("${MQTT.GUI.Variable.CountError}");
            
            // 当数据表格中有数据时。
            if (this.dataGridView.Rows != null && this.dataGridView.Rows.Count > 0)
            {
                // Counted once before the loop; rows are only read during the walk, never added or
                // removed.
                int originalRowCount = this.dataGridView.Rows.Count;
                variableJArray = new JArray();
                int rowIndex = 0;
                
                // 添加变量名称是否重复验证字典。
                Dictionary<String, JToken> variableCheckDict = new Dictionary<String, JToken>();
                // Names already accepted in this pass; the default string comparer is
                // case-sensitive, so "Temp" and "temp" are not duplicates here.
                Dictionary<String, Int32> variableCountDict = new Dictionary<String, Int32>();

                // 轮询表格的所有行。
                do
                {
                    // The do-while body runs at least once, which needs the enclosing Count > 0
                    // check; with no rows, Rows[0] would throw.
                    DataGridViewRow dataGridViewRow = this.dataGridView.Rows[rowIndex];
                    rowIndex++;

                    // 跳过新建行。
                    if (!dataGridViewRow.IsNewRow)
                    {
                        //  获得变量名称。
                        var variableNameCell = dataGridViewRow.Cells[0] as DataGridViewVariableNameBoxCell2;
                        var variableName = variableNameCell.Value as String;

                        //  获得数据类型。
                        var dataTypeCell = dataGridViewRow.Cells[1] as DataGridViewComboBoxCell;
                        var dataType = dataTypeCell.Value as String;
                        //  获得读写类型。
                        var ioTypeCell = dataGridViewRow.Cells[2] as DataGridViewComboBoxCell;
                        // IO type and QoS are read with ChosenValue rather than Value, matching
                        // how RenderUI stored them through ValueFor.
                        var ioType = ioTypeCell.ChosenValue() as String;
                        //  获得服务质量。
                        var qosCell = dataGridViewRow.Cells[3] as DataGridViewComboBoxCell;
                        var qos = qosCell.ChosenValue() as String;
                        //  获得读写间隔。
                        var intervalCell = dataGridViewRow.Cells[4] as DataGridViewIntegerBoxCell;
                        var intervalString = intervalCell.Value as String;
                        //  获得是否记录历史。
                        var historyCell = dataGridViewRow.Cells[5] as DataGridViewCheckBoxCell;
                        // Convert.ToBoolean turns a null cell value into false, so a check box
                        // that was never set counts as unchecked.
                        Boolean history = Convert.ToBoolean(historyCell.Value);
                        //  获得是否发布到OPC。
                        var opcCell = dataGridViewRow.Cells[6] as DataGridViewCheckBoxCell;
                        Boolean opc = Convert.ToBoolean(opcCell.Value);
                        //  获得备注描述。
                        var descriptionCell = dataGridViewRow.Cells[7] as DataGridViewTextBoxCell;
                        var description = descriptionCell.Value as String;

                        #region 数据检查
                        {
                            // 变量名称不允许为空引用、为 null 值。
                            if (variableName == null || variableName.Length < 1)
                            {
                                errorString = variableNameNullErrorString;
                                // break leaves the whole do-while, not just this row, so checking
                                // stops at the first invalid row and later rows are never
                                // examined.
                                break;
                            }
                            else
                            {
                                // A 31-character name fails here; exactly 30 characters passes.
                                if (variableName.Length > 30)
                                {
                                    errorString = String.Format(variableNameLengthTooLongErrorString, variableName, 30);
                                    break;
                                }

                                // 检查变量名称是否重复
                                {
                                    log.Debug("调用全局变量模块检查变量名称是否重复");

                                    // Defaults to false, so when only the Error callback runs the
                                    // name counts as not repeated on the server, and only the
                                    // local check below applies.
                                    bool repeat = false;

                                    JToken localVariableListRequestJToken = new JObject();
                                    localVariableListRequestJToken["Name"] = variableName; // 设置变量名称。
                                    // When the row came from Tag, its token's Id is sent as DataId
                                    // alongside the name; a row without a Tag sends the name
                                    // alone.
                                    JToken oldVariableJToken = dataGridViewRow.Tag as JToken;
                                    if (oldVariableJToken != null)
                                    {
                                        string oldId = oldVariableJToken.Value<String>("Id");
                                        localVariableListRequestJToken["DataId"] = oldId; // 设置创建任务的变量ID。
                                    }

                                    this.ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", localVariableListRequestJToken)
                                        .Success((System.Object repeatObject) =>
                                        {
                                            log.Debug("全局变量模块成功检查变量名称是否重复");
                                            // Expects the server to return a boxed Boolean; the
                                            // unboxing cast throws inside the callback for any
                                            // other type.
                                            repeat = (Boolean)repeatObject;
                                        })
                                        .Error((System.Exception ex) =>
                                        {
                                            log.Error(ex, "全局变量模块未能成功检查变量名称是否重复");
                                        })
                                        .Request();

                                    // 项重复。
                                    if (repeat)
                                    {
                                        errorString = String.Format(variableNameRepeatErrorString, variableName);
                                        break;
                                    }
                                    // The server check runs before this local one, so each row
                                    // makes one request even when its name already appeared
                                    // earlier in the grid.
                                    if (variableCountDict.ContainsKey(variableName))
                                    {
                                        errorString = String.Format(variableNameRepeatErrorString, variableName);
                                        break;
                                    }
                                    else
                                    {
                                        // 设置待验证的变量名称。
                                        variableCountDict.Add(variableName, 1);
                                    }
                                }
                            }

                            // 当数据类型为空引用、为 null 值的时候则弹出错误信息。
                            if (dataType == null || dataType.Length < 1)
                            {
                                // The checks run in a fixed order (name, data type, IO type, QoS,
                                // interval), so a row with several empty fields reports only the
                                // first one.
                                errorString = variableDataTypeNullErrorString;
                                break;
                            }

                            if (ioType == null || ioType.Length < 1)
                            {
                                errorString = variableIOTypeNullErrorString;
                                break;
                            }
                            if (qos == null || qos.Length < 1)
                            {
                                errorString = variableQoSNullErrorString;
                                break;
                            }
                            // An empty interval and an unparsable one below both report the same
                            // interval message.
                            if (intervalString == null || intervalString.Length < 1)
                            {
                                errorString = variableIntervalNullErrorString;
                                break;
                            }
                        }
                        #endregion
                        
                        // Anything that is not a whole number within Int32 range, for example
                        // "99999999999", is reported with the interval error.
                        int interval;
                        // int.TryParse with default styles accepts a leading sign and surrounding
                        // spaces, so " -5" parses to -5 and is accepted; no lower bound is
                        // checked.
                        if (!int.TryParse(intervalString, out interval))
                        {
                            errorString = variableIntervalNullErrorString;
                            break;
                        }

                        // 克隆对象必须有，因为没有的话无法提交数据到服务器告诉其要修改哪个编号的变量。
                        JToken variableJToken = dataGridViewRow.Tag as JToken;
                        // A row whose Tag is not a JToken passes validation but is left out of the
                        // returned array.
                        if (variableJToken != null)
                        {
                            variableJToken["Name"] = variableName;
                            variableJToken["DataType"] = dataType;
                            variableJToken["IOType"] = ioType;
                            variableJToken["QoS"] = qos;
                            // Written as an integer, although RenderUI read it from Tag as a
                            // string.
                            variableJToken["Interval"] = interval;
                            variableJToken["History"] = history;
                            variableJToken["OPC"] = opc;
                            variableJToken["Description"] = description;

                            variableJArray.Add(variableJToken);
                        }
                    }
                    // 遍历所有行结束。
                } while (rowIndex < originalRowCount);
            }

            log.Debug("检查完成");
            // Any error discards the partly built array: the user sees one message box and the
            // caller gets null.
            if (errorString != null && errorString.Length > 0)
            {
                MessageBox.Show(errorString, messageTypeError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // Null when the grid had no rows; otherwise an array that is empty when no row carried
            // a token in its Tag.
            return variableJArray;
        }


        /// <summary>
        /// 载入界面完成方法。
        /// </summary>
        /// <param name="sender">事件触发器。</param>
        /// <param name="e">包含事件数据的参数。</param>
        private void UpdateSytavikMQTTVariableListPageForm_Load(object sender, EventArgs e)
        {
            // 调用界面的载入渲染动作。
            this.RenderUI();
        }


        /// <summary>
        /// 关闭界面完成方法。
        /// </summary>
        /// <param name="sender">事件触发器。</param>
        /// <param name="e">包含事件数据的参数。</param>
        private void UpdateSytavikMQTTVariableListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 调用界面的关闭渲染动作。
            this.CloseUI();
        }

        /// <summary>
        /// 取消按钮点击事件。
        /// </summary>
        /// <param name="sender">事件触发器。</param>
        /// <param name="e">包含事件数据的参数。</param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 确定按钮点击事件。
        /// </summary>
        /// <param name="sender">事件触发器。</param>
        /// <param name="e">包含事件数据的参数。</param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改远星MQTT变量的按钮点击事件...");
            // The flag stays set while the update request is in flight, so a second click cannot
            // start another update. It is cleared only when nothing is sent.
            if (!this.ShieldEvent)
            {
                // 屏蔽事件。
                this.ShieldEvent = true;

                // 检查用户的输入变量内容是否符合要求。
                JArray variableJArray = this.CheckVariableList();
                // Null (failed validation or no rows) and an empty array both reach the else
                // branch, which clears the flag so the user can correct the input and click again.
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    log.Debug("调用异步任务模块修改远星MQTT变量列表");
                    // The thread uses these locals instead of the fields, since CloseUI sets the
                    // fields to null when the form closes.
                    IEventServerClient serverClient = this.ServerClient;
                    IGUIStack guiStack = this.GUIStack;
                    // The request runs on a new thread so the UI thread is not held while it
                    // waits; the form stays open with ShieldEvent set until the thread finishes.
                    new Thread(new ThreadStart(() =>
                    {
                        serverClient.CreateRequest("/Actuator/MQTT/Sytavik/UpdateVariableList", variableJArray)
                            .Success((System.Object _) =>
                            {
                                log.Debug("异步任务模块成功修改远星MQTT变量列表");
                            })
                            .Error((System.Exception ex) =>
                            {
                                log.Error(ex, "异步任务模块未能成功修改远星MQTT变量列表");
                            })
                            .Request();

                        // Close must run on the UI thread, so it is marshalled through the root
                        // GUI's Invoke; it runs after Request returns whichever callback was
                        // called, so the form closes even when the update failed.
                        guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            this.Close();
                        }));

                    })).Start();
                }
                else
                {
                    // 取消事件屏蔽。
                    this.ShieldEvent = false;
                }
            }
            log.Debug("事件完成");
        }


        /// <summary>
        /// 表格-重绘行完成事件。
        /// </summary>
        /// <param name="sender">事件触发器。</param>
        /// <param name="e">表格行绘制结束后发生的事件委托。包含与此事件相关的数据。</param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Paints a 1-based row number centred in the row header: RowIndex 0 draws "1",
            // RowIndex 9 draws "10".
            DataGridView dataGridView = sender as DataGridView;
            String rowIndex = (e.RowIndex + 1).ToString();
            StringFormat centerVerticalFormat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // The rectangle spans only the header width from the row's left edge, so the number
            // sits in the header and not over the first cell.
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIndex, this.Font, SystemBrushes.ControlText, rectangle, centerVerticalFormat);
        }

        private void cbx_IOType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every row is overwritten with the selected "Value" (under Mono its Name), including
            // rows the user set by hand.
            foreach (DataGridViewRow dataGridViewRow in this.dataGridView.Rows)
            {
                    // SelectedValue comes from the table bound to cbx_IOType; ValueFor converts it
                    // for each row's cell, which is bound to its own table copy.
                    dataGridViewRow.Cells[2].Value = ((DataGridViewComboBoxCell)dataGridViewRow.Cells[2]).ValueFor(this.cbx_IOType.SelectedValue);
            }
        }

        /// <summary>
        /// Like the IO-type handler, this overwrites the QoS cell of every row, including values
        /// the user set by hand.
        /// </summary>
        private void cbx_Qos_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dataGridViewRow in this.dataGridView.Rows)
            {
                    dataGridViewRow.Cells[3].Value = ((DataGridViewComboBoxCell)dataGridViewRow.Cells[3]).ValueFor(this.cbx_Qos.SelectedValue);
            }
        }

        /// <summary>
        /// Fires on each keystroke and copies the raw text, including an empty string after the box
        /// is cleared, into every interval cell; empty or unparsable text is rejected only by
        /// CheckVariableList on OK.
        /// </summary>
        private void tbx_Interval_TextChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dataGridViewRow in this.dataGridView.Rows)
            {
                    dataGridViewRow.Cells[4].Value = this.tbx_Interval.Text;
            }
        }

        /// <summary>
        /// Sets every row's history flag to the box's state; earlier per-row values are not kept,
        /// so toggling twice leaves all rows equal instead of restoring them.
        /// </summary>
        private void Checkbox_History_CheckedChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dataGridViewRow in this.dataGridView.Rows)
            {
                   dataGridViewRow.Cells[5].Value = this.Checkbox_History.Checked;
            }
        }

        /// <summary>
        /// Same as the history handler for the OPC column: every row gets the box's current state.
        /// </summary>
        private void checkBox_opc_CheckedChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dataGridViewRow in this.dataGridView.Rows)
            {
                    dataGridViewRow.Cells[6].Value = this.checkBox_opc.Checked;
            }
        }

        /// <summary>
        /// Handled = true drops the key, so a minus sign or any other character cannot be typed;
        /// text that reaches the box without a key press still goes through TextChanged and is
        /// checked by int.TryParse on OK.
        /// </summary>
        private void tbx_Interval_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar >= 48 && e.KeyChar <= 57) || e.KeyChar == 8)
                e.Handled = false;//可以输入数字和退格键
            else
                e.Handled = true;//其他的消息都舍去
        }
    }
}
