/*
 * Collects several MBS variables in a grid and submits them together for the project whose JToken
 * the form reads from its Tag. On load, RenderUI fetches the data-type and IO-type lists from the
 * server client, fills the combo columns, gives existing rows default values and pushes the form
 * onto the GUI stack. On any close, CloseUI pops the form again and drops the service references.
 * Rows come from user typing, from the batch-generation dialog, or from a file import that runs on
 * a worker thread, and each source builds the seven cells in the grid's column order. OK runs
 * Check, which validates every row and the project's remaining variable room, then sends the list
 * on a worker thread and closes the form, keeping the returned ids in NewVariableIdList. All
 * handlers share the ShieldEvent flag so they ignore grid events raised while setup or another
 * handler is changing the grid.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// Project MBS variable list add page
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "MBSVariableListAddPageForm", Type = typeof(MBSVariableListAddPageForm))]
    public partial class MBSVariableListAddPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        #region Resource
        /// <summary>
        /// 程序会话
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言助手
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 获取日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 开关
        private bool ShieldEvent;
        #endregion

        /// <summary>
        /// 资源池
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 新变量ID列表
        /// </summary>
        public List<string> NewVariableIdList;

        #region GUI
        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            // The flag stays set for the whole setup, so CellValueChanged and UserAddedRow return
            // at once for the changes made while the combo lists and default cell values are
            // filled in. It is cleared at the end, just before the form goes onto the GUI stack.
            ShieldEvent = true;

            // 获取打开浏览文件夹的根目录
            this.openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // 调用配置模块获取MBS数据类型列表
            log.Debug("调用配置模块获取MBS数据类型列表");
            // This stays null unless the Success callback stores a JArray in it. A failed request
            // or a reply of another type leaves it null, and then none of the setup below runs,
            // not even the IO type request.
            JArray dataTypeJArray = null;
            ServerClient.CreateRequest("/Config/MBS/GetDataTypeList")
            .Success((object dataTypeListObject) =>
            {
                // 成功
                log.Debug("配置模块成功获取MBS数据类型列表");
                dataTypeJArray = dataTypeListObject as JArray;
            })
            .Error((Exception ex) =>
            {
                // 失败
                log.Error(ex, "配置模块未能成功获取MBS数据类型列表");
            })
            .Request();

            // Every later step, including the IO type request, sits inside this check. With no
            // data types, the grid keeps empty combo columns and its rows get no default values.
            if (dataTypeJArray != null && dataTypeJArray.Count > 0)
            {
                foreach (JToken itemJToken in dataTypeJArray)
                {
                    // Only the Name of each data-type entry is used, and the column holds these
                    // plain strings. A cell's Value is therefore the name itself, which
                    // CheckVariable sends as DataType and CellValueChanged compares with "BOOL".
                    string keyString = itemJToken.Value<string>("Name");
                    this.DataTypeColumn.Items.Add(keyString);
                }

                // 调用配置模块获取MBS读写类型列表
                log.Debug("调用配置模块获取MBS读写类型列表");
                // This is set only by a Success callback that receives a JArray. If it stays null
                // or empty, the IO type column gets no list, and the existing rows get no defaults
                // at all, data type included, because the row loop sits inside the check below.
                JArray ioTypeJArray = null;
                ServerClient.CreateRequest("/Config/MBS/GetIOTypeList")
                .Success((object ioTypeListObject) =>
                {
                    // 成功
                    log.Debug("配置模块成功获取MBS读写类型列表");
                    ioTypeJArray = ioTypeListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    // 失败
                    log.Error(ex, "配置模块未能成功获取MBS读写类型列表");
                })
                .Request();

                if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                {
                    // 创建下拉列表数据
                    DataTable ioDataTable = new DataTable();
                    // The table has three columns. Name and Value drive the combo binding below;
                    // OrderNumber is stored but not read anywhere in this form.
                    ioDataTable.Columns.Add("Name");
                    ioDataTable.Columns.Add("Value");
                    ioDataTable.Columns.Add("OrderNumber");

                    foreach (JToken itemJToken in ioTypeJArray)
                    {
                        string nameString = itemJToken.Value<string>("Name");
                        string valueString = itemJToken.Value<string>("Value");
                        int orderNumberInt = itemJToken.Value<int>("OrderNumber");

                        DataRow dataRow = ioDataTable.NewRow();
                        dataRow["Name"] = nameString;
                        dataRow["Value"] = valueString;
                        dataRow["OrderNumber"] = orderNumberInt;

                        // The table keeps the server's order, and ioTypeJArray[0] from that same
                        // order becomes the default IO type for the existing rows below.
                        ioDataTable.Rows.Add(dataRow);
                    }

                    // Under Mono an IO-type cell shows its value as it is, so it holds the Name;
                    // CheckVariable reads the Value back through ChosenValue.
                    IOTypeColumn.DisplayMember = "Name";
                    // DisplayMember and ValueMember are set before DataSource, so the list shows
                    // Name and stores Value from the moment it is attached.
                    IOTypeColumn.ValueMember = "Value";
                    IOTypeColumn.DataSource = ioDataTable;

                    // 初始化表格单元格
                    this.dataGridView.SuspendLayout();

                    // Every row already in the grid gets the first data type, the first IO type
                    // and bit offset "0" as starting values. The cells are found by position (1, 2
                    // and 4), so these indices must follow the column order set in
                    // InitializeComponent.
                    foreach (DataGridViewRow itemRow in this.dataGridView.Rows)
                    {
                        // The as cast gives null for a cell of another type, and such a cell is
                        // simply left alone.
                        var dataTypeCell = itemRow.Cells[1] as DataGridViewComboBoxCell;
                        if (dataTypeCell != null)
                        {
                            if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                            {
                                if (dataTypeJArray.Count > 0)
                                {
                                    JToken itemToken = dataTypeJArray[0];
                                    string nameString = itemToken.Value<string>("Name");
                                    // The first entry's Name becomes the value. ShieldEvent is
                                    // set, so CellValueChanged skips this change and the bit
                                    // offset cell keeps its current ReadOnly state, whatever this
                                    // type is.
                                    dataTypeCell.Value = nameString;
                                }
                            }
                        }

                        var ioTypeCell = itemRow.Cells[2] as DataGridViewComboBoxCell;
                        if (ioTypeCell != null)
                        {
                            if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                            {
                                if (ioTypeJArray.Count > 0)
                                {
                                    // Under Mono the column's list reaches only the rows made after it.
                                    ioTypeCell.DisplayMember = "Name";
                                    ioTypeCell.ValueMember = "Value";
                                    ioTypeCell.DataSource = ioDataTable;
                                    // The first IO type is chosen by its Value string and passed
                                    // through ValueFor, the same route that batch generation,
                                    // import and UserAddedRow use when they set an IO type cell.
                                    ioTypeCell.Value = ioTypeCell.ValueFor(ioTypeJArray[0].Value<string>("Value"));
                                }
                            }
                        }

                        var bitOffsetCell = itemRow.Cells[4] as DataGridViewComboBoxCell;
                        if (bitOffsetCell != null)
                        {
                            // The default is the text "0", matching the string items of
                            // BitOffsetColumn; CheckVariable later turns it into an int with
                            // int.Parse.
                            bitOffsetCell.Value = "0";
                        }
                    }

                    // This pairs with the SuspendLayout above, so the grid is laid out once after
                    // all rows have been updated.
                    this.dataGridView.ResumeLayout(true);
                }
            }

            // The flag is cleared here, so user edits are handled from now on. If any request
            // above failed, the form still opens, only with fewer lists or defaults.
            ShieldEvent = false;
            // The form is pushed only after setup is complete, and CloseUI pops it again.
            // importBtn_Click later uses GUIStack.Peek() as the owner of its file type dialog.
            GUIStack.Push(this);
        }

        /// <summary>
        /// Runs from FormClosing on every close. It pops this form off the GUI stack and then drops
        /// the service references, so any later use of ServerClient, LanguageHelper or AppSession
        /// from this instance finds null.
        /// </summary>
        public void CloseUI()
        {
            if (GUIStack != null)
            {
                GUIStack.Pop();
                // GUIStack is nulled after the pop, so a second call does not pop another form off
                // the stack.
                GUIStack = null;
            }

            // The submit thread in okBtn_Click keeps its own copy of ServerClient because these
            // fields are cleared here while that thread may still be running.
            LanguageHelper = null;
            ServerClient = null;
            AppSession = null;
        }
        #endregion

        #region Constructs
        /// <summary>
        /// Builds the designer layout; the combo lists and default values are filled later, by
        /// RenderUI, when the form loads.
        /// </summary>
        public MBSVariableListAddPageForm()
        {
            // InitializeComponent wires every grid and button handler, so the flag must already be
            // true before it runs; anything the designer code triggers is then ignored by the
            // guarded handlers.
            ShieldEvent = true;
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first IO type cell edited
            // would otherwise make it on binding its list, and the grid would commit the cell blank.
            BindingContext = new BindingContext();
            ShieldEvent = false;
        }
        #endregion

        #region Method
        /// <summary>
        /// 检查数据行
        /// </summary>
        /// <param name="row">数据行</param>
        /// <returns>变量</returns>
        private JToken CheckVariable(DataGridViewRow row, Dictionary<string, int> nameDic)
        {
            // Validates one grid row and turns it into a variable JObject. It returns null both
            // for rows it ignores (null or the new-row placeholder) and after showing an error
            // box, so a null from a real row means the user has already been told why. nameDic
            // collects the names accepted so far in the current pass.
            JToken variableJToken = null;

            if (row == null)
                return null;

            if (row.IsNewRow)
                return null;

            // 获取多语言结果
            string typeString = this.LanguageHelper.Translate("${MBS.MessageType.Error}");
            // All seven messages are translated up front, although at most one of them is shown
            // for a row.
            string messageString1 = this.LanguageHelper.Translate("${MBS.GUI.Variable.NameNULL}");
            string messageString2 = this.LanguageHelper.Translate("${MBS.GUI.Variable.NameIsTooLong}");
            string messageString3 = this.LanguageHelper.Translate("${MBS.GUI.Variable.NameRepeat}");
            string messageString4 = this.LanguageHelper.Translate("${MBS.GUI.Variable.DataTypeNULL}");
            string messageString5 = this.LanguageHelper.Translate("${MBS.GUI.Variable.IOTypeNULL}");
            string messageString6 = this.LanguageHelper.Translate("${MBS.GUI.Variable.AddrOffsetNULL}");
            string messageString7 = this.LanguageHelper.Translate("${MBS.GUI.Variable.BitOffsetNULL}");

            // 参数
            var variableNameCell = row.Cells[0] as DataGridViewVariableNameBoxCell;
            // Each cell is read by position 0–6, in the column order of InitializeComponent. The
            // Value as string read gives null for a value that is not a string, so an offset
            // stored as a number instead of text would be read as missing.
            string nameStr = variableNameCell.Value as string;
            var dataTypeCell = row.Cells[1] as DataGridViewComboBoxCell;
            string dataTypeStr = dataTypeCell.Value as string;
            var ioTypeCell = row.Cells[2] as DataGridViewComboBoxCell;
            string ioTypeStr = ioTypeCell.ChosenValue() as string;
            var addrOffsetCell = row.Cells[3] as DataGridViewIntegerBoxCell;
            string addrOffsetStr = addrOffsetCell.Value as string;
            var bitOffsetCell = row.Cells[4] as DataGridViewComboBoxCell;
            string bitOffsetStr = bitOffsetCell.Value as string;
            var opcCell = row.Cells[5] as DataGridViewCheckBoxCell;
            // Convert.ToBoolean returns false for a null Value, so an OPC cell the user never
            // touched counts as unchecked.
            bool opcBool = Convert.ToBoolean(opcCell.Value);
            var descriptionCell = row.Cells[6] as DataGridViewTextBoxCell;
            // The description may be null or empty; it is copied as it is, with no check.
            string descriptionStr = descriptionCell.Value as string;

            // 判断数据
            if (string.IsNullOrEmpty(nameStr))
            {
                // Each failed check shows one modal error box owned by this form and returns null
                // at once, so only the first problem in a row is reported.
                MessageBox.Show(this,
                messageString1,
                typeString,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // Names of up to 30 characters pass, and a 31-character name is refused. The name and
            // the limit 30 are passed to string.Format as arguments 0 and 1 of the translated
            // message.
            if (nameStr.Length > 30)
            {
                string messageString = string.Format(messageString2, nameStr, 30);
                MessageBox.Show(this,
                messageString,
                typeString,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // 调用全局变量模块检查变量名称是否重复
            log.Debug("调用全局变量模块检查变量名称是否重复");
            // repeat stays false unless the server replies true. If the check request fails, the
            // name counts as not taken on the server, and only the grid-local check below applies.
            bool repeat = false;
            JToken checkRepeatVariableParam = new JObject();
            checkRepeatVariableParam["Name"] = nameStr;

            ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", checkRepeatVariableParam)
            .Success((object repeatObject) =>
            {
                // 成功
                log.Debug("全局变量模块成功检查变量名称是否重复");
                repeat = (bool)repeatObject;
            })
            .Error((Exception ex) =>
            {
                // 失败
                log.Error(ex, "全局变量模块未能成功检查变量名称是否重复");
            })
            .Request();

            if (repeat)
            {
                string messageString = string.Format(messageString3, nameStr);
                MessageBox.Show(this,
                messageString,
                typeString,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // nameDic holds the names already accepted from earlier rows in this pass. Two rows
            // with the same name therefore fail on the second one, with the same message as a
            // server-side repeat. The dictionary uses the default case-sensitive comparer, so
            // "Abc" and "abc" both pass.
            if (nameDic.ContainsKey(nameStr))
            {
                string messageString = string.Format(messageString3, nameStr);
                MessageBox.Show(this,
                messageString,
                typeString,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // The name is recorded before the remaining checks. If a later check fails,
            // CheckVariableList throws away the whole pass together with this dictionary, so no
            // stale name carries over.
            nameDic.Add(nameStr, 1);

            if (string.IsNullOrEmpty(dataTypeStr))
            {
                MessageBox.Show(this,
                messageString4,
                typeString,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            if (string.IsNullOrEmpty(ioTypeStr))
            {
                MessageBox.Show(this,
                messageString5,
                typeString,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // The offsets are kept as strings in their cells. An address offset that is empty or
            // not a whole number (a lone "-" in the integer box) is refused.
            if (!int.TryParse(addrOffsetStr, out int addrOffsetInt))
            {
                MessageBox.Show(this,
                messageString6,
                typeString,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // The bit offset must be non-empty text. Rows whose data type is not BOOL carry "0"
            // here when it was set by CellValueChanged, UserAddedRow, batch generation or import.
            if (string.IsNullOrEmpty(bitOffsetStr))
            {
                MessageBox.Show(this,
                messageString7,
                typeString,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // int.Parse throws on text that is not an integer. It relies on the "0" to "7" items to
            // hold digits only.
            int bitOffsetInt = int.Parse(bitOffsetStr);

            // 生成数据模型
            variableJToken = new JObject();
            // Both offsets go into the JObject as integers and OPC as a boolean, while IOType
            // holds the ChosenValue string rather than the displayed name.
            variableJToken["Name"] = nameStr;
            variableJToken["DataType"] = dataTypeStr;
            variableJToken["IOType"] = ioTypeStr;
            variableJToken["AddrOffset"] = addrOffsetInt;
            variableJToken["BitOffset"] = bitOffsetInt;
            variableJToken["OPC"] = opcBool;
            variableJToken["Description"] = descriptionStr;

            return variableJToken;
        }
        /// <summary>
        /// 检查数据表格
        /// </summary>
        /// <returns>变量数据</returns>
        private JArray CheckVariableList()
        {
            // Builds a JArray from every filled row. It returns null if the Tag holds no project,
            // the grid is empty, the project's room would be exceeded, or any row fails
            // CheckVariable. It never returns a partly checked list.
            JArray variableJArray = null;

            JToken projectJToken = this.Tag as JToken;
            if (projectJToken == null)
                return null;

            // The project Id from the Tag is the argument of the count request below; Check reads
            // the same Tag again for ParentId.
            string idString = projectJToken.Value<string>("Id");
            if (this.dataGridView.Rows == null)
                return null;

            if (this.dataGridView.Rows.Count < 1)
                return null;

            // Rows.Count is taken as the number of variables to add when the room check below
            // runs.
            int variableCountInt = this.dataGridView.Rows.Count;

            // 调用数据库模块获取MBS变量数量
            log.Debug("调用数据库模块获取MBS变量数量");
            // countInt stays 0 if the request fails, so the check then allows the full
            // MAX_VARIABLE_COUNT.
            int countInt = 0;
            ServerClient.CreateRequest("/MBS/GetVariableCount", idString)
            .Success((object countObject) =>
            {
                // 成功
                log.Debug("数据库模块成功获取MBS变量数量");
                countInt = (int)countObject;
            })
            .Error((Exception ex) =>
            {
                // 失败
                log.Error(ex, "数据库模块未能成功获取MBS变量数量");
            })
            .Request();

            // This is the room left for the project: the constant minus the variables it already
            // has. For example, with a constant of 100 and 95 stored, variableLimit is 5, so a
            // count of 6 is refused and a count of 5 passes.
            int variableLimit = MBSConstClass.MAX_VARIABLE_COUNT - countInt;
            if (variableCountInt > variableLimit)
            {
                // 获取多语言结果
                string typeString = this.LanguageHelper.Translate("${MBS.MessageType.Error}");
                string messageString1 = this.LanguageHelper.Translate("${MBS.GUI.Variable.CountError}");
                // The message is formatted with the total limit, not with the room that is left.
                string messageString = string.Format(messageString1, MBSConstClass.MAX_VARIABLE_COUNT);
                MessageBox.Show(this,
                messageString,
                typeString,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                return null;
            }

            // One dictionary is shared by all CheckVariable calls of this pass, which is how
            // duplicate names across rows are found. Only its keys matter; the int value is never
            // read.
            variableJArray = new JArray();

            // 字典
            Dictionary<string, int> nameDic = new Dictionary<string, int>();

            foreach (DataGridViewRow rowItem in this.dataGridView.Rows)
            {
                // The placeholder row at the bottom is skipped here because CheckVariable returns
                // null for it, and this loop would treat that null as a failed row.
                if (rowItem.IsNewRow)
                    continue;

                // Rows are checked top to bottom. The first failing row, after its own error box,
                // stops the loop and discards everything built so far.
                JToken variableJToken = CheckVariable(rowItem, nameDic);
                if (variableJToken == null)
                {
                    variableJArray.Clear();
                    variableJArray = null;
                    return null;
                }

                variableJArray.Add(variableJToken);
            }

            // A grid holding only the placeholder row yields an empty array, and so null here.
            return variableJArray.Count > 0 ? variableJArray : null;
        }
        /// <summary>
        /// 检查项目
        /// </summary>
        /// <returns>项目数据</returns>
        private JToken Check()
        {
            // Wraps the checked rows with the parent id taken from the Tag. A null result means
            // nothing is sent; when the cause was a bad row or too many variables, the message has
            // already been shown.
            JToken projectJToken = null;

            JToken parentJToken = this.Tag as JToken;
            if (parentJToken == null)
                return null;

            string parentIdString = parentJToken.Value<string>("Id");

            JArray variableJArray = CheckVariableList();
            if (variableJArray == null)
                return null;

            if (variableJArray.Count < 1)
                return null;

            // 生成数据项模型
            projectJToken = new JObject();
            projectJToken["ParentId"] = parentIdString;
            // The object sent to /Actuator/MBS/AddVariableList is ParentId plus a VariableList
            // array, each entry built by CheckVariable.
            projectJToken["VariableList"] = variableJArray;

            return projectJToken;
        }
        #endregion

        #region Event
        /// <summary>
        /// 加载完成事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void MBSVariableListAddPageForm_Load(object sender, EventArgs e)
        {
            // RenderUI uses ServerClient and GUIStack without null checks, so these public fields
            // must be set before the form is shown.
            RenderUI();
        }

        /// <summary>
        /// 关闭完成事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void MBSVariableistAddPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close goes through here, whether from OK, Cancel or the window frame, and so
            // through CloseUI.
            CloseUI();
        }

        /// <summary>
        /// 行后绘制事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            var dataGridView = sender as DataGridView;

            // 设置行头显示
            string rowIndexString = (e.RowIndex + 1).ToString();
            // Draws the 1-based row number, centred, in the row header after each row is painted.
            // For example, the row at index 0 shows "1", and a placeholder at index 4 shows "5".
            var centerFormat = new StringFormat();
            centerFormat.Alignment = StringAlignment.Center;
            centerFormat.LineAlignment = StringAlignment.Center;
            // The rectangle covers only the row header: its left edge, top and height come from
            // the row bounds, and its width from RowHeadersWidth.
            var headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIndexString, this.Font, SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        /// <summary>
        /// 删除按钮点击事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            // Removes each selected row except the placeholder new row, which the grid does not
            // let code remove. SelectedRows holds only fully selected rows, so a selection of
            // single cells removes nothing.
            log.Debug("删除按钮点击事件...");

            if (!ShieldEvent)
            {
                // The flag keeps the guarded grid handlers from reacting while rows are removed.
                ShieldEvent = true;

                var selectedRowCollection = this.dataGridView.SelectedRows;
                if (selectedRowCollection != null && selectedRowCollection.Count > 0)
                {
                    foreach (DataGridViewRow selectedRow in selectedRowCollection)
                    {
                        if (selectedRow.IsNewRow)
                            continue;
                        else
                            this.dataGridView.Rows.Remove(selectedRow);
                    }
                }

                ShieldEvent = false;
            }

            log.Debug("事件完成");
        }

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // A click while a submit is running, or while another guarded action is under way, is
            // ignored here.
            if (ShieldEvent)
                return;

            ShieldEvent = true;

            // 检查变量列表
            JToken addVariableListParam = Check();
            // When the check fails, the flag is released at once, so the user can correct the rows
            // and press OK again.
            if (addVariableListParam == null)
            {
                ShieldEvent = false;
                return;
            }

            // 创建异步任务线程
            log.Debug("调用异步任务模块添加MBS变量列表");
            // The submit runs off the UI thread, so the form stays responsive while the server
            // works. ShieldEvent stays set while it runs, so a second OK cannot submit the rows
            // again.
            IEventServerClient serverClient = ServerClient;
            // The worker uses serverClient, the local copy taken just above, because CloseUI sets
            // the ServerClient field to null when the form closes.
            Thread thread = new Thread(delegate ()
            {
                JArray variableIdJArray = null;
                Exception addException = null;
                serverClient.CreateRequest("/Actuator/MBS/AddVariableList", addVariableListParam)
                .Success((object variableIdListObject) =>
                {
                    // 成功
                    log.Debug("异步任务模块成功添加MBS变量列表");
                    variableIdJArray = variableIdListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    // 失败
                    log.Error(ex, "异步任务模块未能成功添加MBS变量列表");
                    // addException stays null on success, and the UI-thread step below then closes
                    // the form, even if no ids came back.
                    addException = ex;
                })
                .Request();

                // 保存新变量ID列表
                if (variableIdJArray != null && variableIdJArray.Count > 0)
                {
                    // The list is set on the worker thread before the form closes, so the code
                    // that opened the form can read the new ids afterwards. It stays null if the
                    // reply held none.
                    NewVariableIdList = variableIdJArray.ToObject<List<string>>();
                }

                // 界面线程调用; a form closed meanwhile is left as it is.
                try
                {
                    // Invoke blocks the worker until the delegate has run on the form's thread.
                    // ObjectDisposedException and InvalidOperationException are what Invoke raises
                    // when the form or its window handle no longer exists.
                    this.Invoke(new MethodInvoker(delegate ()
                    {
                        // A failed submit keeps the form and its rows open, and OK usable again.
                        if (addException != null)
                        {
                            ShieldEvent = false;
                            // LanguageHelper is still set here because CloseUI has not run yet.
                            // The text shown is the exception message itself, not a translated
                            // one.
                            string typeString = this.LanguageHelper.Translate("${MBS.MessageType.Error}");
                            MessageBox.Show(this,
                            addException.Message,
                            typeString,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        // Close raises FormClosing, which runs CloseUI. ShieldEvent is left set,
                        // so no other guarded action starts while the form goes away.
                        Close();
                    }));
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            });
            thread.Start();
        }

        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Cancel just closes the form: nothing is sent, and NewVariableIdList keeps whatever
            // value it had.
            Close();
        }

        /// <summary>
        /// 单元格值改变事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Changes made by code under ShieldEvent are ignored here. The flag is then raised
            // again, so setting the bit offset below does not re-enter this handler.
            if (ShieldEvent)
                return;

            ShieldEvent = true;

            // Any edit that gets past the flag enables OK.
            okBtn.Enabled = true;

            // Only the data type column (index 1) drives the bit offset: BOOL makes it editable,
            // while any other non-empty type resets it to "0" and locks it. For example, switching
            // a row from BOOL with bit 5 to another type turns the 5 into 0.
            if (e.ColumnIndex == 1)
            {
                DataGridViewRow dataGridViewRow = this.dataGridView.Rows[e.RowIndex];
                if (dataGridViewRow != null)
                {
                    var dataTypeCell = dataGridViewRow.Cells[1] as DataGridViewComboBoxCell;
                    var bitOffsetCell = dataGridViewRow.Cells[4] as DataGridViewComboBoxCell;
                    if (dataTypeCell != null && bitOffsetCell != null)
                    {
                        string dataTypeValue = dataTypeCell.Value as string;
                        // An empty or non-string data type leaves the bit offset cell untouched.
                        if (dataTypeValue != null && dataTypeValue.Length > 0)
                        {
                            if (dataTypeValue == "BOOL")
                            {
                                bitOffsetCell.ReadOnly = false;
                            }
                            else
                            {
                                bitOffsetCell.Value = "0";
                                bitOffsetCell.ReadOnly = true;
                            }
                        }
                    }
                }
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// 批量生成按钮点击事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void batchGenBtn_Click(object sender, EventArgs e)
        {
            // The batch dialog comes from the app session and is shown modally. Its result is read
            // from its Tag afterwards, and a missing or empty JArray adds nothing.
            if (ShieldEvent)
                return;

            ShieldEvent = true;

            MBSVariableBatchGenPageForm batchGenForm = AppSession.GetAppBean("MBSVariableBatchGenPageForm").GetValue<MBSVariableBatchGenPageForm>();
            batchGenForm.ShowDialog(this);

            JArray retJArray = batchGenForm.Tag as JArray;
            if (retJArray != null && retJArray.Count > 0)
            {
                // 启用确定按钮
                okBtn.Enabled = true;

                // 调用配置模块获取MBS数据类型列表
                log.Debug("调用配置模块获取MBS数据类型列表");
                // Both lists are fetched once per click and reused for every generated row, but
                // each row still gets its own copy of the data type items and its own IO
                // DataTable.
                JArray dataTypeJArray = null;
                ServerClient.CreateRequest("/Config/MBS/GetDataTypeList")
                .Success((object dataTypeListObject) =>
                {
                    // 成功
                    log.Debug("配置模块成功获取MBS数据类型列表");
                    dataTypeJArray = dataTypeListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    // 失败
                    log.Error(ex, "配置模块未能成功获取MBS数据类型列表");
                })
                .Request();

                // 调用配置模块获取MBS读写类型列表
                log.Debug("调用配置模块获取MBS读写类型列表");
                JArray ioTypeJArray = null;
                ServerClient.CreateRequest("/Config/MBS/GetIOTypeList")
                .Success((object ioTypeListObject) =>
                {
                    // 成功
                    log.Debug("配置模块成功获取MBS读写类型列表");
                    ioTypeJArray = ioTypeListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    // 失败
                    log.Error(ex, "配置模块未能成功获取MBS读写类型列表");
                })
                .Request();

                // 添加行
                foreach (JToken itemToken in retJArray)
                {
                    // The offsets are read as ints here and stored back as strings below, because
                    // CheckVariable reads every offset cell as a string.
                    string nameString = itemToken.Value<string>("Name");
                    string dataTypeString = itemToken.Value<string>("DataType");
                    string ioTypeString = itemToken.Value<string>("IOType");
                    int addrOffsetInt = itemToken.Value<int>("AddrOffset");
                    int bitOffsetInt = itemToken.Value<int>("BitOffset");
                    bool opcBool = itemToken.Value<bool>("OPC");
                    string descriptionString = itemToken.Value<string>("Description");

                    // 生成DataGridView行
                    var rowItem = new DataGridViewRow();
                    // The row keeps its source token in Tag; nothing in this form reads it back.
                    rowItem.Tag = itemToken;

                    // 生成DataGridView单元格-Name
                    var nameCell = new DataGridViewVariableNameBoxCell();
                    nameCell.Value = nameString;
                    // Cells are inserted at positions 0–6 in the grid's column order, and
                    // CheckVariable and the other handlers find them by these indices.
                    rowItem.Cells.Insert(0, nameCell);

                    // 生成DataGridView单元格-DataType
                    var dataTypeCell = new DataGridViewComboBoxCell();
                    if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                    {
                        foreach (JToken itemJToken in dataTypeJArray)
                        {
                            string keyString = itemJToken.Value<string>("Name");
                            dataTypeCell.Items.Add(keyString);
                        }
                        // The generated data type is set only when the list loaded. Otherwise the
                        // cell has no items and no value, and CheckVariable refuses the row with
                        // the data type message.
                        dataTypeCell.Value = dataTypeString;
                    }
                    rowItem.Cells.Insert(1, dataTypeCell);

                    // 生成DataGridView单元格-IOType
                    var ioTypeCell = new DataGridViewComboBoxCell();
                    if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                    {
                        // 创建下拉列表数据
                        DataTable ioDataTable = new DataTable();
                        ioDataTable.Columns.Add("Name");
                        ioDataTable.Columns.Add("Value");
                        ioDataTable.Columns.Add("OrderNumber");

                        foreach (JToken itemJToken in ioTypeJArray)
                        {
                            string ioNameString = itemJToken.Value<string>("Name");
                            string valueString = itemJToken.Value<string>("Value");
                            string orderNumberString = itemJToken.Value<string>("OrderNumber");

                            DataRow dataRow = ioDataTable.NewRow();
                            dataRow["Name"] = ioNameString;
                            dataRow["Value"] = valueString;
                            dataRow["OrderNumber"] = orderNumberString;

                            ioDataTable.Rows.Add(dataRow);
                        }

                        ioTypeCell.DisplayMember = "Name";
                        ioTypeCell.ValueMember = "Value";
                        ioTypeCell.DataSource = ioDataTable;
                    }
                    // The IO type is set even when the list failed to load and the cell has no data
                    // source (then as its Value; under Mono, with the list, as its Name).
                    ioTypeCell.Value = ioTypeCell.ValueFor(ioTypeString);
                    rowItem.Cells.Insert(2, ioTypeCell);

                    // 生成DataGridView单元格-AddrOffset
                    var addrOffsetCell = new DataGridViewIntegerBoxCell();
                    // Stored as text, so 12 becomes "12" and the string read in CheckVariable
                    // finds it.
                    addrOffsetCell.Value = addrOffsetInt.ToString();
                    rowItem.Cells.Insert(3, addrOffsetCell);

                    // 生成DataGridView单元格-BitOffset
                    var bitOffsetCell = new DataGridViewComboBoxCell();
                    bitOffsetCell.Items.AddRange(new object[] { "0", "1", "2", "3", "4", "5", "6", "7" });
                    // Stored as text matching the "0" to "7" items; for example, 3 becomes "3".
                    bitOffsetCell.Value = bitOffsetInt.ToString();
                    rowItem.Cells.Insert(4, bitOffsetCell);

                    // This is the same rule as in CellValueChanged: only BOOL keeps the generated
                    // bit offset and stays editable, and any other type is reset to "0" and
                    // locked. Here the cell is finished before the row is added.
                    if (dataTypeString == "BOOL")
                    {
                        bitOffsetCell.ReadOnly = false;
                    }
                    else
                    {
                        bitOffsetCell.Value = "0";
                        bitOffsetCell.ReadOnly = true;
                    }

                    // 生成DataGridView单元格-OPC
                    var opcCell = new DataGridViewCheckBoxCell();
                    // OPC and the description are copied straight from the generated item.
                    opcCell.Value = opcBool;
                    rowItem.Cells.Insert(5, opcCell);

                    // 生成DataGridView单元格-Description
                    var descriptionCell = new DataGridViewTextBoxCell();
                    descriptionCell.Value = descriptionString;
                    rowItem.Cells.Insert(6, descriptionCell);

                    // 添加行
                    this.dataGridView.Rows.Add(rowItem);
                }
            }

            // The flag is released only after the dialog has closed and all rows are in, so no
            // guarded handler reacted to the inserted rows.
            ShieldEvent = false;
        }

        /// <summary>
        /// 用户添加行事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void dataGridView_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (ShieldEvent)
                return;

            ShieldEvent = true;

            // The cells of e.Row get the first data type, the first IO type and bit offset "0",
            // the same defaults RenderUI gives to the rows present at load.
            DataGridViewRow dataGridViewRow = e.Row;
            if (dataGridViewRow != null)
            {
                var dataTypeCell = dataGridViewRow.Cells[1] as DataGridViewComboBoxCell;
                if (dataTypeCell != null)
                {
                    // 调用配置模块获取MBS数据类型列表
                    JArray dataTypeJArray = null;
                    // Unlike in RenderUI, the two lists are fetched again for every added row, and
                    // each request is made only if the matching cell is a combo box cell.
                    ServerClient.CreateRequest("/Config/MBS/GetDataTypeList")
                    .Success((object dataTypeListObject) =>
                    {
                        // 成功
                        log.Debug("配置模块成功获取MBS数据类型列表");
                        dataTypeJArray = dataTypeListObject as JArray;
                    })
                    .Error((Exception ex) =>
                    {
                        // 失败
                        log.Error(ex, "配置模块未能成功获取MBS数据类型列表");
                    })
                    .Request();

                    if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                    {
                        if (dataTypeJArray.Count > 0)
                        {
                            JToken itemToken = dataTypeJArray[0];
                            string nameString = itemToken.Value<string>("Name");
                            // If the request fails, the data type stays empty and CheckVariable
                            // refuses the row until the user picks one. The value is set under
                            // ShieldEvent, so CellValueChanged does not update the bit offset's
                            // ReadOnly state for it.
                            dataTypeCell.Value = nameString;
                        }
                    }
                }

                var ioTypeCell = dataGridViewRow.Cells[2] as DataGridViewComboBoxCell;
                if (ioTypeCell != null)
                {
                    // 调用配置模块获取MBS读写类型列表
                    log.Debug("调用配置模块获取MBS读写类型列表");
                    JArray ioTypeJArray = null;
                    ServerClient.CreateRequest("/Config/MBS/GetIOTypeList")
                    .Success((object ioTypeListObject) =>
                    {
                        // 成功
                        log.Debug("配置模块成功获取MBS读写类型列表");
                        ioTypeJArray = ioTypeListObject as JArray;
                    })
                    .Error((Exception ex) =>
                    {
                        // 失败
                        log.Error(ex, "配置模块未能成功获取MBS读写类型列表");
                    })
                    .Request();

                    if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                    {
                        if (ioTypeJArray.Count > 0)
                        {
                            JToken itemToken = ioTypeJArray[0];
                            // The cell takes its list from IOTypeColumn, which RenderUI bound
                            // before this row existed; only the first entry's Value is passed in.
                            ioTypeCell.Value = ioTypeCell.ValueFor(itemToken.Value<string>("Value"));
                        }
                    }
                }

                var bitOffsetCell = dataGridViewRow.Cells[4] as DataGridViewComboBoxCell;
                if (bitOffsetCell != null)
                {
                    // Bit offset "0" is set whatever the default data type turned out to be.
                    bitOffsetCell.Value = "0";
                }
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// 导入按钮点击事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void importBtn_Click(object sender, EventArgs e)
        {
            // Import runs in three steps. A modal dialog picks the file type, the open-file dialog
            // picks the path, and a worker thread asks the server to read the file and then builds
            // the rows back on the UI thread. Cancelling either dialog, or making an empty choice,
            // ends the click with nothing changed.
            if (ShieldEvent)
                return;

            ShieldEvent = true;

            string fileTypeString = "Import";

            // 提示选择数据类型
            MBSCSVFileTypeForm fileTypeForm = AppSession.GetAppBean("MBSCSVFileTypeForm").GetValue<MBSCSVFileTypeForm>();
            // The Tag tells the file type dialog it is used for import; the choice is read back
            // from its FileType property.
            fileTypeForm.Tag = fileTypeString;

            // The dialog is owned by the form on top of the GUI stack, not passed this directly.
            DialogResult fileTypeResult = fileTypeForm.ShowDialog(GUIStack.Peek());
            if (fileTypeResult == DialogResult.OK)
            {
                string fileTypeStr = fileTypeForm.FileType;
                if (fileTypeStr != null && fileTypeStr.Length > 0)
                {
                    // 打开选择.csv类型文件
                    var fileResult = this.openFileDialog.ShowDialog(this);
                    if (fileResult == DialogResult.OK)
                    {
                        string filePathString = this.openFileDialog.FileName;
                        if (filePathString != null && filePathString.Length > 0)
                        {
                            // 创建异步任务线程
                            log.Debug("调用异步任务模块导入MBS变量列表");
                            JArray variableJArray = null;
                            // The server receives only the file type and the path; the file is
                            // read on that side, and the reply is expected as a JArray of variable
                            // objects.
                            JToken importVariableListParam = new JObject();
                            importVariableListParam["FileType"] = fileTypeStr;
                            importVariableListParam["FilePath"] = filePathString;

                            Thread thread = new Thread(delegate ()
                            {
                                // This runs on the worker thread and uses the ServerClient field
                                // itself. If the reply is not a non-empty JArray, nothing is added
                                // and no message is shown.
                                ServerClient.CreateRequest("/Actuator/MBS/ImportVariableList", importVariableListParam)
                                .Success((object variableListObject) =>
                                {
                                    // 成功
                                    log.Debug("异步任务模块成功导入MBS变量列表");
                                    variableJArray = variableListObject as JArray;
                                })
                                .Error((Exception ex) =>
                                {
                                    // 失败
                                    log.Error(ex, "异步任务模块未能成功导入MBS变量列表");
                                })
                                .Request();

                                // 生成变量数据行
                                if (variableJArray != null && variableJArray.Count > 0)
                                {
                                    // 调用配置模块获取MBS数据类型列表
                                    log.Debug("调用配置模块获取MBS数据类型列表");
                                    // The data type and IO type lists are fetched once per import,
                                    // on the worker thread, before switching to the UI thread.
                                    JArray dataTypeJArray = null;
                                    ServerClient.CreateRequest("/Config/MBS/GetDataTypeList")
                                    .Success((object dataTypeListObject) =>
                                    {
                                        // 成功
                                        log.Debug("配置模块成功获取MBS数据类型列表");
                                        dataTypeJArray = dataTypeListObject as JArray;
                                    })
                                    .Error((Exception ex) =>
                                    {
                                        // 失败
                                        log.Error(ex, "配置模块未能成功获取MBS数据类型列表");
                                    })
                                    .Request();

                                    // 调用配置模块获取MBS读写类型列表
                                    log.Debug("调用配置模块获取MBS读写类型列表");
                                    JArray ioTypeJArray = null;
                                    ServerClient.CreateRequest("/Config/MBS/GetIOTypeList")
                                    .Success((object ioTypeListObject) =>
                                    {
                                        // 成功
                                        log.Debug("配置模块成功获取MBS读写类型列表");
                                        ioTypeJArray = ioTypeListObject as JArray;
                                    })
                                    .Error((Exception ex) =>
                                    {
                                        // 失败
                                        log.Error(ex, "配置模块未能成功获取MBS读写类型列表");
                                    })
                                    .Request();

                                    // Grid rows are built on the UI thread, so the whole build
                                    // runs inside Invoke on the GUI stack's root form, and the
                                    // worker waits until it is done.
                                    GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
                                    {
                                        // 挂起表格布局
                                        this.dataGridView.SuspendLayout();

                                        // 添加行
                                        foreach (JToken itemToken in variableJArray)
                                        {
                                            string nameString = itemToken.Value<string>("Name");
                                            string dataTypeString = itemToken.Value<string>("DataType");
                                            string ioTypeString = itemToken.Value<string>("IOType");
                                            // The offsets are taken as strings here. Value<string>
                                            // gives the text form of a numeric JSON value, so 12
                                            // becomes "12", which is the form CheckVariable reads.
                                            string addrOffsetString = itemToken.Value<string>("AddrOffset");
                                            string bitOffsetString = itemToken.Value<string>("BitOffset");
                                            bool opcBool = itemToken.Value<bool>("OPC");
                                            string descriptionString = itemToken.Value<string>("Description");

                                            // 生成DataGridView行
                                            var rowItem = new DataGridViewRow();

                                            // 生成DataGridView单元格-Name
                                            var nameCell = new DataGridViewVariableNameBoxCell();
                                            nameCell.Value = nameString;
                                            rowItem.Cells.Insert(0, nameCell);

                                            // 生成DataGridView单元格-DataType
                                            var dataTypeCell = new DataGridViewComboBoxCell();

                                            if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                                            {
                                                foreach (JToken itemJToken in dataTypeJArray)
                                                {
                                                    string keyString = itemJToken.Value<string>("Name");
                                                    dataTypeCell.Items.Add(keyString);
                                                }
                                                dataTypeCell.Value = dataTypeString;
                                            }

                                            rowItem.Cells.Insert(1, dataTypeCell);

                                            // 生成DataGridView单元格-IOType
                                            var ioTypeCell = new DataGridViewComboBoxCell();

                                            if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                                            {
                                                // 创建下拉列表数据
                                                DataTable ioDataTable = new DataTable();
                                                ioDataTable.Columns.Add("Name");
                                                ioDataTable.Columns.Add("Value");
                                                ioDataTable.Columns.Add("OrderNumber");

                                                foreach (JToken itemJToken in ioTypeJArray)
                                                {
                                                    string ioNameString = itemJToken.Value<string>("Name");
                                                    string valueString = itemJToken.Value<string>("Value");
                                                    int orderNumberInt = itemJToken.Value<int>("OrderNumber");

                                                    DataRow dataRow = ioDataTable.NewRow();
                                                    dataRow["Name"] = ioNameString;
                                                    dataRow["Value"] = valueString;
                                                    dataRow["OrderNumber"] = orderNumberInt;

                                                    ioDataTable.Rows.Add(dataRow);
                                                }

                                                ioTypeCell.DisplayMember = "Name";
                                                ioTypeCell.ValueMember = "Value";
                                                ioTypeCell.DataSource = ioDataTable;
                                                // ValueFor is called only when the list loaded;
                                                // otherwise the IO type cell is left without a
                                                // value.
                                                ioTypeCell.Value = ioTypeCell.ValueFor(ioTypeString);
                                            }

                                            rowItem.Cells.Insert(2, ioTypeCell);

                                            // 生成DataGridView单元格-AddrOffset
                                            var addrOffsetCell = new DataGridViewIntegerBoxCell();
                                            addrOffsetCell.Value = addrOffsetString;
                                            rowItem.Cells.Insert(3, addrOffsetCell);

                                            // 生成DataGridView单元格-BitOffset
                                            var bitOffsetCell = new DataGridViewComboBoxCell();

                                            // The eight items "0" to "7" are built in a loop, and
                                            // the imported BitOffset text is set as given.
                                            for (int iT = 0; iT < 8; iT++)
                                            {
                                                bitOffsetCell.Items.Add(iT.ToString());
                                            }

                                            bitOffsetCell.Value = bitOffsetString;
                                            rowItem.Cells.Insert(4, bitOffsetCell);

                                            // 生成DataGridView单元格-OPC
                                            var opcCell = new DataGridViewCheckBoxCell();
                                            opcCell.Value = opcBool;
                                            rowItem.Cells.Insert(5, opcCell);

                                            // 生成DataGridView单元格-Description
                                            var descriptionCell = new DataGridViewTextBoxCell();
                                            descriptionCell.Value = descriptionString;
                                            rowItem.Cells.Insert(6, descriptionCell);

                                            // 添加行
                                            this.dataGridView.Rows.Add(rowItem);

                                            // Here the BOOL rule is applied after Rows.Add. Other
                                            // types get "0" and are locked, so an imported bit
                                            // offset survives only on BOOL rows.
                                            if (dataTypeString == "BOOL")
                                            {
                                                bitOffsetCell.ReadOnly = false;
                                            }
                                            else
                                            {
                                                bitOffsetCell.Value = "0";
                                                bitOffsetCell.ReadOnly = true;
                                            }
                                        }

                                        // 恢复表格布局
                                        this.dataGridView.ResumeLayout(true);
                                    }));
                                }
                            });
                            thread.Start();
                        }
                    }
                }
            }

            // ShieldEvent covers only the two dialogs: it is cleared as soon as the worker starts,
            // while the server call and the row building may still be running.
            ShieldEvent = false;
        }
        #endregion
    }
}
