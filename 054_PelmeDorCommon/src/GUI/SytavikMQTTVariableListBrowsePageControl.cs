/*
 * Lists the MQTT variables of the item in the control's Tag in a read-only eight-column grid, and
 * opens a detail dialog on double-click. RenderUI fetches the variable list by the item's "Id".
 * For each variable it makes two more lookups that turn the stored I/O type and QoS values into
 * display names, keeping the raw values when a lookup returns nothing. The double-click handler
 * shows the dialog modally over the top of GUIStack and re-renders afterwards, so the grid is
 * reloaded once the dialog closes. Row headers carry 1-based numbers, and CloseUI drops the
 * injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using System.Drawing;
using System.ComponentModel;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "SytavikMQTTVariableListBrowsePageControl", Type = typeof(SytavikMQTTVariableListBrowsePageControl))]
    public class SytavikMQTTVariableListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// A single logger is shared by all instances; each server call logs its start, its success
        /// or its failure.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 应用会话
        /// </summary>
        [AppResource]
        public IAppSession AppSession = null;
        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;
        /// <summary>
        /// 语言帮助器
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        /// <summary>
        /// 图形用户接口堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        /// <summary>
        /// InitializeComponent never assigns this, so the null check in Dispose skips it.
        /// </summary>
        private IContainer components = null;
        private DataGridView dataGridView;
        /// <summary>
        /// Columns are added in this order, and RenderUI inserts cells at indexes 0 to 7 in the
        /// same order; changing one side without the other shifts values into the wrong columns.
        /// </summary>
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn DataTypeColumn;
        private DataGridViewTextBoxColumn IOTypeColumn;
        private DataGridViewTextBoxColumn QoSColumn;
        private DataGridViewTextBoxColumn IntervalColumn;
        private DataGridViewTextBoxColumn HistoryColumn;
        private DataGridViewTextBoxColumn OPCColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SytavikMQTTVariableListBrowsePageControl()
        {
            // This builds the grid and wires the double-click and row-paint handlers; the injected
            // fields are still null here.
            InitializeComponent();
        }

        /// <summary>
        /// 单元格双击处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The clicked row and cell are not consulted: the dialog always receives the page's
            // own Tag, and nothing happens if that Tag is not a JToken.
            JToken tag = this.Tag as JToken;
            if (tag != null)
            {
                // The dialog is obtained from the session by bean name rather than constructed
                // here.
                SytavikMQTTVariableListBrowsePageForm doubleClickForm = AppSession.GetAppBean("SytavikMQTTVariableListBrowsePageForm").GetValue<SytavikMQTTVariableListBrowsePageForm>();
                doubleClickForm.Tag = tag;
                // ShowDialog blocks until the dialog closes, with the top of GUIStack as owner;
                // only then does RenderUI reload the grid from the server.
                doubleClickForm.ShowDialog(this.GUIStack.Peek());
                RenderUI();
            }
        }

        /// <summary>
        /// 数据行绘制处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            // Numbering is 1-based, so RowIndex 2 prints "3", drawn centred within the row-header
            // width only.
            string rowNumber = (e.RowIndex + 1).ToString();
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dgv.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowNumber, this.Font, SystemBrushes.ControlText, rectangle, sf);
        }

        /// <summary>
        /// 渲染图形用户接口
        /// </summary>
        public void RenderUI()
        {
            // These are the Yes and No labels for the two boolean columns, translated once per
            // render.
            string yesStr = LanguageHelper.Translate("${MQTT.GUI.Variable.Yes}");
            string noStr = LanguageHelper.Translate("${MQTT.GUI.Variable.No}");

            // Layout is suspended for the rebuild and resumed at the end. Both calls sit outside
            // the Tag check, so every suspend is matched even when no rows are added.
            dataGridView.SuspendLayout();
            dataGridView.Rows.Clear();
            JToken tag = this.Tag as JToken;
            if (tag != null)
            {
                string sytavikId = tag.Value<string>("Id");
                log.Debug("调用数据库模块获取远航MQTT变量列表");
                JArray variableJArray = null;
                // The array is read after Request() returns, so rows appear only if Success has
                // already run; a failed request only logs and leaves the grid empty.
                ServerClient.CreateRequest("/MQTT/Sytavik/GetVariableList", sytavikId)
                .Success((variableListObject) =>
                {
                    log.Debug("数据库模块成功获取远航MQTT变量列表");
                    variableJArray = variableListObject as JArray;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取远航MQTT变量列表");
                }).Request();
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    foreach (JToken variableJToken in variableJArray)
                    {
                        string name = variableJToken.Value<string>("Name");
                        string dataType = variableJToken.Value<string>("DataType");
                        string ioType = variableJToken.Value<string>("IOType");
                        string qos = variableJToken.Value<string>("QoS");
                        string interval = variableJToken.Value<string>("Interval");
                        // History and OPC are read as booleans and shown as the translated Yes or
                        // No labels.
                        bool history = variableJToken.Value<bool>("History");
                        bool opc = variableJToken.Value<bool>("OPC");
                        string description = variableJToken.Value<string>("Description");
                        // Display names start as the raw values, so an empty or failed lookup
                        // still shows something: an I/O type whose lookup errors is shown as its
                        // stored value.
                        string ioTypeName = ioType;
                        string qosName = qos;

                        log.Debug("调用配置模块获取MQTT读写类型");
                        JToken ioTypeJToken = null;
                        // Each variable needs two lookups, so N variables cost 1 + 2N requests;
                        // for example, 10 variables make 21 calls, each finished before its row is
                        // added.
                        ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeByValue", ioType)
                        .Success((ioTypeObject) =>
                        {
                            log.Debug("配置模块成功获取MQTT读写类型");
                            ioTypeJToken = ioTypeObject as JToken;
                        }).Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取MQTT读写类型");
                        }).Request();
                        if (ioTypeJToken != null)
                        {
                            // If a lookup returns a token with no "Name", the raw value is
                            // replaced with null and the cell shows blank.
                            ioTypeName = ioTypeJToken.Value<string>("Name");
                        }

                        log.Debug("调用配置模块获取MQTT服务质量");
                        JToken qosJToken = null;
                        ServerClient.CreateRequest("/Config/MQTT/GetQoSByValue", qos)
                        .Success((qosObject) =>
                        {
                            log.Debug("配置模块成功获取MQTT服务质量");
                            qosJToken = qosObject as JToken;
                        }).Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取MQTT服务质量");
                        }).Request();
                        if (qosJToken != null)
                        {
                            qosName = qosJToken.Value<string>("Name");
                        }

                        // Cells are inserted at fixed indexes that match the column order set in
                        // InitializeComponent.
                        DataGridViewRow dataGridViewRow = new DataGridViewRow();
                        DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                        nameCell.Value = name;
                        dataGridViewRow.Cells.Insert(0, nameCell);
                        DataGridViewTextBoxCell dataTypeCell = new DataGridViewTextBoxCell();
                        dataTypeCell.Value = dataType;
                        dataGridViewRow.Cells.Insert(1, dataTypeCell);
                        DataGridViewTextBoxCell ioTypeCell = new DataGridViewTextBoxCell();
                        ioTypeCell.Value = ioTypeName;
                        dataGridViewRow.Cells.Insert(2, ioTypeCell);
                        DataGridViewTextBoxCell qosCell = new DataGridViewTextBoxCell();
                        qosCell.Value = qosName;
                        dataGridViewRow.Cells.Insert(3, qosCell);
                        DataGridViewTextBoxCell intervalCell = new DataGridViewTextBoxCell();
                        intervalCell.Value = interval;
                        dataGridViewRow.Cells.Insert(4, intervalCell);
                        DataGridViewTextBoxCell historyCell = new DataGridViewTextBoxCell();
                        // True shows yesStr and false shows noStr; the OPC cell below follows the
                        // same rule.
                        if (history)
                        {
                            historyCell.Value = yesStr;
                        }
                        else
                        {
                            historyCell.Value = noStr;
                        }
                        dataGridViewRow.Cells.Insert(5, historyCell);
                        DataGridViewTextBoxCell opcCell = new DataGridViewTextBoxCell();
                        if (opc)
                        {
                            opcCell.Value = yesStr;
                        }
                        else
                        {
                            opcCell.Value = noStr;
                        }
                        dataGridViewRow.Cells.Insert(6, opcCell);
                        DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                        descriptionCell.Value = description;
                        dataGridViewRow.Cells.Insert(7, descriptionCell);

                        dataGridView.Rows.Add(dataGridViewRow);
                    }
                }
            }
            // ResumeLayout(true) lays out the grid once after all rows are in, rather than after
            // each added row.
            dataGridView.ResumeLayout(true);
        }

        /// <summary>
        /// 关闭图形用户接口
        /// </summary>
        public void CloseUI()
        {
            // After this, both RenderUI and the double-click handler would throw on the null
            // references, so neither may run once the page is closed.
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// 清除所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // As in the topic page, the container is released only on disposing calls, and the
            // base class then disposes the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SytavikMQTTVariableListBrowsePageControl));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QoSColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IntervalColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HistoryColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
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
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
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
            // QoSColumn
            // 
            resources.ApplyResources(this.QoSColumn, "QoSColumn");
            this.QoSColumn.Name = "QoSColumn";
            this.QoSColumn.ReadOnly = true;
            // 
            // IntervalColumn
            // 
            resources.ApplyResources(this.IntervalColumn, "IntervalColumn");
            this.IntervalColumn.Name = "IntervalColumn";
            this.IntervalColumn.ReadOnly = true;
            // 
            // HistoryColumn
            // 
            resources.ApplyResources(this.HistoryColumn, "HistoryColumn");
            this.HistoryColumn.Name = "HistoryColumn";
            this.HistoryColumn.ReadOnly = true;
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
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Name = "SytavikMQTTVariableListBrowsePageControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
