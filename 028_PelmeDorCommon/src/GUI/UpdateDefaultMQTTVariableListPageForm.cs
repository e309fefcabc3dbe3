/*
 * Shows a grid for editing a batch of default MQTT variables that arrive in Tag as a JArray, and
 * sends the edited batch back to the server. On load, RenderUI fetches the data-type list and then
 * the IO-type list, binds them to the grid columns and to header combo boxes, fills one row per
 * variable and pushes the form onto the GUI stack. The header combo boxes and check box overwrite
 * the matching cell in every row. On OK, CheckVariableList runs CheckVariable over each row, and
 * the validated JArray is posted on a worker thread before the form closes. Closing pops the GUI
 * stack through CloseUI.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using NLog;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// RenderUI and CloseUI are not called by anything in this class except the form's own Load and
    /// FormClosing handlers, which InitializeComponent wires up.
    /// </summary>
    [AppUI(Name = "UpdateDefaultMQTTVariableListPageForm", Type = typeof(UpdateDefaultMQTTVariableListPageForm))]
    public class UpdateDefaultMQTTVariableListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        #region 定义初始化

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Never assigned in this class, so it must be set from outside through AppResource before
        /// Load. Every server call goes through it, and CloseUI sets it to null, so any call made
        /// after closing would find it null.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Stack of open forms: RenderUI pushes this form, CloseUI pops it, and ShowMessageBox uses
        /// the top entry as the owner of its message boxes.
        /// </summary>
        [AppResource("GUIStack")] 
        public IGUIStack GUIStack;
        [AppResource("LanguageHelper")] 
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Guard against running the OK handler twice. It is false once RenderUI finishes and true
        /// while a submission is validated or sent. It goes back to false only when validation
        /// fails.
        /// </summary>
        private bool ShieldEvent;
        /// <summary>
        /// Caption and message templates, translated only at the end of RenderUI and only when both
        /// type lists load; until then they stay null. NameTooLongText takes the name and the limit
        /// as {0} and {1}, and NameRepeatText takes the name as {0}.
        /// </summary>
        private string ErrorText;
        private string NameNULLText;
        private string NameRepeatText;
        private string NameTooLongText;
        private string DataTypeNULLText;
        private string IOTypeNULLText;

        public UpdateDefaultMQTTVariableListPageForm()
        {
            InitializeComponent();
        }
        #endregion

        #region IAppUI初始化
        /// <summary>
        /// Adds one extra extended-style bit to the base window parameters whenever the window
        /// handle is created.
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

        /// <summary>
        /// Each step depends on the one before. IO types are only requested if data types came
        /// back, and the grid is only filled once both lists exist.
        /// </summary>
        public void RenderUI()
        {
            // 判断传值数据是否有效
            if (Tag is JArray updateVariableParamJArray && updateVariableParamJArray.Count >= 1)
            {
                // Two-column Name/Value tables feed the combo boxes. For data types the name fills
                // both columns, while IO types keep a separate display name and value.
                DataTable dataTypeDT = new DataTable();
                dataTypeDT.Columns.Add("Name");
                dataTypeDT.Columns.Add("Value");

                DataTable ioTypeDT = new DataTable();
                ioTypeDT.Columns.Add("Name");
                ioTypeDT.Columns.Add("Value");

                // -----------------获取默认MQTT数据类型---------------------
                log.Debug("调用公共模块获取MQTT数据类型列表");
                JArray dataTypeJArray = null;
                // The check below reads whatever the Success callback stored. On error the
                // variable stays null, and the rest of the page setup is skipped.
                ServerClient.CreateRequest("/TRSM/GetDataTypeList", null)
                            .Success((dataTypeListObject) =>
                            {
                                log.Debug("公共模块成功获取MQTT数据类型列表");
                                dataTypeJArray = dataTypeListObject as JArray;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "公共模块未能成功获取MQTT数据类型列表");
                            })
                            .Request();
                if (dataTypeJArray != null && dataTypeJArray.Count >= 1)
                {
                    foreach (var dataTypeJToken in dataTypeJArray)
                    {
                        string name = dataTypeJToken.Value<string>("Name");

                        DataRow dataTypeDataRow = dataTypeDT.NewRow();
                        dataTypeDataRow["Name"] = name;
                        dataTypeDataRow["Value"] = name;
                        dataTypeDT.Rows.Add(dataTypeDataRow);
                    };
                    // Binding the column sets its list of choices; each cell also gets its own
                    // table further down.
                    DataTypeColumn.DisplayMember = "Name";
                    DataTypeColumn.ValueMember = "Value";
                    DataTypeColumn.DataSource = dataTypeDT;

                    cbx_DataType.DisplayMember = "Name";
                    cbx_DataType.ValueMember = "Value";
                    cbx_DataType.DataSource = dataTypeDT;
                    // Selecting index 0 raises cbx_DataType_SelectedIndexChanged while the grid
                    // has no rows yet, so nothing changes. If rows were loaded before this line,
                    // every row's data type would be overwritten with the first entry.
                    cbx_DataType.SelectedIndex = 0;


                    // -----------------获取默认MQTT读写类型---------------------
                    log.Debug("调用配置模块获取MQTT读写类型列表");
                    JArray ioTypeJArray = null;
                    ServerClient.CreateRequest("/Config/MQTT/GetIOTypeList", null)
                                .Success((ioTypeListObject) =>
                                {
                                    log.Debug("配置模块成功获取MQTT读写类型列表");
                                    ioTypeJArray = ioTypeListObject as JArray;
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "配置模块未能成功获取MQTT读写类型列表");
                                })
                                .Request();
                    // Same as for data types: if the IO-type request fails or returns nothing, the
                    // grid stays empty and the message texts stay null.
                    if (ioTypeJArray != null && ioTypeJArray.Count >= 1)
                    {
                        foreach (var ioTypeJToken in ioTypeJArray)
                        {
                            string name = ioTypeJToken.Value<string>("Name");
                            string value = ioTypeJToken.Value<string>("Value");

                            DataRow ioTypeDataRow = ioTypeDT.NewRow();
                            ioTypeDataRow["Name"] = name;
                            ioTypeDataRow["Value"] = value;
                            ioTypeDT.Rows.Add(ioTypeDataRow);
                        };
                        IOTypeColumn.DisplayMember = "Name";
                        IOTypeColumn.ValueMember = "Value";
                        IOTypeColumn.DataSource = ioTypeDT;

                        cbx_IOType.DisplayMember = "Name";
                        cbx_IOType.ValueMember = "Value";
                        cbx_IOType.DataSource = ioTypeDT;
                        // As with the data-type box, this runs before any row exists, so the
                        // loaded IO types are not overwritten.
                        cbx_IOType.SelectedIndex = 0;


                        // 载入数据到网格中
                        dataGridView.SuspendLayout();
                        // Walks the input from the end, so the grid shows the variables in reverse
                        // order: an input of A, B, C gives rows C, B, A.
                        for (int i = updateVariableParamJArray.Count - 1; i >= 0; i--)
                        {
                            DataGridViewRow row = new DataGridViewRow();

                            string name = updateVariableParamJArray[i].Value<string>("Name");
                            string dataType = updateVariableParamJArray[i].Value<string>("DataType");
                            string ioType = updateVariableParamJArray[i].Value<string>("IOType");
                            bool opc = updateVariableParamJArray[i].Value<bool>("OPC");
                            string description = updateVariableParamJArray[i].Value<string>("Description");
                            // Keeps the original token on the row. CheckVariable reads Id from it
                            // and clones it, so fields not shown in the grid are sent back
                            // unchanged.
                            row.Tag = updateVariableParamJArray[i];

                            var nameCell = new DataGridViewVariableNameBoxCell2();
                            nameCell.Value = name;
                            // Cells are inserted at 0 to 4 in the same order as the columns in
                            // InitializeComponent. CheckVariable and the header handlers read them
                            // by these indexes.
                            row.Cells.Insert(0, nameCell);

                            var dataTypeCell = new DataGridViewComboBoxCell();
                            if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                            {
                                // Each row's data-type cell gets its own copy of the list rather
                                // than sharing the column's table.
                                DataTable dataTypeSubDT = new DataTable();
                                dataTypeSubDT.Columns.Add("Name");
                                dataTypeSubDT.Columns.Add("Value");
                                foreach (var dataTypeJToken in dataTypeJArray)
                                {
                                    string name2 = dataTypeJToken.Value<string>("Name");

                                    DataRow dataTypeDataRow = dataTypeSubDT.NewRow();
                                    dataTypeDataRow["Name"] = name2;
                                    dataTypeDataRow["Value"] = name2;
                                    dataTypeSubDT.Rows.Add(dataTypeDataRow);
                                }
                                dataTypeCell.DisplayMember = "Name";
                                dataTypeCell.ValueMember = "Value";
                                dataTypeCell.DataSource = dataTypeSubDT;
                            }
                            // The stored data type is assigned as is, because names double as
                            // values in this list.
                            dataTypeCell.Value = dataType;
                            row.Cells.Insert(1, dataTypeCell);

                            var ioTypeCell = new DataGridViewComboBoxCell();
                            if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                            {
                                DataTable ioTypeSubDT = new DataTable();
                                ioTypeSubDT.Columns.Add("Name");
                                ioTypeSubDT.Columns.Add("Value");
                                foreach (var typeJToken in ioTypeJArray)
                                {
                                    string name2 = typeJToken.Value<string>("Name");
                                    string value2 = typeJToken.Value<string>("Value");

                                    DataRow ioTypeDataRow = ioTypeSubDT.NewRow();
                                    ioTypeDataRow["Name"] = name2;
                                    ioTypeDataRow["Value"] = value2;
                                    ioTypeSubDT.Rows.Add(ioTypeDataRow);
                                }
                                ioTypeCell.DisplayMember = "Name";
                                ioTypeCell.ValueMember = "Value";
                                ioTypeCell.DataSource = ioTypeSubDT;
                            }
                            // The IO type goes in through ValueFor and CheckVariable reads it back
                            // with ChosenValue, so both sides have to stay in step.
                            ioTypeCell.Value = ioTypeCell.ValueFor(ioType);
                            row.Cells.Insert(2, ioTypeCell);

                            DataGridViewCheckBoxCell opcCell = new DataGridViewCheckBoxCell();
                            opcCell.Value = opc;
                            row.Cells.Insert(3, opcCell);

                            DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                            descriptionCell.Value = description;
                            row.Cells.Insert(4, descriptionCell);

                            dataGridView.Rows.Add(row);
                        }
                        dataGridView.ResumeLayout(true);

                        ErrorText = LanguageHelper.Translate("${MQTT.Aliyun.MessageType.Error}");
                        NameNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.NameNULL}");
                        NameTooLongText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.NameIsTooLong}");
                        NameRepeatText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.NameRepeat}");
                        DataTypeNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.DataTypeNULL}");
                        IOTypeNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.IOTypeNULL}");
                    }
                }
            }

            // 界面载入完成后，事件开启生效
            ShieldEvent = false;
            // Also reached when Tag is not a non-empty JArray or a list failed to load; in that
            // case the form shows an empty grid.
            GUIStack.Push(this);
        }
        /// <summary>
        /// Pops only while GUIStack is set and then sets it to null, so a second call pops nothing.
        /// </summary>
        public void CloseUI()
        {
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }

            ServerClient = null;
            LanguageHelper = null;
        }
        #endregion

        #region 事件定义
        /// <summary>
        /// Returns an updated copy of the row's token, or null after showing a message for the
        /// first rule broken. The checks run in order: name present, name at most 30 characters,
        /// name not taken on the server, name not used by an earlier row, data type set, IO type
        /// set. A row whose Tag is not a JToken returns null without any message.
        /// </summary>
        private JToken CheckVariable(DataGridViewRow row, Dictionary<string, int> nameDic)
        {
            JToken updateVariableToken = null;
            if (!(row.Tag is JToken updateVariableParamToken)) return updateVariableToken;

            string id = updateVariableParamToken.Value<string>("Id");

            DataGridViewVariableNameBoxCell2 nameCell = row.Cells[0] as DataGridViewVariableNameBoxCell2;
            string name = nameCell.Value as string;

            DataGridViewComboBoxCell dataTypeCell = row.Cells[1] as DataGridViewComboBoxCell;
            string dataType = dataTypeCell.Value as string;

            DataGridViewComboBoxCell ioTypeCell = row.Cells[2] as DataGridViewComboBoxCell;
            // ChosenValue reads back what ValueFor stored when the cell was filled or changed from
            // the header box.
            string ioType = ioTypeCell.ChosenValue() as string;

            DataGridViewCheckBoxCell opcCell = row.Cells[3] as DataGridViewCheckBoxCell;
            // Convert.ToBoolean turns an unset cell, whose value is null, into false.
            bool opc = Convert.ToBoolean(opcCell.Value);

            DataGridViewTextBoxCell descriptionCell = row.Cells[4] as DataGridViewTextBoxCell;
            string description = descriptionCell.Value as string;

            // 检查合法性
            if (string.IsNullOrEmpty(name))
            {
                ShowMessageBox(NameNULLText);
                return updateVariableToken;
            }
            // A 31-character name is rejected here, while a 30-character name passes.
            if (name.Length > 30)
            {
                string text = string.Format(NameTooLongText, name, 30);
                ShowMessageBox(text);
                return updateVariableToken;
            }

            log.Debug("调用全局变量模块检查变量名称是否重复");
            bool repeat = false;
            JToken p = new JObject();
            p["Name"] = name;
            p["DataId"] = id;
            // Sends the name together with the row's Id as DataId. If the request fails, repeat
            // stays false and the name counts as free.
            ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", p)
                        .Success((repeatObject) =>
                        {
                            log.Debug("全局变量模块成功检查变量名称是否重复");
                            repeat = (bool)repeatObject;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "全局变量模块未能成功检查变量名称是否重复");
                        })
                        .Request();
            if (repeat)
            {
                string text = string.Format(NameRepeatText, name);
                ShowMessageBox(text);
                return updateVariableToken;
            }

            // 当前所有变量名称比较
            if (nameDic.ContainsKey(name))
            {
                string text = string.Format(NameRepeatText, name);
                ShowMessageBox(text);
                return updateVariableToken;
            }
            // The name is recorded before the type checks. This only matters within the current
            // pass, because any failure discards the whole list.
            nameDic.Add(name,1);

            if (string.IsNullOrEmpty(dataType))
            {
                ShowMessageBox(DataTypeNULLText);
                return updateVariableToken;
            }
            if (string.IsNullOrEmpty(ioType))
            {
                ShowMessageBox(IOTypeNULLText);
                return updateVariableToken;
            }

            // The deep clone leaves the token in row.Tag untouched, so a retry after a failed
            // check starts from the original data.
            updateVariableToken = updateVariableParamToken.DeepClone();
            updateVariableToken["Name"] = name;
            updateVariableToken["DataType"] = dataType;
            updateVariableToken["IOType"] = ioType;
            updateVariableToken["OPC"] = opc;
            updateVariableToken["Description"] = description;

            return updateVariableToken;
        }

        /// <summary>
        /// All or nothing: returns the full list only if every row passes. It returns null for an
        /// empty grid or at the first failing row, and later rows are not checked once one fails.
        /// </summary>
        private JArray CheckVariableList()
        {
            log.Debug("检查用户的输入的数据是否正确...");
            JArray updateVariableListJArray = null;
            if (dataGridView.Rows != null && dataGridView.Rows.Count >= 1)
            {
                updateVariableListJArray = new JArray();
                Dictionary<string, int> nameDic = new Dictionary<string, int>();

                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    if (row.IsNewRow) continue;

                    JToken ut = CheckVariable(row, nameDic);
                    if (ut == null)
                    {
                        updateVariableListJArray.Clear();
                        updateVariableListJArray = null;
                        break;
                    }
                    updateVariableListJArray.Add(ut);
                }
            }
            log.Debug("检查完成");

            if (updateVariableListJArray != null && updateVariableListJArray.Count > 0)
            {
                return updateVariableListJArray;
            }
            return null;
        }

        private void ShowMessageBox(string param)
        {
            // Owner is the top of GUIStack, which is this form once RenderUI has pushed it.
            MessageBox.Show(GUIStack.Peek(), param, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void UpdateDefaultMQTTVariableListPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void UpdateDefaultMQTTVariableListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改MQTT变量的按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                {
                    // Validation runs on the UI thread, so its message boxes and its server calls
                    // for the name check block the window while they run.
                    JArray updateVariableParamJArray = CheckVariableList();
                    if (updateVariableParamJArray != null && updateVariableParamJArray.Count >= 1)
                    {
                        log.Debug("调用异步任务模块修改MQTT变量列表");
                        // The update request runs on a new thread, and Invoke then returns to the
                        // UI thread to close the form. The form closes whether the update
                        // succeeded or not. ShieldEvent stays true until then, so further clicks
                        // do nothing.
                        new Thread(() =>
                        {
                            ServerClient.CreateRequest("/Actuator/MQTT/Default/UpdateVariableList", updateVariableParamJArray)
                                        .Success((_) =>
                                        {
                                            log.Debug("异步任务模块成功修改MQTT变量列表");
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "异步任务模块未能成功修改MQTT变量列表");
                                        })
                                        .Request();
                            this.Invoke((MethodInvoker)(() =>
                            {
                                // The one-second pause runs on the UI thread, so the window does
                                // not respond during it.
                                System.Threading.Thread.Sleep(1000);
                                Close();
                            }));
                        }).Start();
                    }
                    else
                    {
                        // Validation failed or the grid was empty, so the button is re-armed for
                        // another try.
                        ShieldEvent = false;
                    }
                }
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Paints the 1-based row number centred in the row header: row index 0 shows 1, and index
        /// 4 shows 5.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView datagridview = sender as DataGridView;
            string rowNumber = (e.RowIndex + 1).ToString();
            StringFormat format = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, datagridview.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowNumber, this.Font, SystemBrushes.ControlText, headerBounds, format);
        }

        /// <summary>
        /// Applies the chosen data type to cell 1 of every row, replacing any choice made in a
        /// single row.
        /// </summary>
        private void cbx_DataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells[1].Value = cbx_DataType.SelectedValue;
            }
        }

        private void cbx_IOType_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // Overwrites the IO type of every row with the selected Value (under Mono its Name,
                // read back through ChosenValue).
                row.Cells[2].Value = ((DataGridViewComboBoxCell)row.Cells[2]).ValueFor(cbx_IOType.SelectedValue);
            }
        }

        /// <summary>
        /// Copies the check box state into the OPC cell of every row.
        /// </summary>
        private void checkBox_opc_CheckedChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells[3].Value = checkBox_opc.Checked;
            }
        }

        #endregion

        #region 界面布局
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.OneClickDataGridView dataGridView;
        private System.Windows.Forms.DataGridViewVariableNameBoxColumn2 NameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn DataTypeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn IOTypeColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn OPCColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
        private ExtenedTableLayoutPanel extenedTableLayoutPanel1;
        private System.Windows.Forms.ComboBox cbx_IOType;
        private System.Windows.Forms.CheckBox checkBox_opc;
        private System.Windows.Forms.ComboBox cbx_DataType;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes and positions come from the resource file. The five columns are added in the
        /// order in which RenderUI inserts cells and CheckVariable reads them, and Load and
        /// FormClosing are wired to the handlers that call RenderUI and CloseUI.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDefaultMQTTVariableListPageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.OneClickDataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewVariableNameBoxColumn2();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.IOTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.OPCColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.extenedTableLayoutPanel1 = new ExtenedTableLayoutPanel();
            this.cbx_IOType = new System.Windows.Forms.ComboBox();
            this.checkBox_opc = new System.Windows.Forms.CheckBox();
            this.cbx_DataType = new System.Windows.Forms.ComboBox();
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
            this.NameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // DataTypeColumn
            // 
            resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
            this.DataTypeColumn.Name = "DataTypeColumn";
            // 
            // IOTypeColumn
            // 
            resources.ApplyResources(this.IOTypeColumn, "IOTypeColumn");
            this.IOTypeColumn.Name = "IOTypeColumn";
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
            this.extenedTableLayoutPanel1.Controls.Add(this.cbx_IOType, 3, 0);
            this.extenedTableLayoutPanel1.Controls.Add(this.checkBox_opc, 5, 0);
            this.extenedTableLayoutPanel1.Controls.Add(this.cbx_DataType, 1, 0);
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
            // checkBox_opc
            // 
            resources.ApplyResources(this.checkBox_opc, "checkBox_opc");
            this.checkBox_opc.Name = "checkBox_opc";
            this.checkBox_opc.UseVisualStyleBackColor = true;
            this.checkBox_opc.CheckedChanged += new System.EventHandler(this.checkBox_opc_CheckedChanged);
            // 
            // cbx_DataType
            // 
            resources.ApplyResources(this.cbx_DataType, "cbx_DataType");
            this.cbx_DataType.BackColor = System.Drawing.SystemColors.Window;
            this.cbx_DataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_DataType.FormattingEnabled = true;
            this.cbx_DataType.Name = "cbx_DataType";
            this.cbx_DataType.SelectedIndexChanged += new System.EventHandler(this.cbx_DataType_SelectedIndexChanged);
            // 
            // UpdateDefaultMQTTVariableListPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.extenedTableLayoutPanel1);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonPanel);
            this.Name = "UpdateDefaultMQTTVariableListPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateDefaultMQTTVariableListPageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateDefaultMQTTVariableListPageForm_Load);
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
