/*
 * Loads a list of MQTT system variables into an editable grid and sends the whole edited list back
 * as one update request. On Load, RenderUI fetches the QoS choices and the variables for the Id
 * carried in the form's Tag through ServerClient. It builds one row per variable, keeps the source
 * JToken in row.Tag, and pushes the form onto GUIStack. The controls above the grid each copy one
 * value into a column of every row. OK runs CheckVariableList, which validates each row and writes
 * it back into its JToken, then sends the list on a worker thread and closes the form on the UI
 * thread. FormClosing runs CloseUI, which pops the stack and drops the resource references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 更新MQTT系统变量列表的窗体
    /// </summary>
    [AppUI(Name = "UpdateSytavikMQTTSystemVariableListPageForm", Type = typeof(UpdateSytavikMQTTSystemVariableListPageForm))]
    public class UpdateSytavikMQTTSystemVariableListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Keeps the base creation parameters and ORs one extra extended-style bit into them each
        /// time the window handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 避免双击造成触发两次
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 事件服务器通讯端
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// GUI栈
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 多语言序列解译器
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdateSytavikMQTTSystemVariableListPageForm()
        {
            // Adds the grid columns in the order Name, Enable, DataType, QoS, Interval, History,
            // OPC, Description; every Cells[n] index in this class and every Insert position in
            // RenderUI depends on that order.
            InitializeComponent();
        }

        #region <Public Function>

        /// <summary>
        /// 渲染GUI
        /// </summary>
        public void RenderUI()
        {
            // Clearing first makes a repeat render replace the rows instead of appending to them;
            // layout stays suspended until every row has been added.
            this.dataGridView.SuspendLayout();
            this.dataGridView.Rows.Clear();
            log.Debug("调用配置模块获取MQTT服务质量");
            JArray qosJArray = null;
            // qosJArray is set only inside the Success callback and is read as soon as Request()
            // returns; if it is still null or empty there, the QoS column and combo box get no
            // data source.
            ServerClient.CreateRequest("/Config/MQTT/GetAllQosList", null)
                .Success((qosListObject) =>
                {
                    log.Debug("配置模块成功获取MQTT服务质量");
                    qosJArray = qosListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MQTT服务质量");
                })
                .Request();
            if (qosJArray != null && qosJArray.Count > 0)
            {
                // One DataTable serves both the QoS column and the header combo box: the Name
                // column is shown and the Value column is stored, so an item
                // {"Name":"A","Value":"1"} displays "A" and yields "1".
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("Name");
                dataTable.Columns.Add("Value");
                foreach (var item in qosJArray)
                {
                    string itemName = item.Value<string>("Name");
                    string itemValue = item.Value<string>("Value");
                    DataRow row = dataTable.NewRow();
                    row["Name"] = itemName;
                    row["Value"] = itemValue;
                    dataTable.Rows.Add(row);
                }
                this.QoSColumn.DisplayMember = "Name";
                this.QoSColumn.ValueMember = "Value";
                this.QoSColumn.DataSource = dataTable;
                this.cbx_Qos.DisplayMember = "Name";
                this.cbx_Qos.ValueMember = "Value";
                this.cbx_Qos.DataSource = dataTable;
                // The grid was cleared above and rows are only added further down, so any
                // SelectedIndexChanged raised here changes no rows; loaded rows keep their own
                // QoS.
                this.cbx_Qos.SelectedIndex = 0;
            }
            //检查是否附带了TAG参数
            if (this.Tag is JToken parameterParam)
            {
                string parentId = parameterParam.Value<string>("Id");
                log.Debug("调用数据库模块获取云帆MQTT系统变量列表");
                JArray variableJArray = null;
                // The variable list is requested by the "Id" of the Tag token, which okBtn_Click
                // later sends back as "ParentId".
                ServerClient.CreateRequest("/MQTT/Sytavik/System/GetVariableList", parentId)
                    .Success((variableListObject) =>
                    {
                        log.Debug("数据库模块成功获取云帆MQTT系统变量列表");
                        variableJArray = variableListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取云帆MQTT系统变量列表");
                    })
                    .Request();
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    foreach (var item in variableJArray)
                    {
                        string Name = item.Value<string>("Name");
                        bool Enable = item.Value<bool>("Enable");
                        string DataType = item.Value<string>("DataType");
                        string QoS = item.Value<string>("QoS");
                        string Interval = item.Value<string>("Interval");
                        bool History = item.Value<bool>("History");
                        bool OPC = item.Value<bool>("OPC");
                        string Description = item.Value<string>("Description");
                        // The row keeps the source JToken in its Tag so that CheckVariableList can
                        // update that same object. Cells are inserted at positions 0 to 7 to match
                        // the column order.
                        DataGridViewRow row = new DataGridViewRow();
                        row.Tag = item;
                        DataGridViewTextBoxCell NameCell = new DataGridViewTextBoxCell();
                        NameCell.Value = Name;
                        row.Cells.Insert(0, NameCell);
                        DataGridViewCheckBoxCell EnableCell = new DataGridViewCheckBoxCell();
                        EnableCell.Value = Enable;
                        row.Cells.Insert(1, EnableCell);
                        DataGridViewTextBoxCell DataTypeCell = new DataGridViewTextBoxCell();
                        DataTypeCell.Value = DataType;
                        row.Cells.Insert(2, DataTypeCell);
                        DataGridViewComboBoxCell QoSCell = new DataGridViewComboBoxCell();
                        // Each row gets its own DataTable built from qosJArray rather than sharing
                        // the column's table; without QoS data the cell has no items to pick from.
                        if (qosJArray != null && qosJArray.Count > 0)
                        {
                            DataTable dataTable = new DataTable();
                            dataTable.Columns.Add("Name");
                            dataTable.Columns.Add("Value");
                            foreach (var qosItem in qosJArray)
                            {
                                string itemName = qosItem.Value<string>("Name");
                                string itemValue = qosItem.Value<string>("Value");
                                DataRow datarow = dataTable.NewRow();
                                datarow["Name"] = itemName;
                                datarow["Value"] = itemValue;
                                dataTable.Rows.Add(datarow);
                            }
                            QoSCell.DisplayMember = "Name";
                            QoSCell.ValueMember = "Value";
                            QoSCell.DataSource = dataTable;
                        }
                        // Value is assigned after DataSource so it can be matched against the
                        // "Value" column (under Mono the cell holds its Name; the QoS is read back
                        // through ChosenValue).
                        QoSCell.Value = QoSCell.ValueFor(QoS);
                        row.Cells.Insert(3, QoSCell);
                        DataGridViewIntegerBoxCell IntervalCell = new DataGridViewIntegerBoxCell();
                        // Interval is stored as the string from the JSON; CheckVariableList reads
                        // it back with "as string" and parses it to an int.
                        IntervalCell.Value = Interval;
                        row.Cells.Insert(4, IntervalCell);
                        DataGridViewCheckBoxCell HistoryCell = new DataGridViewCheckBoxCell();
                        HistoryCell.Value = History;
                        row.Cells.Insert(5, HistoryCell);
                        DataGridViewCheckBoxCell OpcCell = new DataGridViewCheckBoxCell();
                        OpcCell.Value = OPC;
                        row.Cells.Insert(6, OpcCell);
                        DataGridViewTextBoxCell DescriptionCell = new DataGridViewTextBoxCell();
                        DescriptionCell.Value = Description;
                        row.Cells.Insert(7, DescriptionCell);
                        this.dataGridView.Rows.Add(row);
                    }
                }
            }
            this.dataGridView.ResumeLayout();
            // Pushed only after the rows are filled; CloseUI pops it, so each render is expected
            // to pair with one close.
            this.GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭GUI
        /// </summary>
        public void CloseUI()
        {
            // After this the three resource fields are null, so RenderUI, CheckVariableList and
            // okBtn_Click must not run on this instance again.
            this.GUIStack.Pop();
            this.ServerClient = null;
            this.GUIStack = null;
            this.LanguageHelper = null;
        }

        #endregion

        #region <Private Function>

        /// <summary>
        /// 检查用户输入的变量列表内容是否正确
        /// </summary>
        private JArray CheckVariableList()
        {
            // Reads every grid row by fixed cell index, validates QoS and Interval, and on success
            // overwrites the row's Tag token and collects it. It returns null with no message when
            // the grid has no rows, null after an error box at the first invalid row, and
            // otherwise the collected tokens, which is an empty array if no row carries a JToken
            // Tag.
            log.Debug("检查用户的输入的数据是否正确...");
            JArray variableJArray = null;
            string messageContent = null;
            string MessageTitle = LanguageHelper.Translate("${MQTT.MessageType.Error}");
            string QoSEmptyMessage = LanguageHelper.Translate("${MQTT.GUI.Sytavik.Variable.QoSNULL}");
            string IntervalEmptyMessage = LanguageHelper.Translate("${MQTT.GUI.Sytavik.Variable.IntervalNULL}");
            if (this.dataGridView.Rows != null && this.dataGridView.Rows.Count > 0)
            {
                int rowSize = this.dataGridView.Rows.Count;
                variableJArray = new JArray();
                int i = 0;
                // A do-while is safe here only because the enclosing check guarantees at least one
                // row.
                do
                {
                    DataGridViewRow item = this.dataGridView.Rows[i++];
                    if (!item.IsNewRow)
                    {
                        // Rows whose Tag is not a JToken are skipped silently and are not part of
                        // the result.
                        if (item.Tag is JToken variableParam)
                        {
                            //读取用户填写的数据
                            DataGridViewTextBoxCell NameCell = item.Cells[0] as DataGridViewTextBoxCell;
                            string Name = NameCell.Value as string;
                            DataGridViewCheckBoxCell EnbaleCell = item.Cells[1] as DataGridViewCheckBoxCell;
                            bool Enable = Convert.ToBoolean(EnbaleCell.Value);
                            DataGridViewTextBoxCell DataTypeCell = item.Cells[2] as DataGridViewTextBoxCell;
                            string DataType = DataTypeCell.Value as string;
                            DataGridViewComboBoxCell QoSCell = item.Cells[3] as DataGridViewComboBoxCell;
                            string QoS = QoSCell.ChosenValue() as string;
                            DataGridViewIntegerBoxCell IntervalCell = item.Cells[4] as DataGridViewIntegerBoxCell;
                            string Interval = IntervalCell.Value as string;
                            DataGridViewCheckBoxCell HistoryCell = item.Cells[5] as DataGridViewCheckBoxCell;
                            bool History = Convert.ToBoolean(HistoryCell.Value);
                            DataGridViewCheckBoxCell OPCCell = item.Cells[6] as DataGridViewCheckBoxCell;
                            bool OPC = Convert.ToBoolean(OPCCell.Value);
                            DataGridViewTextBoxCell DescriptionCell = item.Cells[7] as DataGridViewTextBoxCell;
                            string Description = DescriptionCell.Value as string;
                            //检查数据的合法性
                            if (QoS == null || QoS.Length < 1)
                            {
                                messageContent = QoSEmptyMessage;
                                break;
                            }
                            if (Interval == null || Interval.Length < 1)
                            {
                                messageContent = IntervalEmptyMessage;
                                break;
                            }
                            int _Interval;
                            // An unparseable interval reuses the empty-interval message. "0050"
                            // parses to 50 and is stored as a number, while "12a" fails here.
                            if (!int.TryParse(Interval, out _Interval))
                            {
                                messageContent = IntervalEmptyMessage;
                                break;
                            }
                            //修改原数据内容
                            variableParam["Name"] = Name;
                            variableParam["Enable"] = Enable;
                            variableParam["DataType"] = DataType;
                            variableParam["QoS"] = QoS;
                            variableParam["Interval"] = _Interval;
                            variableParam["History"] = History;
                            variableParam["OPC"] = OPC;
                            variableParam["Description"] = Description;
                            //将原数据添加到变量列表JArray中
                            variableJArray.Add(variableParam);
                        }
                    }
                }
                while (i < rowSize);
            }
            log.Debug("检查完成");
            // Only a failed check sets messageContent; the box is shown after the loop so that at
            // most one error appears per click.
            if (messageContent != null && messageContent.Length > 0)
            {
                MessageBox.Show(messageContent, MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return variableJArray;
        }

        /// <summary>
        /// 窗体加载完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateSytavikMQTTSystemVariableListPageForm_Load(object sender, EventArgs e)
        {
            // Loading renders immediately, so Tag and the resource fields must be set before the
            // form is shown.
            this.RenderUI();
        }

        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateSytavikMQTTSystemVariableListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every way of closing, including Cancel and the close queued after a successful send,
            // passes through here and pops GUIStack.
            this.CloseUI();
        }

        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Discards the edits; the Tag tokens are only changed by CheckVariableList, which
            // Cancel never calls.
            this.Close();
        }

        /// <summary>
        /// 确认按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改云帆MQTT系统变量的按钮点击事件...");
            if (!ShieldEvent)
            {
                // Guards against a second click; it stays set once the update has been sent.
                ShieldEvent = true;
                //检查是否附带了TAG参数
                if (this.Tag is JToken parameterParam)
                {
                    // Tag is read again here, so it must still be the same token RenderUI used.
                    string parentId = parameterParam.Value<string>("Id");
                    JArray variableJArray = CheckVariableList();
                    // Both a validation error (null) and a list with no tagged rows (count 0) fall
                    // through to reset ShieldEvent without sending.
                    if (variableJArray != null && variableJArray.Count > 0)
                    {
                        JToken updateVariableListParam = new JObject();
                        updateVariableListParam["ParentId"] = parentId;
                        updateVariableListParam["VariableList"] = variableJArray;
                        log.Debug("调用异步任务模块修改云帆MQTT系统变量列表");
                        // Copied into locals because the Close queued below runs CloseUI, which
                        // nulls the fields; the worker thread keeps its own references.
                        var serverClient = ServerClient;
                        var guiStack = GUIStack;
                        // The request runs off the UI thread so the form stays responsive while
                        // the update is sent.
                        new Thread(() =>
                        {
                            serverClient.CreateRequest("/Actuator/MQTT/Sytavik/System/UpdateVariableList", updateVariableListParam)
                                .Success((_) =>
                                {
                                    log.Debug("异步任务模块成功修改云帆MQTT系统变量列表");
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功修改云帆MQTT系统变量列表");
                                })
                                .Request();
                            // Close is queued after Request() returns, whichever callback ran, and
                            // Invoke runs it on the thread that owns RootGUI rather than on this
                            // worker.
                            guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                this.Close();
                            }));
                        }).Start();
                        log.Debug("事件完成");
                        return;
                    }
                }
                // Reached when there is no Tag or nothing valid to send, so the user can fix the
                // input and click OK again.
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 绘画RowIndex事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            // Row numbers are 1-based: RowIndex 0 is drawn as "1".
            string index = (e.RowIndex + 1).ToString();
            StringFormat stringFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };
            // The text box spans the row-header width at the row's height, so the number is
            // centred in the header cell and not in the data area.
            Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(index, this.Font, SystemBrushes.ControlText, headerBounds, stringFormat);
        }
        private void checkbox_Enable_CheckedChanged(object sender, EventArgs e)
        {
            // AllowUserToAddRows is false, so this loop only touches loaded rows; every row's
            // Enable cell takes the header checkbox value.
            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                row.Cells[1].Value = this.checkBox_Enable.Checked;
            }
        }

        private void cbx_Qos_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes the selected "Value" string (under Mono its name, read back through ChosenValue)
            // into every row's QoS cell.
            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                row.Cells[3].Value = ((DataGridViewComboBoxCell)row.Cells[3]).ValueFor(this.cbx_Qos.SelectedValue);
            }
        }

        private void tbx_Interval_TextChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                // The raw text is copied into every row, so clearing the box leaves every interval
                // empty and CheckVariableList then rejects the first tagged row.
                row.Cells[4].Value = this.tbx_Interval.Text;
            }
        }

        private void Checkbox_History_CheckedChanged(object sender, EventArgs e)
        {
            // Sets the History cell of every row to the header checkbox state, overwriting values
            // edited row by row.
            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                row.Cells[5].Value = this.Checkbox_History.Checked;
            }
        }

        private void checkBox_opc_CheckedChanged(object sender, EventArgs e)
        {
            // Sets the OPC cell of every row to the header checkbox state, overwriting values
            // edited row by row.
            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                row.Cells[6].Value = this.checkBox_opc.Checked;
            }
        }


        private void tbx_Interval_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets only the characters '0' to '9' and backspace through as typed keys; this
            // filters keystrokes only, and CheckVariableList still parses each interval before
            // anything is sent.
            if ((e.KeyChar >= 48) && (e.KeyChar <= 57) || e.KeyChar == 8) e.Handled = false;
            else e.Handled = true;
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.OneClickDataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn EnableColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataTypeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn QoSColumn;
        private System.Windows.Forms.DataGridViewIntegerBoxColumn IntervalColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn HistoryColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn OPCColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
        private System.Windows.Forms.CheckBox checkBox_Enable;
        private System.Windows.Forms.TextBox tbx_Interval;
        private System.Windows.Forms.CheckBox checkBox_opc;
        private System.Windows.Forms.CheckBox Checkbox_History;
        private System.Windows.Forms.ComboBox cbx_Qos;
        private ExtenedTableLayoutPanel extenedTableLayoutPanel1;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when it was created; base.Dispose still runs on either
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and texts come from the form's resource file through ApplyResources.
        /// The event handlers are wired here, so renaming a handler means updating these lines. The
        /// Name and DataType columns are read-only, so CheckVariableList writes their loaded values
        /// back unchanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateSytavikMQTTSystemVariableListPageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.OneClickDataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EnableColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QoSColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.IntervalColumn = new System.Windows.Forms.DataGridViewIntegerBoxColumn();
            this.HistoryColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.extenedTableLayoutPanel1 = new ExtenedTableLayoutPanel();
            this.cbx_Qos = new System.Windows.Forms.ComboBox();
            this.Checkbox_History = new System.Windows.Forms.CheckBox();
            this.checkBox_opc = new System.Windows.Forms.CheckBox();
            this.tbx_Interval = new System.Windows.Forms.TextBox();
            this.checkBox_Enable = new System.Windows.Forms.CheckBox();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.extenedTableLayoutPanel1.SuspendLayout();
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
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.EnableColumn,
            this.DataTypeColumn,
            this.QoSColumn,
            this.IntervalColumn,
            this.HistoryColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // EnableColumn
            // 
            resources.ApplyResources(this.EnableColumn, "EnableColumn");
            this.EnableColumn.Name = "EnableColumn";
            // 
            // DataTypeColumn
            // 
            resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
            this.DataTypeColumn.Name = "DataTypeColumn";
            this.DataTypeColumn.ReadOnly = true;
            this.DataTypeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DataTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // QoSColumn
            // 
            resources.ApplyResources(this.QoSColumn, "QoSColumn");
            this.QoSColumn.Name = "QoSColumn";
            // 
            // IntervalColumn
            // 
            resources.ApplyResources(this.IntervalColumn, "IntervalColumn");
            this.IntervalColumn.Name = "IntervalColumn";
            // 
            // HistoryColumn
            // 
            resources.ApplyResources(this.HistoryColumn, "HistoryColumn");
            this.HistoryColumn.Name = "HistoryColumn";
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
            this.DescriptionColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // extenedTableLayoutPanel1
            // 
            resources.ApplyResources(this.extenedTableLayoutPanel1, "extenedTableLayoutPanel1");
            this.extenedTableLayoutPanel1.Controls.Add(this.cbx_Qos, 3, 0);
            this.extenedTableLayoutPanel1.Controls.Add(this.Checkbox_History, 7, 0);
            this.extenedTableLayoutPanel1.Controls.Add(this.checkBox_opc, 8, 0);
            this.extenedTableLayoutPanel1.Controls.Add(this.tbx_Interval, 5, 0);
            this.extenedTableLayoutPanel1.Controls.Add(this.checkBox_Enable, 1, 0);
            this.extenedTableLayoutPanel1.Name = "extenedTableLayoutPanel1";
            this.extenedTableLayoutPanel1.Opacity = 0;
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
            // checkBox_Enable
            // 
            resources.ApplyResources(this.checkBox_Enable, "checkBox_Enable");
            this.checkBox_Enable.Name = "checkBox_Enable";
            this.checkBox_Enable.UseVisualStyleBackColor = true;
            this.checkBox_Enable.CheckedChanged += new System.EventHandler(this.checkbox_Enable_CheckedChanged);
            // 
            // UpdateSytavikMQTTSystemVariableListPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.extenedTableLayoutPanel1);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonPanel);
            this.Name = "UpdateSytavikMQTTSystemVariableListPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateSytavikMQTTSystemVariableListPageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateSytavikMQTTSystemVariableListPageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.extenedTableLayoutPanel1.ResumeLayout(false);
            this.extenedTableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
