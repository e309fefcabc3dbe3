/*
 * Builds a batch of MQTT variables for one parent entry in an editable grid, checks it, and sends
 * it to the server in one request. On load the form fetches the data type, IO type and QoS lists
 * from the server, fills the grid's combo columns with them, and pushes itself onto the GUI stack;
 * closing pops it and clears the injected references. Rows come either from typing into the grid,
 * where each new row gets default values, or from a model file that a background thread sends to
 * the server for parsing. On OK, Check wraps the validated rows with the parent Id taken from Tag,
 * a background thread posts them, and the form then closes itself on the root GUI's thread. The
 * ShieldEvent flag makes the delete, OK and import handlers and the new-row handler skip a call
 * that arrives while one of them holds it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 批量添加MQTT变量的窗体
    /// </summary>
    [AppUI(Name = "AddSytavikMQTTVariableListPageForm", Type = typeof(AddSytavikMQTTVariableListPageForm))]
    public partial class AddSytavikMQTTVariableListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        #region 日志对象

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion 日志对象

        #region 引用资源

        /// <summary>
        /// 从应用程序中自动获取服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 从应用程序中自动获取图形界面堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 从应用程序中自动获取语言帮助
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        #endregion 引用资源

        #region 初始化组件

        /// <summary>
        /// 构造函数，初始化组件
        /// </summary>
        public AddSytavikMQTTVariableListPageForm()
        {
            // Only creates the designer controls. The server lists are loaded later in RenderUI,
            // which the Load handler calls.
            InitializeComponent();
        }

        #endregion 初始化组件

        #region 检查工具

        /// <summary>
        /// 检查MQTT变量的列表数据是否正确
        /// </summary>
        /// <returns>检查之后的数据</returns>
        private JArray CheckVariableList()
        {
            // Reads the rows in grid order and stops at the first bad one, so at most one message
            // is shown. It returns the rows as JSON objects, or null after showing the error. If
            // Tag holds no JToken or the grid has no rows, no check runs and null comes back with
            // no message.
            log.Debug("检查用户的输入的数据是否正确...");
            JArray resultJArray = null;
            string errorMessage = null;
            // The translated texts act as format strings. NameIsTooLong takes the name and the
            // limit 30, NameRepeat takes the name, and CountError takes the overall limit.
            string MessageType_Error = LanguageHelper.Translate("${MQTT.MessageType.Error}");
            string NameNULL = LanguageHelper.Translate("${MQTT.GUI.Variable.NameNULL}");
            string NameIsTooLong = LanguageHelper.Translate("${MQTT.GUI.Variable.NameIsTooLong}");
            string NameRepeat = LanguageHelper.Translate("${MQTT.GUI.Variable.NameRepeat}");
            string DataTypeNULL = LanguageHelper.Translate("${MQTT.GUI.Variable.DataTypeNULL}");
            string IOTypeNULL = LanguageHelper.Translate("${MQTT.GUI.Variable.IOTypeNULL}");
            string QoSNULL = LanguageHelper.Translate("${MQTT.GUI.Sytavik.Variable.QoSNULL}");
            string IntervalNULL = LanguageHelper.Translate("${MQTT.GUI.Sytavik.Variable.IntervalNULL}");
            string CountErrorText = LanguageHelper.Translate("${MQTT.GUI.Variable.CountError}");
            if (dataGridView.Rows != null && dataGridView.Rows.Count > 0)
            {
                // Tag must carry the parent entry as a JToken with an Id. That Id scopes the
                // server's count of existing variables.
                JToken parentJToken = Tag as JToken;
                if (parentJToken != null)
                {
                    string parentId = parentJToken.Value<string>("Id");
                    log.Debug("调用数据库模块获取当前MQTT变量的数量");
                    // count stays 0 if the Error callback runs, so a failed lookup leaves the
                    // whole MAX_VARIABLE as the room left.
                    int count = 0;
                    ServerClient.CreateRequest("/MQTT/Sytavik/GetVariableCount", parentId)
                        .Success((countObject) =>
                        {
                            log.Debug("数据库模块成功获取当前MQTT变量的数量");
                            count = (int)countObject;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取当前MQTT变量的数量");
                        })
                        .Request();
                    // The room left is the overall limit minus what the parent already has. For
                    // example, with a limit of 100 and 95 existing variables, maxCount is 5, so 8
                    // grid rows trigger CountError. That message names the overall limit, not the
                    // room left.
                    int maxCount = MQTTConstantClass.MAX_VARIABLE - count;
                    int rowCount = this.dataGridView.Rows.Count;
                    if (rowCount > maxCount)
                    {
                        errorMessage = string.Format(CountErrorText, MQTTConstantClass.MAX_VARIABLE);
                    }
                    else
                    {
                        resultJArray = new JArray();
                        int index = 0;
                        // Holds the names already accepted in this pass. The default comparer is
                        // case sensitive, so "Temp" and "temp" both pass. With names A, B, A, the
                        // third row fails.
                        Dictionary<string, int> tempCheckDictionary = new Dictionary<string, int>();
                        do
                        {
                            // index is post-incremented, so row 0 is read first and the loop ends
                            // once index reaches rowCount. Entering the do-while without a check
                            // is fine because Count > 0 was tested above.
                            DataGridViewRow row = this.dataGridView.Rows[index++];
                            // The grid's empty new row is skipped, not validated, and adds nothing
                            // to the result.
                            if (!row.IsNewRow)
                            {
                                // Cells are read by index, so these positions must match the
                                // designer's column order: name, data type, IO type, QoS,
                                // interval, history, OPC, description.
                                DataGridViewVariableNameBoxCell2 NameCell = row.Cells[0] as DataGridViewVariableNameBoxCell2;
                                string name = NameCell.Value as string;
                                DataGridViewComboBoxCell dataTypeCell = row.Cells[1] as DataGridViewComboBoxCell;
                                string dataType = dataTypeCell.Value as string;
                                DataGridViewComboBoxCell ioTypeCell = row.Cells[2] as DataGridViewComboBoxCell;
                                string ioType = ioTypeCell.ChosenValue() as string;
                                DataGridViewComboBoxCell qosCell = row.Cells[3] as DataGridViewComboBoxCell;
                                string qos = qosCell.ChosenValue() as string;
                                DataGridViewIntegerBoxCell intervalCell = row.Cells[4] as DataGridViewIntegerBoxCell;
                                // The interval cell holds text, and RenderUI and the new-row
                                // handler write "1000" as a string. A value that is not a string
                                // reads as null here and is reported as missing.
                                string intervalStr = intervalCell.Value as string;
                                DataGridViewCheckBoxCell historyCell = row.Cells[5] as DataGridViewCheckBoxCell;
                                // Convert.ToBoolean returns false for a null value, so an
                                // untouched checkbox counts as unchecked.
                                bool history = Convert.ToBoolean(historyCell.Value);
                                DataGridViewCheckBoxCell opcCell = row.Cells[6] as DataGridViewCheckBoxCell;
                                bool opc = Convert.ToBoolean(opcCell.Value);
                                DataGridViewTextBoxCell descriptionCell = row.Cells[7] as DataGridViewTextBoxCell;
                                string description = descriptionCell.Value as string;
                                // The name checks come first, in this order: empty, longer than 30
                                // characters, taken on the server, then repeated within this grid.
                                if (name == null || name.Length < 1)
                                {
                                    errorMessage = NameNULL;
                                    break;
                                }
                                if (name.Length > 30)
                                {
                                    errorMessage = string.Format(NameIsTooLong, name, 30);
                                    break;
                                }
                                log.Debug("调用全局变量模块检查变量名称是否重复");
                                // repeat stays false when the check request fails, so an error
                                // lets the name go on to the local duplicate check.
                                bool repeat = false;
                                JToken repeatParam = new JObject();
                                repeatParam["Name"] = name;
                                // Makes one server round trip per row, so a grid of n filled rows
                                // makes up to n name checks before the result is built.
                                ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", repeatParam)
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
                                    errorMessage = string.Format(NameRepeat, name);
                                    break;
                                }
                                // Catches names repeated within this batch. A name is recorded
                                // only after it has passed every earlier name check on its row.
                                if (tempCheckDictionary.ContainsKey(name))
                                {
                                    errorMessage = string.Format(NameRepeat, name);
                                    break;
                                }
                                else
                                {
                                    tempCheckDictionary.Add(name, 1);
                                }
                                // The remaining fields are checked in column order. An empty data
                                // type, IO type, QoS or interval each has its own message.
                                if (dataType == null || dataType.Length < 1)
                                {
                                    errorMessage = DataTypeNULL;
                                    break;
                                }
                                if (ioType == null || ioType.Length < 1)
                                {
                                    errorMessage = IOTypeNULL;
                                    break;
                                }
                                if (qos == null || qos.Length < 1)
                                {
                                    errorMessage = QoSNULL;
                                    break;
                                }
                                if (intervalStr == null || intervalStr.Length < 1)
                                {
                                    errorMessage = IntervalNULL;
                                    break;
                                }
                                // int.Parse reads the text the integer box cell holds, so "1000"
                                // becomes the number 1000 in the JSON.
                                int interval = int.Parse(intervalStr);
                                // These property names form each entry of the VariableList sent by
                                // the add request. The import path reads the same names back from
                                // the server's parsed file.
                                JToken variableJToken = new JObject();
                                variableJToken["Name"] = name;
                                variableJToken["DataType"] = dataType;
                                variableJToken["IOType"] = ioType;
                                variableJToken["QoS"] = qos;
                                variableJToken["Interval"] = interval;
                                variableJToken["History"] = history;
                                variableJToken["OPC"] = opc;
                                variableJToken["Description"] = description;
                                resultJArray.Add(variableJToken);
                            }
                        }
                        while (index < rowCount);
                    }
                }
            }
            log.Debug("检查完成");
            // errorMessage is set only by a failing check, so a non-empty value means the loop
            // stopped early and the partly filled array is dropped.
            if (errorMessage != null && errorMessage.Length > 0)
            {
                MessageBox.Show(errorMessage, MessageType_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            else
            {
                return resultJArray;
            }
        }

        /// <summary>
        /// 检查用户的输入的数据, 并返回JToken对象
        /// </summary>
        /// <returns>包含父节点编号和变量列表的JToken对象</returns>
        private JToken Check()
        {
            // Adds the parent Id to the checked row list, giving an object with a ParentId and a
            // VariableList array. It returns null when Tag holds no JToken or when any row fails,
            // and okBtn_Click treats null as nothing to send.
            log.Debug("检查用户输入的数据是否正确...");
            JToken resultJToken = null;
            JArray variableJArray = null;
            JToken parentJToken = Tag as JToken;
            if (parentJToken != null)
            {
                string parentId = parentJToken.Value<string>("Id");
                variableJArray = CheckVariableList();
                if (variableJArray != null)
                {
                    resultJToken = new JObject();
                    resultJToken["ParentId"] = parentId;
                    resultJToken["VariableList"] = variableJArray;
                }
            }
            log.Debug("检查完成");
            return resultJToken;
        }

        #endregion 检查工具

        #region 渲染图形用户界面

        /// <summary>
        /// 渲染图形用户界面
        /// </summary>
        public void RenderUI()
        {
            // Runs from the Load handler. It fills the three lookup columns, gives the rows
            // already in the grid their defaults, and then registers the form on the GUI stack.
            log.Debug("调用公共模块获取MQTT数据类型列表");
            JArray dataTypeJArray = null;
            // A failed request leaves dataTypeJArray null and the data type column with no items,
            // and the rest of the setup still runs.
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
            if (dataTypeJArray != null && dataTypeJArray.Count > 0)
            {
                foreach (JToken dataTypeJToken in dataTypeJArray)
                {
                    string dataTypeName = dataTypeJToken.Value<string>("Name");
                    // Data types go in as plain strings, so the cell value is the name itself.
                    // This differs from the IO type and QoS columns, which bind a Name/Value
                    // table.
                    this.DataTypeColumn.Items.Add(dataTypeName);
                }
            }
            log.Debug("调用配置模块获取MQTT读写类型列表");
            JArray ioTypeJArray = null;
            ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeList", null)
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
            if (ioTypeJArray != null && ioTypeJArray.Count > 0)
            {
                // Each IO type becomes a table row with a display Name and a stored Value, both
                // held as strings.
                DataTable ioSource = new DataTable();
                ioSource.Columns.Add("Name");
                ioSource.Columns.Add("Value");
                foreach (JToken ioJToken in ioTypeJArray)
                {
                    string ioTypeName = ioJToken.Value<string>("Name");
                    string ioTypeValue = ioJToken.Value<string>("Value");
                    DataRow dataRow = ioSource.NewRow();
                    dataRow["Name"] = ioTypeName;
                    dataRow["Value"] = ioTypeValue;
                    ioSource.Rows.Add(dataRow);
                }
                // The IO type and QoS cells store Value while showing Name (under Mono they hold the
                // Name), and the validation reads the Value back through ChosenValue.
                IOTypeColumn.DisplayMember = "Name";
                IOTypeColumn.ValueMember = "Value";
                IOTypeColumn.DataSource = ioSource;
            }
            log.Debug("调用配置模块获取MQTT服务质量");
            JArray qosJArray = null;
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
                // Uses the same Name/Value table layout as the IO types, built from the QoS list.
                DataTable qosSource = new DataTable();
                qosSource.Columns.Add("Name");
                qosSource.Columns.Add("Value");
                foreach (JToken qosJToken in qosJArray)
                {
                    string qosName = qosJToken.Value<string>("Name");
                    string qosValue = qosJToken.Value<string>("Value");
                    DataRow dataRow = qosSource.NewRow();
                    dataRow["Name"] = qosName;
                    dataRow["Value"] = qosValue;
                    qosSource.Rows.Add(dataRow);
                }
                QoSColumn.DisplayMember = "Name";
                QoSColumn.ValueMember = "Value";
                QoSColumn.DataSource = qosSource;
            }
            // Under Mono a column's DataSource reaches only the rows made after it is set: the
            // grid's new row, made with the grid, is made again from the bound columns.
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToAddRows = true;
            this.dataGridView.SuspendLayout();
            // At load time the grid holds only the rows the reset above created. Each one gets the
            // first entry of each list and an interval of 1000.
            foreach (DataGridViewRow gridRow in dataGridView.Rows)
            {
                DataGridViewComboBoxCell dataTypeComboCell = gridRow.Cells[1] as DataGridViewComboBoxCell;
                if (dataTypeComboCell != null)
                {
                    if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                    {
                        if (dataTypeJArray.Count > 0)
                        {
                            // The first list entry acts as the default.
                            var dataTypeJToken = dataTypeJArray[0];
                            string dataTypeName = dataTypeJToken.Value<string>("Name");
                            dataTypeComboCell.Value = dataTypeName;
                        }
                    }
                }
                // For the bound columns the default is the first entry's Value, passed through
                // ValueFor before it is stored in the cell.
                DataGridViewComboBoxCell ioTypeComboCell = gridRow.Cells[2] as DataGridViewComboBoxCell;
                if (ioTypeComboCell != null)
                {
                    if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                    {
                        if (ioTypeJArray.Count > 0)
                        {
                            var ioTypeJToken = ioTypeJArray[0];
                            string ioTypeValue = ioTypeJToken.Value<string>("Value");
                            ioTypeComboCell.Value = ioTypeComboCell.ValueFor(ioTypeValue);
                        }
                    }
                }
                DataGridViewComboBoxCell qosComboCell = gridRow.Cells[3] as DataGridViewComboBoxCell;
                if (qosComboCell != null)
                {
                    if (qosJArray != null && qosJArray.Count > 0)
                    {
                        if (qosJArray.Count > 0)
                        {
                            var qosJToken = qosJArray[0];
                            string qosValue = qosJToken.Value<string>("Value");
                            qosComboCell.Value = qosComboCell.ValueFor(qosValue);
                        }
                    }
                }
                DataGridViewIntegerBoxCell intervalCell = gridRow.Cells[4] as DataGridViewIntegerBoxCell;
                if (intervalCell != null)
                {
                    // Stored as a string because CheckVariableList reads the interval cell with as
                    // string.
                    intervalCell.Value = "1000";
                }
            }
            this.dataGridView.ResumeLayout(true);
            // Pushed last, once the grid is ready. CloseUI pops it again when the form closes.
            GUIStack.Push(this);
        }

        #endregion 渲染图形用户界面

        #region 关闭图形用户界面

        /// <summary>
        /// 关闭图像用户界面
        /// </summary>
        public void CloseUI()
        {
            // Pops before clearing the fields, since GUIStack is needed for the pop. Afterwards
            // ServerClient and GUIStack are null, and the background-thread callbacks test for
            // that to tell whether the form has closed.
            GUIStack.Pop();
            ServerClient = null;
            GUIStack = null;
            LanguageHelper = null;
        }

        #endregion 关闭图形用户界面

        #region 窗体事件

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void AddSytavikMQTTVariableListPageForm_Load(object sender, EventArgs e)
        {
            // Points the import dialog at the user's Documents folder before the lists load.
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            RenderUI();
        }

        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void AddSytavikMQTTVariableListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // OK and Cancel both close through Close, which raises this handler, so the form
            // leaves the GUI stack and drops its references on either path.
            CloseUI();
        }

        #endregion 窗体事件

        #region 按钮事件

        /// <summary>
        /// 删除按钮点击事件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除按钮点击事件...");
            // A click that arrives while another handler holds ShieldEvent is ignored, not queued.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                DataGridViewSelectedRowCollection selectedRows = this.dataGridView.SelectedRows;
                if (selectedRows != null && selectedRows.Count >= 1)
                {
                    foreach (DataGridViewRow selectedRow in selectedRows)
                    {
                        // The new row is left in place, since the grid keeps it while adding rows
                        // is allowed.
                        if (selectedRow.IsNewRow)
                        {
                            continue;
                        }
                        this.dataGridView.Rows.Remove(selectedRow);
                    }
                }
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closes without sending anything and leaves NewVariableIdList untouched.
            this.Close();
        }

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加VelmoraMQTT变量的按钮点击事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                // Validation runs on the UI thread because it reads grid cells and may show a
                // message box. Only the add request moves to a worker thread.
                JToken resultJToken = Check();
                if (resultJToken != null)
                {
                    log.Debug("调用异步任务模块添加VelmoraMQTT变量列表");
                    // Local copies of the injected references, because CloseUI nulls the fields
                    // when the form closes and the worker reads these after that point.
                    IEventServerClient serverClient = ServerClient;
                    IGUIStack guiStack = GUIStack;
                    new Thread(new ThreadStart(() =>
                    {
                        // variableIdJArray stays null if the add request fails, and the form still
                        // closes below.
                        JArray variableIdJArray = null;
                        serverClient.CreateRequest("/Actuator/MQTT/Sytavik/AddVariableList", resultJToken)
                            .Success((variableIdListObject) =>
                            {
                                log.Debug("异步任务模块成功添加VelmoraMQTT变量列表");
                                variableIdJArray = variableIdListObject as JArray;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "异步任务模块未能成功添加VelmoraMQTT变量列表");
                            })
                            .Request();
                        // The returned ids go into the public NewVariableIdList only when the
                        // server returns at least one. Otherwise the field keeps its earlier
                        // value.
                        if (variableIdJArray != null && variableIdJArray.Count > 0)
                        {
                            this.NewVariableIdList = variableIdJArray.ToObject<List<string>>();
                        }
                        // Close runs on the UI thread by going through the root GUI. The GUIStack
                        // test skips Close when CloseUI has already run, for example when Cancel
                        // closed the form while the request was still in flight.
                        guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            if (this.GUIStack != null)
                            {
                                Close();
                            }
                        }));
                    })).Start();
                }
                // The flag stays set while the add thread runs; the form closes when it finishes.
                if (resultJToken == null)
                {
                    this.ShieldEvent = false;
                }
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 导入物模型文件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void importTSLButton_Click(object sender, EventArgs e)
        {
            log.Debug("导入Velmora物模型按钮点击事件...");
            if (!this.ShieldEvent)
            {
                // The flag covers only the dialog and the start of the worker. It is cleared right
                // after, so the parsed rows can arrive later while other handlers run.
                this.ShieldEvent = true;
                // Shown as a modal dialog over this form. Any result other than OK leaves the grid
                // untouched.
                DialogResult result = openFileDialog.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    string filePath = openFileDialog.FileName;
                    // Only the file's existence is checked here. The request carries the path, not
                    // the file's content.
                    if (File.Exists(filePath))
                    {
                        log.Debug("调用异步模块获取需要导入的VelmoraMQTT变量列表");
                        JToken importFileParam = new JObject();
                        importFileParam["FilePath"] = filePath;
                        // Copied for the same reason as in okBtn_Click: the worker can outlive a
                        // CloseUI call.
                        IEventServerClient serverClient = ServerClient;
                        IGUIStack guiStack = GUIStack;
                        new Thread(new ThreadStart(() =>
                        {
                            JArray variableJArray = null;
                            serverClient.CreateRequest("/Actuator/MQTT/Sytavik/ImportVariableList", importFileParam)
                                .Success((resultObject) =>
                                {
                                    log.Debug("异步模块成功获取需要导入的VelmoraMQTT变量列表");
                                    // The reply must be an object whose VariableList array holds
                                    // the rows. Any other shape leaves variableJArray null, and
                                    // nothing is added.
                                    JToken resultJToken = resultObject as JToken;
                                    if (resultJToken != null)
                                    {
                                        variableJArray = resultJToken["VariableList"] as JArray;
                                    }
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "异步模块未能成功获取需要导入的VelmoraMQTT变量列表");
                                })
                                .Request();
                            // An empty or failed import adds no rows and shows no message.
                            if (variableJArray != null && variableJArray.Count > 0)
                            {
                                // Rows are built on the UI thread. The ServerClient test stops the
                                // work if the form closed while the import request was running.
                                guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    if (ServerClient == null)
                                    {
                                        return;
                                    }
                                    // The three lookup lists are fetched again, so each imported
                                    // row's combo cells get the same choices the columns were
                                    // given in RenderUI.
                                    log.Debug("调用公共模块获取MQTT数据类型列表");
                                    JArray dataTypeJArray = null;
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
                                    log.Debug("调用配置模块获取MQTT读写类型列表");
                                    JArray ioTypeJArray = null;
                                    ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeList", null)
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
                                    log.Debug("调用配置模块获取MQTT服务质量");
                                    JArray qosJArray = null;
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
                                    this.dataGridView.SuspendLayout();
                                    // Each imported entry becomes a new row. Its cells are created
                                    // by hand and inserted at indexes 0 to 7, the same order in
                                    // which CheckVariableList reads them.
                                    foreach (JToken variableJToken in variableJArray)
                                    {
                                        string name = variableJToken.Value<string>("Name");
                                        string dataType = variableJToken.Value<string>("DataType");
                                        string ioType = variableJToken.Value<string>("IOType");
                                        string qos = variableJToken.Value<string>("QoS");
                                        // Interval is read as a string, matching the text the
                                        // integer box cell holds and that CheckVariableList
                                        // parses.
                                        string interval = variableJToken.Value<string>("Interval");
                                        bool history = variableJToken.Value<bool>("History");
                                        bool opc = variableJToken.Value<bool>("OPC");
                                        string description = variableJToken.Value<string>("Description");
                                        DataGridViewRow row = new DataGridViewRow();
                                        DataGridViewVariableNameBoxCell2 nameBoxCell = new DataGridViewVariableNameBoxCell2();
                                        nameBoxCell.Value = name;
                                        row.Cells.Insert(0, nameBoxCell);
                                        // Data type cells take plain name strings, so the imported
                                        // DataType is stored as it is.
                                        DataGridViewComboBoxCell dataTypeBoxCell = new DataGridViewComboBoxCell();
                                        if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                                        {
                                            foreach (JToken dataTypeJToken in dataTypeJArray)
                                            {
                                                string dataTypeName = dataTypeJToken.Value<string>("Name");
                                                dataTypeBoxCell.Items.Add(dataTypeName);
                                            }
                                        }
                                        dataTypeBoxCell.Value = dataType;
                                        row.Cells.Insert(1, dataTypeBoxCell);
                                        // IO type and QoS cells get their own Name/Value table for
                                        // each row, and the imported value passes through ValueFor
                                        // like the defaults in RenderUI.
                                        DataGridViewComboBoxCell ioTypeBoxCell = new DataGridViewComboBoxCell();
                                        if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                                        {
                                            DataTable ioSource = new DataTable();
                                            ioSource.Columns.Add("Name");
                                            ioSource.Columns.Add("Value");
                                            foreach (JToken ioTypeJToken in ioTypeJArray)
                                            {
                                                string ioTypeName = ioTypeJToken.Value<string>("Name");
                                                string ioTypeVaule = ioTypeJToken.Value<string>("Value");
                                                DataRow dataRow = ioSource.NewRow();
                                                dataRow["Name"] = ioTypeName;
                                                dataRow["Value"] = ioTypeVaule;
                                                ioSource.Rows.Add(dataRow);
                                            }
                                            ioTypeBoxCell.DisplayMember = "Name";
                                            ioTypeBoxCell.ValueMember = "Value";
                                            ioTypeBoxCell.DataSource = ioSource;
                                        }
                                        ioTypeBoxCell.Value = ioTypeBoxCell.ValueFor(ioType);
                                        row.Cells.Insert(2, ioTypeBoxCell);
                                        DataGridViewComboBoxCell qosBoxCell = new DataGridViewComboBoxCell();
                                        if (qosJArray != null && qosJArray.Count > 0)
                                        {
                                            DataTable qosSource = new DataTable();
                                            qosSource.Columns.Add("Name");
                                            qosSource.Columns.Add("Value");
                                            foreach (JToken qosJToken in qosJArray)
                                            {
                                                string qosName = qosJToken.Value<string>("Name");
                                                string qosValue = qosJToken.Value<string>("Value");
                                                DataRow dataRow = qosSource.NewRow();
                                                dataRow["Name"] = qosName;
                                                dataRow["Value"] = qosValue;
                                                qosSource.Rows.Add(dataRow);
                                            }
                                            qosBoxCell.DisplayMember = "Name";
                                            qosBoxCell.ValueMember = "Value";
                                            qosBoxCell.DataSource = qosSource;
                                        }
                                        qosBoxCell.Value = qosBoxCell.ValueFor(qos);
                                        row.Cells.Insert(3, qosBoxCell);
                                        DataGridViewIntegerBoxCell intervalBoxCell = new DataGridViewIntegerBoxCell();
                                        intervalBoxCell.Value = interval;
                                        row.Cells.Insert(4, intervalBoxCell);
                                        DataGridViewCheckBoxCell historyBoxCell = new DataGridViewCheckBoxCell();
                                        historyBoxCell.Value = history;
                                        row.Cells.Insert(5, historyBoxCell);
                                        DataGridViewCheckBoxCell opcBoxCell = new DataGridViewCheckBoxCell();
                                        opcBoxCell.Value = opc;
                                        row.Cells.Insert(6, opcBoxCell);
                                        DataGridViewTextBoxCell descriptionBoxCell = new DataGridViewTextBoxCell();
                                        descriptionBoxCell.Value = description;
                                        row.Cells.Insert(7, descriptionBoxCell);
                                        // Rows added here pass through no check; CheckVariableList
                                        // validates them when OK is pressed.
                                        this.dataGridView.Rows.Add(row);
                                    }
                                    this.dataGridView.ResumeLayout(true);
                                }));
                            }
                        })).Start();
                    }
                }
                // Cleared even when a worker was started, so the rows it adds later never hold the
                // flag.
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        #endregion 按钮事件

        #region 表格事件

        /// <summary>
        /// 表格行绘制结束事件，绘制表格的行号
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView view = sender as DataGridView;
            // Row numbers are 1-based: the row at index 0 shows "1" and index 9 shows "10".
            string rowIndex = (e.RowIndex + 1).ToString();
            StringFormat sf = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // The text box covers only the row header: the row's left edge, top and height, with
            // the header's width. The text is centred both ways.
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, view.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIndex, this.Font, SystemBrushes.ControlText, rectangle, sf);
        }

        /// <summary>
        /// 表格添加行之后（用户点击表格的新行），为新行的单元格设置默认值
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void dataGridView_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            // While another handler holds the flag, the defaults are skipped and a row added then
            // keeps its empty cells.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                DataGridViewRow row = e.Row;
                if (row != null)
                {
                    // Each user-added row triggers three server requests for the lookup lists. A
                    // failed list leaves its cell without a default.
                    JArray dataTypeJArray = null;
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
                    log.Debug("调用配置模块获取MQTT读写类型列表");
                    JArray ioTypeJArray = null;
                    ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeList", null)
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
                    log.Debug("调用配置模块获取MQTT服务质量");
                    JArray qosJArray = null;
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
                    this.dataGridView.SuspendLayout();
                    // The defaults match RenderUI: the first data type name, the first IO type and
                    // QoS Value through ValueFor, and an interval of "1000" as text.
                    DataGridViewComboBoxCell dataTypeComboCell = row.Cells[1] as DataGridViewComboBoxCell;
                    if (dataTypeComboCell != null)
                    {
                        if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                        {
                            if (dataTypeJArray.Count > 0)
                            {
                                JToken dataTypeJToken = dataTypeJArray[0];
                                string dataTypeName = dataTypeJToken.Value<string>("Name");
                                dataTypeComboCell.Value = dataTypeName;
                            }
                        }
                    }
                    DataGridViewComboBoxCell ioTypeComboCell = row.Cells[2] as DataGridViewComboBoxCell;
                    if (ioTypeComboCell != null)
                    {
                        if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                        {
                            if (ioTypeJArray.Count > 0)
                            {
                                JToken ioTypeJToken = ioTypeJArray[0];
                                string ioTypeValue = ioTypeJToken.Value<string>("Value");
                                ioTypeComboCell.Value = ioTypeComboCell.ValueFor(ioTypeValue);
                            }
                        }
                    }
                    DataGridViewComboBoxCell qosComboCell = row.Cells[3] as DataGridViewComboBoxCell;
                    if (qosComboCell != null)
                    {
                        if (qosJArray != null && qosJArray.Count > 0)
                        {
                            if (qosJArray.Count > 0)
                            {
                                JToken qosJToken = qosJArray[0];
                                string qosValue = qosJToken.Value<string>("Value");
                                qosComboCell.Value = qosComboCell.ValueFor(qosValue);
                            }
                        }
                    }
                    DataGridViewIntegerBoxCell intervalCell = row.Cells[4] as DataGridViewIntegerBoxCell;
                    if (intervalCell != null)
                    {
                        intervalCell.Value = "1000";
                    }
                    this.dataGridView.ResumeLayout(true);
                }
                this.ShieldEvent = false;
            }
        }
        #endregion 表格事件
    }
}
