/*
 * Collects a batch of new default MQTT variables typed into a grid, checks them and submits them
 * for a parent taken from the form's Tag, then closes the form. On Load, RenderUI fills two lookup
 * tables from server requests, binds them to the data-type and read/write combo columns, loads the
 * prompt texts and pushes the form onto the GUI stack; CloseUI, run from FormClosing, disposes the
 * tables and pops the stack. The OK path runs Check, which calls CheckVariableList, which calls
 * CheckVariable for each row and stops at the first message shown. The checked list is sent on a
 * worker thread, the returned Ids are stored in NewVariableIdList and the form then closes on the
 * UI thread. ShieldEvent keeps the delete and OK handlers from overlapping.
 */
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

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "AddDefaultMQTTVariableListPageForm", Type = typeof(AddDefaultMQTTVariableListPageForm))]
    public partial class AddDefaultMQTTVariableListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Shared by every instance of the form and used for debug traces and for errors from
        /// failed requests.
        /// </summary>
        private readonly static NLog.Logger log = LogManager.GetCurrentClassLogger();

        #region 界面资源

        // 服务端客户端对象
        [AppResource]
        public IEventServerClient ServerClient;
        // 界面栈对象
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        // 国际化帮助类
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        #endregion

        #region 公共变量

        /// <summary>
        /// Set while the delete or OK handler runs, so a click that arrives meanwhile only logs.
        /// After a successful check the OK handler leaves it set, so further clicks are ignored
        /// until the form closes.
        /// </summary>
        private bool ShieldEvent = false;   // 是否屏蔽事件

        // 新产生的变量Id列表
        public List<string> NewVariableIdList = null;

        /// <summary>
        /// Created and filled in RenderUI, bound to the data-type column, then disposed and set to
        /// null in CloseUI. Each of its rows holds the same text in Name and Value.
        /// </summary>
        private DataTable DataTypeDataTable = null; // 默认MQTT数据类型
        /// <summary>
        /// Has the same lifetime as DataTypeDataTable, but here Name is the text shown and Value is
        /// the text sent, and the two may differ.
        /// </summary>
        private DataTable IOTypeDataTable = null;   // 默认MQTT读写类型

        #region 提示信息

        /// <summary>
        /// 错误提示
        /// </summary>
        private string ErrorText = null;
        /// <summary>
        /// 变量数量过大提示
        /// </summary>
        private string CountErrorText = null;
        /// <summary>
        /// 默认MQTT变量名称为空提示
        /// </summary>
        private string NameNULLText = null;
        /// <summary>
        /// 默认MQTT变量名称重复提示
        /// </summary>
        private string NameRepeatText = null;
        /// <summary>
        /// 默认MQTT变量名称过长
        /// </summary>
        private string NameTooLongText = null;
        /// <summary>
        /// 默认MQTT数据类型为空提示
        /// </summary>
        private string DataTypeNULLText = null;
        /// <summary>
        /// 默认MQTT读写类型为空提示
        /// </summary>
        private string IOTypeNULLText = null;

        #endregion

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public AddDefaultMQTTVariableListPageForm()
        {
            // The form's own binding context, made before the grid: under Mono the first combo cell edited
            // would otherwise make it on binding its list, and the grid, rebinding, would commit the cell
            // with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
            InitializeComponent();
        }

        #endregion

        #region 内部方法

        #region 检查方法

        /// <summary>
        /// 检查变量的方法
        /// </summary>
        /// <param name="row">表格行数据</param>
        /// <param name="nameDic">变量名称的映射字典</param>
        /// <returns></returns>
        private JToken CheckVariable(DataGridViewRow row, Dictionary<string, int> nameDic)
        {
            // Stays null unless every check passes; each failing check shows its own message and
            // returns at once, so a row reports only its first problem.
            JToken variableJToken = null;

            // Cells are read by fixed index in the column order the designer adds them: 0 name, 1
            // data type, 2 read/write type, 3 OPC, 4 description. Reordering the columns would
            // require changing these indices too.
            DataGridViewVariableNameBoxCell2 nameBoxCell = row.Cells[0] as DataGridViewVariableNameBoxCell2;
            string name = nameBoxCell.Value as string;

            DataGridViewComboBoxCell dataTypeBoxCell = row.Cells[1] as DataGridViewComboBoxCell;
            // The raw cell value is used here; because data-type rows hold the same text in Name
            // and Value, this is the name shown in the list.
            string dataType = dataTypeBoxCell.Value as string;

            DataGridViewComboBoxCell ioTypeBoxCell = row.Cells[2] as DataGridViewComboBoxCell;
            string ioType = ioTypeBoxCell.ChosenValue() as string;

            DataGridViewCheckBoxCell opcCheckBoxCell = row.Cells[3] as DataGridViewCheckBoxCell;
            // A check box that was never touched holds null, and Convert.ToBoolean turns null into
            // false.
            bool opc = Convert.ToBoolean(opcCheckBoxCell.Value);

            DataGridViewTextBoxCell descrptioBoxCell = row.Cells[4] as DataGridViewTextBoxCell;
            // Anything that is not a string, such as an untouched cell, gives null here, and null
            // is what gets stored.
            string description = descrptioBoxCell.Value as string;

            #region 检查变量名称

            #region 变量名称

            // Checks run in this order: empty name, length, repeat on the server, repeat within
            // this grid, then data type and read/write type.
            if (string.IsNullOrEmpty(name))
            {
                // 变量名称为空检查
                ShowMessageBox(NameNULLText);
                return null;
            }
            else if (name.Length > 30)
            {
                // 变量名称长度检查
                string message = string.Format(NameTooLongText, name, 30);
                // The message text gets the name as its first argument and the limit as its
                // second; a 31-character name fails here, while a 30-character name passes.
                ShowMessageBox(message);
                return null;
            }
            else
            {
                #region 全局变量模块

                // 全局变量模块
                log.Debug("调用全局变量模块检查变量名称是否重复");
                // If the request fails, only the error is logged and repeat stays false, so the
                // name goes on to the local duplicate check.
                bool repeat = false;
                JToken param = new JObject();
                param["Name"] = name;
                // The result is read right after Request returns, so this check depends on the
                // Success callback having stored it by then.
                ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", param)
                    .Success(repeatObject =>
                    {
                        log.Debug("全局变量模块成功检查变量名称是否重复");
                        repeat = (bool)repeatObject;
                    }).Error(ex =>
                    {
                        log.Error(ex, "全局变量模块未能成功检查变量名称是否重复");
                    }).Request();

                // 判断返回值是否重复
                if (repeat)
                {
                    string message = string.Format(NameRepeatText, name);
                    ShowMessageBox(message);
                    return null;
                }
                else
                {
                    // 判断是否在整体列表中是否重复
                    if (nameDic.ContainsKey(name))
                    {
                        string message = string.Format(NameRepeatText, name);
                        ShowMessageBox(message);
                        return null;
                    }
                    else
                    {
                        // A name is recorded only after it passes both repeat checks. Because
                        // nameDic is shared by all rows in one CheckVariableList pass, rows "A",
                        // "B", "A" fail on the third row; the comparison is case-sensitive, so "a"
                        // and "A" both pass.
                        nameDic.Add(name, 1);
                    }
                }

                #endregion
            }

            #endregion

            #region 数据类型

            // This check and the read/write check come after the name has been added to nameDic,
            // which matters only within the current pass, and that pass ends at the first failure.
            if (string.IsNullOrEmpty(dataType))
            {
                ShowMessageBox(DataTypeNULLText);
                return null;
            }

            #endregion

            #region 读写类型

            // An empty read/write choice stops here, after the name has already been checked and
            // recorded.
            if (string.IsNullOrEmpty(ioType))
            {
                ShowMessageBox(IOTypeNULLText);
                return null;
            }

            #endregion

            #endregion

            // 封装
            variableJToken = new JObject();
            // RenderRow reads these same five field names, so a token built here could be shown
            // again by it.
            variableJToken["Name"] = name;
            variableJToken["DataType"] = dataType;
            variableJToken["IOType"] = ioType;
            variableJToken["OPC"] = opc;
            variableJToken["Description"] = description;

            return variableJToken;
        }

        /// <summary>
        /// 检查整个页面的方法
        /// 变量名称是否合法
        /// 变量名称是否重复
        /// </summary>
        /// <returns></returns>
        private JArray CheckVariableList()
        {
            log.Debug("检查用户的输入的数据是否正确...");
            // 变量列表
            JArray variableJArray = null;

            // The parent Id comes from the Tag the caller set; without a JToken Tag the method
            // returns null and shows no message.
            JToken tagJToken = this.Tag as JToken;
            if (tagJToken == null) { goto to_end; }

            // 父Id
            string parentId = tagJToken.Value<string>("Id");//通过界面的标签获取父Id

            if (dataGridView.Rows == null) { goto to_end; }
            // 获取表格的行数
            int rowCount = dataGridView.Rows.Count;
            // Rows.Count includes the grid's empty new row, which RenderUI enables, so with two
            // filled rows rowCount is 3.
            if (rowCount < 1) { goto to_end; }

            #region 检查变量数量

            #region 数据库模块

            // 数据库模块
            log.Debug("调用数据库模块获取当前默认MQTT变量的数量");
            // Stays 0 if the count request fails, so the limit check then treats the parent as
            // holding no variables.
            int count = 0;
            ServerClient.CreateRequest("/MQTT/Default/GetVariableCount", parentId)
                .Success(countObject =>
                {
                    log.Debug("数据库模块成功获取当前默认MQTT变量的数量");
                    count = (int)countObject;
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取当前默认MQTT变量的数量");
                }).Request();

            #endregion

            // 最大数量
            const int MAX_COUNT = MQTTConstantClass.MAX_VARIABLE;
            // 当前剩余数量
            int dif = MAX_COUNT - count;

            // Worked case: with a limit of 100 and 95 stored, dif is 5. Four filled rows plus the
            // new row make rowCount 5, which passes, while one more row shows the message
            // formatted with the limit.
            if (rowCount > dif)
            {
                string message = string.Format(CountErrorText, MAX_COUNT);
                ShowMessageBox(message);
                goto to_end;
            }

            #endregion

            // These are created only after the count passes, so the array and the dictionary start
            // fresh on each OK click.
            variableJArray = new JArray();
            // 变量名称映射字典
            Dictionary<string, int> nameDic = new Dictionary<string, int>();

            #region 检查变量列表

            #region 检查变量列表的名称是否重复

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // The new row holds no input and is skipped, so it never triggers the empty-name
                // message.
                if (row.IsNewRow) { continue; }

                // 变量对象
                JToken variableJToken = CheckVariable(row, nameDic);
                if (variableJToken == null)
                {
                    // The first invalid row discards the rows already checked, so nothing is sent
                    // unless every row passes.
                    variableJArray.Clear();
                    variableJArray = null;
                    break;
                }

                variableJArray.Add(variableJToken);
            }

            #endregion

            #endregion

            // Every early exit lands here. A grid that holds only its new row yields an empty
            // array, which is also returned as null, with no message.
            to_end:
            log.Debug("检查完成");

            // 返回值
            return (variableJArray != null && variableJArray.Count > 0) ? (variableJArray) : (null);
        }

        /// <summary>
        /// 检查用户输入内容的方法
        /// 1.变量名称是否合法
        /// 2.变量名称是否重复
        /// </summary>
        /// <returns></returns>
        private JToken Check()
        {
            log.Debug("检查用户输入的数据是否正确...");

            JToken addVariableListParam = null;

            // Check reads the Tag itself because it needs the parent Id for the request body.
            JToken tagJToken = this.Tag as JToken;
            if (tagJToken == null) { goto to_end; }

            // 父Id
            string parentId = tagJToken.Value<string>("Id");

            // 先检查整个界面的数据
            JArray variableJArray = CheckVariableList();
            // A null result means either a message has already been shown or there was nothing to
            // send, and in both cases no request is built.
            if (variableJArray == null) { goto to_end; }
            if (variableJArray.Count < 1) { goto to_end; }

            // 封装
            addVariableListParam = new JObject();
            // The result holds ParentId, taken from the Tag's Id, and VariableList, the array of
            // per-row objects from CheckVariable.
            addVariableListParam["ParentId"] = parentId;
            addVariableListParam["VariableList"] = variableJArray;

            to_end:
            log.Debug("检查完成");
            return addVariableListParam;
        }

        #endregion

        #region 内部工具方法

        /// <summary>
        /// 提示文本并显示窗口
        /// </summary>
        /// <param name="param"></param>
        private void ShowMessageBox(string param)
        {
            // 显示窗口
            MessageBox.Show(GUIStack.Peek(), param, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 加载数据类型列表
        /// </summary>
        private void LoadDataTypeList()
        {
            // Fills DataTypeDataTable, which RenderUI must have created and emptied first; a
            // failed or empty reply leaves the table, and so the column's list, empty.
            log.Debug("调用配置模块获取默认MQTT数据类型列表");
            JArray dataTypeJArray = null;
            ServerClient.CreateRequest("/TRSM/GetDataTypeList", null)
                .Success(dataTypeListObject =>
                {
                    log.Debug("配置模块成功获取默认MQTT数据类型列表");
                    dataTypeJArray = dataTypeListObject as JArray;
                }).Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取默认MQTT数据类型列表");
                }).Request();

            if (dataTypeJArray == null) { return; }
            if (dataTypeJArray.Count < 1) { return; }

            foreach (JToken variableJToken in dataTypeJArray)
            {
                // 名称
                string name = variableJToken.Value<string>("Name");

                DataRow newRow = DataTypeDataTable.NewRow();
                newRow["Name"] = name;
                // The name is also stored as the Value, so the cell value that CheckVariable sends
                // is the name the user saw.
                newRow["Value"] = name;

                DataTypeDataTable.Rows.Add(newRow);
            }
        }

        /// <summary>
        /// 加载读写类型列表
        /// </summary>
        private void LoadIOTypeList()
        {
            // Follows the same flow as LoadDataTypeList but keeps each entry's Name and Value
            // apart; an entry that lacks either gets null in that column.
            log.Debug("调用配置模块获取MQTT读写类型列表");
            JArray ioTypeJArray = null;
            ServerClient.CreateRequest("/Config/MQTT/GetIOTypeList", null)
                .Success(ioTypeListObject =>
                {
                    log.Debug("配置模块成功获取MQTT读写类型列表");
                    ioTypeJArray = ioTypeListObject as JArray;
                }).Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取MQTT读写类型列表");
                }).Request();

            if (ioTypeJArray == null) { return; }
            if (ioTypeJArray.Count < 1) { return; }

            foreach (JToken protocolJToken in ioTypeJArray)
            {
                // 名称
                string name = protocolJToken.Value<string>("Name");
                // 数值
                string value = protocolJToken.Value<string>("Value");

                DataRow newRow = IOTypeDataTable.NewRow();
                newRow["Name"] = name;
                // Read/write types keep a separate Value. The IOType sent is this Value, read back
                // through ChosenValue (under Mono the cell keeps the displayed Name).
                newRow["Value"] = value;

                IOTypeDataTable.Rows.Add(newRow);
            }
        }

        #endregion

        #endregion

        #region 自定义事件

        // 加载事件
        private void AddDefaultMQTTVariableListPageForm_Load(object sender, EventArgs e)
        {
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // RenderUI runs on Load, so the caller must set Tag before showing the form for the
            // lists and prompts to load.
            RenderUI();
        }

        // 关闭事件
        private void AddDefaultMQTTVariableListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs whether the form closes through cancel, the window's close box or the worker
            // thread's Close.
            CloseUI();
        }

        /// <summary>
        /// 删除按钮点击事件
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">参数</param>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // Only rows selected as rows, such as by clicking their header, are removed; cells
                // selected on their own remove nothing.
                DataGridViewSelectedRowCollection selectedRows = dataGridView.SelectedRows;
                if (selectedRows == null) { goto to_end; }
                if (selectedRows.Count < 1) { goto to_end; }
                foreach (DataGridViewRow row in selectedRows)
                {
                    // The grid's new row cannot be removed, so it is skipped when it is selected
                    // along with other rows.
                    if (row.IsNewRow) { continue; }
                    dataGridView.Rows.Remove(row);
                }
                to_end:
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 取消按钮的点击事件
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">参数</param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which runs CloseUI.
            Close();
        }

        /// <summary>
        /// 增加或修改按钮的点击事件
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">参数</param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加MQTT变量的按钮点击事件...");
            if (!ShieldEvent)
            {
                // The flag stays set once the worker thread has started, because the form closes
                // when the request finishes. It is cleared only when checking stops early.
                ShieldEvent = true;

                // Without a JToken Tag nothing is checked or sent, and the flag is cleared.
                JToken tagJToken = this.Tag as JToken;
                if (tagJToken == null) { goto to_end; }

                // Check runs on the UI thread and shows its own messages, so a null result needs
                // no further prompt.
                JToken addVariableListParam = Check();
                if (addVariableListParam == null) { goto to_end; }

                log.Debug("调用异步任务模块添加默认MQTT变量列表");
                // The add request runs off the UI thread so the form is not blocked while it
                // waits; the thread captures addVariableListParam.
                Thread addVariableListThread = new Thread(() =>
                {
                    // 调用异步模块返回添加成功或失败
                    JArray variableIdJArray = null;
                    ServerClient.CreateRequest("/Actuator/MQTT/Default/AddVariableList", addVariableListParam)
                        .Success(variableIdListObject =>
                        {
                            log.Debug("异步任务模块成功添加默认MQTT变量列表");
                            variableIdJArray = variableIdListObject as JArray;
                        }).Error(ex =>
                        {
                            log.Error(ex, "异步任务模块未能成功添加MQTT默认变量列表");
                        }).Request();

                    // NewVariableIdList stays null when the request fails or returns no Ids, and a
                    // caller reading it after the form closes must allow for that.
                    if (variableIdJArray != null && variableIdJArray.Count > 0)
                    {
                        // 获取返回值
                        NewVariableIdList = variableIdJArray.ToObject<List<string>>();
                    }

                    try
                    {
                        // Close must run on the UI thread, hence Invoke; the one-second pause also
                        // runs on the UI thread, just before the close.
                        this.Invoke(new MethodInvoker(() =>
                        {
                            Thread.Sleep(1000);
                            this.Close();
                        }));
                    }
                    catch (InvalidOperationException ex)
                    {
                        // Invoke throws InvalidOperationException when the form no longer has a
                        // window handle, for example after the user closed it while the request
                        // ran; the exception is logged and the thread ends.
                        log.Debug(ex, "窗口已关闭");
                    }
                });
                addVariableListThread.Start();
                log.Debug("事件完成");
                return;

                to_end:
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        #endregion

        #region 获取物模型变量名称

        /// <summary>
        /// 绘制新行的方法
        /// </summary>
        /// <param name="row">表格行</param>
        /// <param name="variableJToken">物模型变量对象</param>
        private void RenderRow(DataGridViewRow row, JToken variableJToken)
        {
            // 名称
            string name = variableJToken.Value<string>("Name");
            // 数据类型
            string dataType = variableJToken.Value<string>("DataType");
            // 读写类型
            string ioType = variableJToken.Value<string>("IOType");
            // OPC
            bool opc = variableJToken.Value<bool>("OPC");
            // 描述
            string description = variableJToken.Value<string>("Description");

            // 变量名称
            DataGridViewVariableNameBoxCell2 nameBoxCell = new DataGridViewVariableNameBoxCell2();
            // Builds all five cells in the column order that CheckVariable reads, giving each
            // combo cell its own DataSource and member names so its value is looked up in the same
            // tables the columns use.
            nameBoxCell.Value = name;
            // Each insert goes after the cells inserted before it, so on a row with no cells the
            // five end up at indices 0 to 4.
            row.Cells.Insert(0, nameBoxCell);
            // 数据类型
            DataGridViewComboBoxCell dataTypeBoxCell = new DataGridViewComboBoxCell();
            dataTypeBoxCell.DisplayMember = "Name";
            dataTypeBoxCell.ValueMember = "Value";
            dataTypeBoxCell.DataSource = DataTypeDataTable;
            // The value should match a Value entry in the table: the name for data types, and the
            // separate Value for read/write types.
            dataTypeBoxCell.Value = dataType;
            row.Cells.Insert(1, dataTypeBoxCell);
            // 读写类型
            DataGridViewComboBoxCell ioTypeBoxCell = new DataGridViewComboBoxCell();
            ioTypeBoxCell.DisplayMember = "Name";
            ioTypeBoxCell.ValueMember = "Value";
            ioTypeBoxCell.DataSource = IOTypeDataTable;
            ioTypeBoxCell.Value = ioType;
            row.Cells.Insert(2, ioTypeBoxCell);
            // OPC
            DataGridViewCheckBoxCell opcCheckBoxCell = new DataGridViewCheckBoxCell();
            opcCheckBoxCell.Value = opc;
            row.Cells.Insert(3, opcCheckBoxCell);
            // 描述
            DataGridViewTextBoxCell descriptionBoxCell = new DataGridViewTextBoxCell();
            descriptionBoxCell.Value = description;
            row.Cells.Insert(4, descriptionBoxCell);
        }

        /// <summary>
        /// 用于实现动态表格左侧行号显示
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">参数</param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws a 1-based number over the row header after the row is painted: row index 0
            // shows "1" and index 9 shows "10".
            DataGridView gridView = sender as DataGridView;
            //这段代码显示行号
            string rowNumber = (e.RowIndex + 1).ToString();
            StringFormat stringFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // The rectangle covers only the header part of the row, from its left edge across
            // RowHeadersWidth pixels, and the text is centred in it.
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, gridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowNumber, this.Font, SystemBrushes.ControlText, rectangle, stringFormat);
        }

        #endregion

        #region 生成与渲染UI界面与关闭UI界面

        public void RenderUI()
        {
            // Without a JToken Tag the tables, bindings and prompt texts are all skipped, but the
            // form is still pushed onto GUIStack.
            JToken tagJToken = this.Tag as JToken;
            if (tagJToken != null)
            {
                if (DataTypeDataTable == null)
                {
                    DataTypeDataTable = new DataTable();
                    DataTypeDataTable.Columns.Add("Name");
                    DataTypeDataTable.Columns.Add("Value");
                }
                // Clearing the table first keeps a second RenderUI call from doubling the list
                // entries.
                if (DataTypeDataTable.Rows.Count > 0)
                {
                    DataTypeDataTable.Rows.Clear();
                }

                if (IOTypeDataTable == null)
                {
                    IOTypeDataTable = new DataTable();
                    IOTypeDataTable.Columns.Add("Name");
                    IOTypeDataTable.Columns.Add("Value");
                }
                if (IOTypeDataTable.Rows.Count > 0)
                {
                    IOTypeDataTable.Rows.Clear();
                }

                // The tables are filled before they are bound, so the columns receive complete
                // lists.
                LoadDataTypeList();
                LoadIOTypeList();

                // 动态绑定数据类型集合
                DataTypeColumn.DisplayMember = "Name";
                DataTypeColumn.ValueMember = "Value";
                DataTypeColumn.DataSource = DataTypeDataTable;
                // 动态绑定读写类型集合
                IOTypeColumn.DisplayMember = "Name";
                IOTypeColumn.ValueMember = "Value";
                IOTypeColumn.DataSource = IOTypeDataTable;
                // Under Mono a column's DataSource reaches only the rows made after it is set: the
                // grid's new row, made with the grid, is made again from the bound columns.
                dataGridView.AllowUserToAddRows = false;
                dataGridView.AllowUserToAddRows = true;

                // 获取提示文本的语言对象
                ErrorText = LanguageHelper.Translate("${MQTT.Default.MessageType.Error}");

                // The count text takes the limit as its argument; the name texts take the name,
                // and the too-long text also takes the limit of 30.
                CountErrorText = LanguageHelper.Translate("${MQTT.GUI.Variable.CountError}");
                NameNULLText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.NameNULL}");
                NameTooLongText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.NameIsTooLong}");
                NameRepeatText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.NameRepeat}");
                DataTypeNULLText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.DataTypeNULL}");
                IOTypeNULLText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.IOTypeNULL}");
            }

            // The push happens outside the Tag check, so every shown form is pushed and CloseUI
            // pops it once; ShowMessageBox then uses the stack's top as the owner of its message
            // box.
            GUIStack.Push(this);
        }

        public void CloseUI()
        {
            // 释放数据类型集合
            if (DataTypeDataTable != null)
            {
                // Each field is set to null after it is released, so a second CloseUI call skips
                // it.
                DataTypeDataTable.Dispose();
                DataTypeDataTable = null;
            }

            // 释放读写类型集合
            if (IOTypeDataTable != null)
            {
                IOTypeDataTable.Dispose();
                IOTypeDataTable = null;
            }

            // 释放界面栈
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }

            // After this, ServerClient and LanguageHelper are null, so no check or list load can
            // run on this instance again.
            LanguageHelper = null;
            ServerClient = null;
        }
        #endregion

    }
}
