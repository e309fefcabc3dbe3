/*
 * Shows the variables of one MQTT topic in a read-only grid, and lets the user add, batch-add,
 * edit and delete them through server requests and modal child forms. On Load, RenderUI reads the
 * topic from the form's Tag, caches the translated texts and fills the grid: one request fetches
 * the list, and one IO-type lookup runs for each row. Each row keeps its variable JSON in its Tag,
 * and later actions read Id and Name from it. Every add or edit fetches the variable again by Id
 * before drawing the row. Both add buttons are disabled once the row count reaches
 * MQTTConstantClass.MAX_VARIABLE, and deletes enable them again when the count drops below it;
 * deletes send their requests on a worker thread and apply grid and button changes back on the UI
 * thread through Invoke.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "DefaultMQTTVariableListBrowsePageForm", Type = typeof(DefaultMQTTVariableListBrowsePageForm))]
    public class DefaultMQTTVariableListBrowsePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// AppSession is used only to resolve the add and update child forms by bean name. CloseUI
        /// sets it and the other resource fields to null, and nothing in this form assigns them
        /// again.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Static, so the lock in DeleteRowVariable makes single-row delete requests run one at a
        /// time across every open instance of this form, not just this one.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// Re-entry guard for the button, double-click and row-delete handlers: it is set while one
        /// action runs, and a handler that finds it set skips its work. The actions open modal
        /// dialogs, and their message loop can deliver another event to this form before the first
        /// handler returns.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Id of the topic, taken from the form's Tag in RenderUI and sent as the parameter of the
        /// list request. The texts below are translated once there and stay null if Tag is not a
        /// JToken.
        /// </summary>
        private string TopicId = null;
        private string YesText = null;
        private string NoText = null;
        private string QuestionText = null;
        private string DeleteVariableText = null;

        private IContainer components = null;
        private FlowLayoutPanel flowLayoutPanel;
        private Button deleteBtn;
        private Button updateBtn;
        private Button batchAddBtn;
        private Button addBtn;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn DataTypeColumn;
        private DataGridViewTextBoxColumn IOTypeColumn;
        private DataGridViewTextBoxColumn OPCColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        /// <summary>
        /// Expects Tag to be a JToken with an "Id" field before Load fires. Without it the grid
        /// stays empty and the cached texts stay null, but the form is still pushed onto GUIStack,
        /// which CloseUI later pops.
        /// </summary>
        public void RenderUI()
        {

            JToken tagJToken = this.Tag as JToken;
            if (tagJToken != null)
            {
                TopicId = tagJToken.Value<string>("Id");
                YesText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.Yes}");
                NoText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.No}");
                QuestionText = LanguageHelper.Translate("${MQTT.Default.MessageType.Question}");
                DeleteVariableText = LanguageHelper.Translate("${MQTT.Default.GUI.Variable.Question.DeleteList}");
                //如果是正常加载,则清除可能存在的数据
                dataGridView.Rows.Clear();
                LoadVariableList();
            }

            GUIStack.Push(this);
        }

        /// <summary>
        /// Pops this form once and then sets GUIStack to null, so a second call does not pop again.
        /// Called from FormClosing.
        /// </summary>
        public void CloseUI()
        {
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }
            LanguageHelper = null;
            ServerClient = null;
            AppSession = null;
        }

        public DefaultMQTTVariableListBrowsePageForm()
        {
            InitializeComponent();
        }

        #region 公共方法
        /// <summary>
        /// 获取读写类型名称
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private string GetIOTypeName(string param)
        {
            // Starts from the raw IO type value, so the cell shows that value when the lookup
            // fails or the reply is not a JToken.
            string ioTypeName = param;
            {
                log.Debug("调用配置模块获取MQTT读写类型");
                JToken ioTypeJToken = null;
                // The callbacks only store or log. The captured token is read right after
                // Request() returns, so it is non-null only if Success has run by then.
                ServerClient.CreateRequest("/Config/MQTT/GetIOTypeByValue", param).
                    Success((ioTypeObject) =>
                    {
                        log.Debug("配置模块成功获取MQTT读写类型");
                        ioTypeJToken = ioTypeObject as JToken;
                    }).
                    Error((Exception ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取MQTT读写类型");
                    }).
                    Request();
                if (ioTypeJToken != null)
                {
                    ioTypeName = ioTypeJToken.Value<string>("Name");
                }
            }
            return ioTypeName;
        }


        /// <summary>
        /// Builds the five cells of a new row in the column order set in InitializeComponent: name,
        /// data type, IO type, OPC, description. It stores the full variable JSON in row.Tag, which
        /// the delete and update paths read back for Id and Name. OPC is shown as the cached Yes or
        /// No text, and the IO type is shown as the name returned by GetIOTypeName.
        /// </summary>
        private void RenderAddRow(DataGridViewRow row, JToken variableJToken)
        {
            string name = variableJToken.Value<string>("Name");
            string dataTypeStr = variableJToken.Value<string>("DataType");
            string IOType = variableJToken.Value<string>("IOType");
            bool OPC = variableJToken.Value<bool>("OPC");
            string description = variableJToken.Value<string>("Description");
            string IOTypeName = GetIOTypeName(IOType);
            row.Tag = variableJToken;
            //1 名称
            DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
            nameCell.Value = name;
            row.Cells.Insert(0, nameCell);
            //2 类型
            DataGridViewTextBoxCell dataTypeCell = new DataGridViewTextBoxCell();
            dataTypeCell.Value = dataTypeStr;
            row.Cells.Insert(1, dataTypeCell);
            //3 读写
            DataGridViewTextBoxCell IOTypeCell = new DataGridViewTextBoxCell();
            IOTypeCell.Value = IOTypeName;
            row.Cells.Insert(2, IOTypeCell);
            //4 OPC
            DataGridViewTextBoxCell OPCCell = new DataGridViewTextBoxCell();
            if (OPC)
            {
                OPCCell.Value = YesText;
            }
            else
            {
                OPCCell.Value = NoText;
            }
            row.Cells.Insert(3, OPCCell);
            //5 描述
            DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
            descriptionCell.Value = description;
            row.Cells.Insert(4, descriptionCell);
        }

        /// <summary>
        /// Rewrites the cells of a row that RenderAddRow already built, so it assumes cells 0 to 4
        /// exist and are text box cells. It also replaces row.Tag with the freshly fetched JSON, so
        /// later actions see the new values.
        /// </summary>
        private void RenderUpdateRow(DataGridViewRow row, JToken variableJToken)
        {
            string name = variableJToken.Value<string>("Name");
            string dataTypeStr = variableJToken.Value<string>("DataType");
            string IOType = variableJToken.Value<string>("IOType");
            bool OPC = variableJToken.Value<bool>("OPC");
            string description = variableJToken.Value<string>("Description");
            string IOTypeName = GetIOTypeName(IOType);
            row.Tag = variableJToken;
            string opcString = NoText;
            if (OPC)
            {
                opcString = YesText;
            }
            //1 名称
            DataGridViewTextBoxCell nameCell = row.Cells[0] as DataGridViewTextBoxCell;
            nameCell.Value = name;
            //2 类型
            DataGridViewTextBoxCell dataTypeCell = row.Cells[1] as DataGridViewTextBoxCell;
            dataTypeCell.Value = dataTypeStr;
            //3 读写
            DataGridViewTextBoxCell IOTypeCell = row.Cells[2] as DataGridViewTextBoxCell;
            IOTypeCell.Value = IOTypeName;
            //4 OPC
            DataGridViewTextBoxCell OPCCell = row.Cells[3] as DataGridViewTextBoxCell;
            OPCCell.Value = opcString;
            //5 描述
            DataGridViewTextBoxCell descriptionCell = row.Cells[4] as DataGridViewTextBoxCell;
            descriptionCell.Value = description;
        }
        #endregion

        #region 变量服务
        /// <summary>
        /// 加载默认MQTT变量列表
        /// </summary>
        private void LoadVariableList()
        {
            log.Debug("调用数据库模块获取默认MQTT变量列表");
            JArray variableJArray = null;
            // The list is requested by topic Id. If the request fails or the reply is not a
            // JArray, variableJArray stays null and the method returns with the grid unchanged.
            ServerClient.CreateRequest("/MQTT/Default/GetVariableList", TopicId).
                Success((variableListObject) =>
                {
                    log.Debug("数据库模块成功获取默认MQTT变量列表");
                    variableJArray = variableListObject as JArray;
                }).
                Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取默认MQTT变量列表");
                }).
                Request();
            if (variableJArray == null)
            {
                return;
            }
            if (variableJArray.Count < 1)
            {
                return;
            }
            //确认添加
            DataGridViewRow row;
            // Each row triggers one more IO-type request inside RenderAddRow, so a list of 20
            // variables costs 21 requests in all.
            foreach (JToken variableJToken in variableJArray)
            {
                row = new DataGridViewRow();
                RenderAddRow(row, variableJToken);
                dataGridView.Rows.Add(row);
            }
        }

        /// <summary>
        /// 获取默认MQTT变量
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private JToken GetVariable(string param)
        {
            log.Debug("调用数据库模块获取默认MQTT变量");
            JToken variableJToken = null;
            ServerClient.CreateRequest("/MQTT/Default/GetVariable", param).
                Success((variableObject) =>
                {
                    log.Debug("数据库模块成功获取默认MQTT变量");
                    variableJToken = variableObject as JToken;
                }).
                Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取默认MQTT变量");
                }).
                Request();
            if (variableJToken == null)
            {
                log.Error("无法获取默认MQTT变量: ID: {0}", param);
            }
            return variableJToken;
        }
        #endregion


        /// <summary>
        /// Draws a 1-based row number centered in the row header; for e.RowIndex 0 the text is "1".
        /// The rectangle spans the header width and the row's own height, so the number stays
        /// centered when row heights differ.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView view = sender as DataGridView;
            string rowIndex = (e.RowIndex + 1).ToString();
            StringFormat centerFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, view.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIndex, this.Font, SystemBrushes.ControlText, rectangle, centerFormat);
        }

        /// <summary>
        /// Clears the current selection before newly added rows are marked as selected. The rows
        /// are copied first and cleared in a second pass, so the loop that changes Selected does
        /// not walk the selection collection itself.
        /// </summary>
        private void DeselectRowList()
        {
            DataGridViewSelectedRowCollection selectedRowList = dataGridView.SelectedRows;
            if (selectedRowList == null)
            {
                return;
            }
            if (selectedRowList.Count < 1)
            {
                return;
            }
            List<DataGridViewRow> temp = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in selectedRowList)
            {
                temp.Add(row);
            }
            foreach (DataGridViewRow row in temp)
            {
                row.Selected = false;
            }
        }
        private void DefaultMQTTVariableListBrowsePageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void DefaultMQTTVariableListBrowsePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        /// <summary>
        /// Raised when the user presses Delete on selected rows. The event is not cancelled, so the
        /// grid removes the row itself and DeleteRowVariable only sends the server request and
        /// updates the buttons.
        /// </summary>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            log.Debug("用户删除行事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                DeleteRowVariable(e.Row);
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Rows without a JToken tag are ignored. The Id is read before the thread starts, so the
        /// worker does not touch the row after the grid has removed it.
        /// </summary>
        private void DeleteRowVariable(DataGridViewRow row)
        {
            //1 获取变量ID
            if (row == null)
            {
                return;
            }
            JToken rowTagJToken = row.Tag as JToken;
            if (rowTagJToken == null)
            {
                return;
            }
            string variableId = rowTagJToken.Value<string>("Id");
            //删除持久变量
            log.Debug("调用异步任务模块删除默认MQTT变量");
            new Thread(new ThreadStart(() =>
            {
                lock (locker)
                {
                    ServerClient.CreateRequest("/Actuator/MQTT/Default/DeleteVariable", variableId).
                        Success((_) =>
                        {
                            log.Debug("异步任务模块成功删除MQTT变量");
                        }).
                        Error((ex) =>
                        {
                            log.Error(ex, "异步任务模块未能成功删除MQTT变量");
                        }).
                        Request();
                    // Invoke runs the button update on the UI thread, where WinForms controls must
                    // be changed. The row count is read when the UI thread runs this delegate.
                    this.Invoke(new MethodInvoker((() =>
                    {
                        if (dataGridView.Rows.Count < MQTTConstantClass.MAX_VARIABLE)
                        {
                            addBtn.Enabled = true;
                            batchAddBtn.Enabled = true;
                        }
                    })));
                }
            })).Start();
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                DeleteSelectedVariables();
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Asks the user to confirm, then deletes every selected row whose tag holds a variable. A
        /// failure to build the name and Id lists, or any answer other than Yes, returns before
        /// anything is sent.
        /// </summary>
        private void DeleteSelectedVariables()
        {
            //1 选中的行的TAG对象
            DataGridViewSelectedRowCollection selectedRowList = dataGridView.SelectedRows;
            if (selectedRowList == null)
            {
                return;
            }
            if (selectedRowList.Count < 1)
            {
                return;
            }
            JToken variableTokenList = GetNeedDeleteVariableList(selectedRowList);
            if (variableTokenList == null)
            {
                return;
            }
            string variableNameList = variableTokenList.Value<string>("VariableNameList");
            var variableIdJArray = variableTokenList["VariableIdList"] as JArray;
            if (string.IsNullOrEmpty(variableNameList))
            {
                return;
            }
            if (variableIdJArray == null)
            {
                return;
            }
            if (variableIdJArray.Count < 1)
            {
                return;
            }
            // DeleteVariableText is used as the format string, with the name list passed as its
            // first argument.
            string question = string.Format(DeleteVariableText, variableNameList);
            DialogResult dr = MessageBox.Show(this, question, QuestionText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr != DialogResult.Yes)
            {
                return;
            }
            // The selected rows are copied on the UI thread before the worker starts, so the
            // worker removes exactly the rows that were confirmed even if the selection changes
            // meanwhile.
            List<DataGridViewRow> needDeleteRowList = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in selectedRowList)
            {
                needDeleteRowList.Add(row);
            }
            log.Debug("调用远程任务模块删除默认MQTT变量列表");
            new Thread(new ThreadStart(() =>
            {
                // The worker waits on the request. The rows are then removed through Invoke after
                // Request() returns, whichever of Success or Error ran.
                ServerClient.CreateRequest("/Actuator/MQTT/Default/DeleteVariableList", variableIdJArray).
                        Success((_) =>
           {
               log.Debug("远程任务模块成功删除默认MQTT变量列表");
           }).
           Error((ex) =>
           {
               log.Error(ex, "远程任务模块未能成功删除默认MQTT变量列表");
           }).
           Request();
                this.Invoke(new MethodInvoker(() =>
                {
                    // Layout is suspended around the removals and resumed once at the end. After
                    // that, both add buttons are enabled if the count is now below MAX_VARIABLE.
                    dataGridView.SuspendLayout();
                    foreach (DataGridViewRow row in needDeleteRowList)
                    {
                        dataGridView.Rows.Remove(row);
                    }
                    dataGridView.ResumeLayout(true);
                    if (dataGridView.Rows.Count < MQTTConstantClass.MAX_VARIABLE)
                    {
                        addBtn.Enabled = true;
                        batchAddBtn.Enabled = true;
                    }
                }));
            })).Start();
        }

        /// <summary>
        /// 获取需要删除的变量列表
        /// </summary>
        /// <param name="rowList"></param>
        /// <returns></returns>
        private JToken GetNeedDeleteVariableList(DataGridViewSelectedRowCollection rowList)
        {
            JToken result = null;
            //变量列表,仅用于操作变量
            var variableTokenList = new List<JToken>();
            foreach (DataGridViewRow row in rowList)
            {
                JToken rowTagJToken = row.Tag as JToken;
                if (rowTagJToken != null)
                {
                    variableTokenList.Add(rowTagJToken);
                }
            }
            if (variableTokenList.Count < 1)
            {
                return result;
            }
            //5 需要删除的变量列表
            var sb = new StringBuilder("\r\n");
            if (variableTokenList.Count > 5)
            {
                for (int i = 0; i < 5; i++)
                {
                    var variableToken = variableTokenList[i];
                    var variableName = variableToken.Value<string>("Name");
                    sb.Append(variableName);
                    sb.Append("\r\n");
                }
                sb.Append("...");
                sb.Append("\r\n");
            }
            else
            {
                foreach (var variableToken in variableTokenList)
                {
                    var variableName = variableToken.Value<string>("Name");
                    sb.Append(variableName);
                    sb.Append("\r\n");
                }
            }
            var variableNameList = sb.ToString();
            //6 需要删除的ID数组
            var variableIdJArray = new JArray();
            {
                var variableIdList = new List<string>();
                // Ids are taken from every tagged row, not only the five names shown, so the
                // request covers the whole selection. Rows whose Id is null or empty are left out.
                foreach (var variableToken in variableTokenList)
                {
                    var variableId = variableToken.Value<string>("Id");
                    if (string.IsNullOrEmpty(variableId))
                    {
                        continue;
                    }
                    variableIdList.Add(variableId);
                }
                if (variableIdList.Count < 1)
                {
                    return result;
                }
                variableIdJArray = JArray.FromObject(variableIdList);
                if (variableIdJArray == null)
                {
                    return result;
                }
                if (variableIdJArray.Count < 1)
                {
                    return result;
                }
            }
            //4 返回
            result = new JObject();
            result["VariableNameList"] = variableNameList;
            result["VariableIdList"] = variableIdJArray;
            return result;
        }

        private void addBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                AddVariable();
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Opens the add form with this form's topic Tag and waits for it to close. The add form
        /// reports the created variable through NewVariableId, and an empty value means nothing was
        /// created. The new variable is then fetched by Id and appended as the only selected row.
        /// </summary>
        private void AddVariable()
        {
            //1 获取标签中的数据
            JToken tagJToken = this.Tag as JToken;
            if (tagJToken == null)
            {
                return;
            }
            //2 显示添加窗口
            AddDefaultMQTTVariablePageForm addNewForm = AppSession.GetAppBean("AddDefaultMQTTVariablePageForm").GetValue<AddDefaultMQTTVariablePageForm>();
            addNewForm.Tag = tagJToken;
            addNewForm.ShowDialog(this);
            string newVariableId = addNewForm.NewVariableId;
            if (string.IsNullOrEmpty(newVariableId))
            {
                return;
            }
            JToken variableJToken = GetVariable(newVariableId);
            if (variableJToken == null)
            {
                return;
            }
            //3 添加新行并选中
            DataGridViewRow newRow = new DataGridViewRow();
            RenderAddRow(newRow, variableJToken);
            dataGridView.Rows.Add(newRow);
            this.DeselectRowList();
            newRow.Selected = true;
            // Scrolls so the last row, which is the one just added, is in view.
            dataGridView.FirstDisplayedScrollingRowIndex = dataGridView.Rows.Count - 1;
            // Reaching the limit disables both ways of adding. The delete paths enable them again
            // once the count drops below it.
            if (dataGridView.Rows.Count >= MQTTConstantClass.MAX_VARIABLE)
            {
                addBtn.Enabled = false;
                batchAddBtn.Enabled = false;
            }
        }

        private void updateBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                UpdateSelectedVariables();
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// The update form receives a JArray of the selected rows' variable tokens and edits them
        /// itself. Afterwards each selected row is refreshed from the server by its Id. If one
        /// fetch fails the loop stops, so the rows after it keep their old values.
        /// </summary>
        private void UpdateSelectedVariables()
        {
            //1 选中的行的TAG对象
            DataGridViewSelectedRowCollection selectedRowList = dataGridView.SelectedRows;
            if (selectedRowList == null)
            {
                return;
            }
            if (selectedRowList.Count < 1)
            {
                return;
            }
            JArray variableJArray = new JArray();
            foreach (DataGridViewRow row in selectedRowList)
            {
                JToken variableJToken = row.Tag as JToken;
                if (variableJToken != null)
                {
                    variableJArray.Add(variableJToken);
                }
            }
            //2 显示修改窗口(处理TAG对象数组)
            UpdateDefaultMQTTVariableListPageForm updateForm = AppSession.GetAppBean("UpdateDefaultMQTTVariableListPageForm").GetValue<UpdateDefaultMQTTVariableListPageForm>();
            updateForm.Tag = variableJArray;
            updateForm.ShowDialog(this);
            //3 更新行
            dataGridView.SuspendLayout();
            foreach (DataGridViewRow row in selectedRowList)
            {
                JToken variableJToken = row.Tag as JToken;
                if (variableJToken == null)
                {
                    continue;
                }
                string variableId = variableJToken.Value<string>("Id");
                variableJToken = GetVariable(variableId);
                if (variableJToken == null)
                {
                    break;
                }
                RenderUpdateRow(row, variableJToken);
            }
            dataGridView.ResumeLayout(true);
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            log.Debug("单元格双击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                UpdateRowVariable(e.RowIndex);
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// CellDoubleClick reports RowIndex -1 for the column header, and the first check turns
        /// that away. The Id is read before the dialog opens, and the row is redrawn only if
        /// fetching that Id again succeeds.
        /// </summary>
        private void UpdateRowVariable(int rowIndex)
        {
            //1 定位行
            if (rowIndex < 0)
            {
                return;
            }
            DataGridViewRow row = dataGridView.Rows[rowIndex];
            if (row == null)
            {
                return;
            }
            JToken variableJToken = row.Tag as JToken;
            if (variableJToken == null)
            {
                return;
            }
            string variableId = variableJToken.Value<string>("Id");
            //2 显示修改窗口
            UpdateDefaultMQTTVariablePageForm updateForm = AppSession.GetAppBean("UpdateDefaultMQTTVariablePageForm").GetValue<UpdateDefaultMQTTVariablePageForm>();
            updateForm.Tag = variableJToken;
            updateForm.ShowDialog(this);
            //3 更新行
            variableJToken = GetVariable(variableId);
            if (variableJToken == null)
            {
                return;
            }
            dataGridView.SuspendLayout();
            RenderUpdateRow(row, variableJToken);
            dataGridView.ResumeLayout(true);
        }

        private void batchAddBtn_Click(object sender, EventArgs e)
        {
            log.Debug("批量添加按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                BatchAddVariables();
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// The batch form returns the Ids it created in NewVariableIdList; null or empty means
        /// there is nothing to add. Each Id is fetched and appended as a selected row, and an Id
        /// whose fetch fails is skipped, so three Ids with one failure add two rows.
        /// </summary>
        private void BatchAddVariables()
        {
            //0 获取传递参数
            JToken tagJToken = this.Tag as JToken;
            if (tagJToken == null)
            {
                return;
            }
            //1 显示批量添加窗口
            AddDefaultMQTTVariableListPageForm addForm = AppSession.GetAppBean("AddDefaultMQTTVariableListPageForm").GetValue<AddDefaultMQTTVariableListPageForm>();
            addForm.Tag = tagJToken;
            addForm.ShowDialog(this);
            //2 返回行
            List<string> idList = addForm.NewVariableIdList;
            if (idList == null)
            {
                return;
            }
            if (idList.Count < 1)
            {
                return;
            }
            this.DeselectRowList();
            dataGridView.SuspendLayout();
            foreach (string id in idList)
            {
                //获取变量
                log.Debug("调用数据库模块获取默认MQTT变量");
                var variableJToken = GetVariable(id);
                if (variableJToken == null)
                {
                    continue;
                }
                DataGridViewRow newRow = new DataGridViewRow();
                RenderAddRow(newRow, variableJToken);
                dataGridView.Rows.Add(newRow);
                newRow.Selected = true;
            }
            // Scrolls so the last appended row is in view, once all appends are done.
            dataGridView.FirstDisplayedScrollingRowIndex = dataGridView.Rows.Count - 1;
            dataGridView.ResumeLayout(true);
            if (dataGridView.Rows.Count >= MQTTConstantClass.MAX_VARIABLE)
            {
                addBtn.Enabled = false;
                batchAddBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Disposes the designer component container together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column order added here fixes the cell indices 0 to 4 that RenderAddRow and
        /// RenderUpdateRow use. AllowUserToAddRows is false, so Rows.Count counts only variable
        /// rows, which is what the MAX_VARIABLE checks compare against. FullRowSelect lets a click
        /// on any cell fill SelectedRows for the update and delete buttons.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DefaultMQTTVariableListBrowsePageForm));
            this.flowLayoutPanel = new FlowLayoutPanel();
            this.deleteBtn = new Button();
            this.updateBtn = new Button();
            this.batchAddBtn = new Button();
            this.addBtn = new Button();
            this.dataGridView = new DataGridView();
            this.NameColumn = new DataGridViewTextBoxColumn();
            this.DataTypeColumn = new DataGridViewTextBoxColumn();
            this.IOTypeColumn = new DataGridViewTextBoxColumn();
            this.OPCColumn = new DataGridViewTextBoxColumn();
            this.DescriptionColumn = new DataGridViewTextBoxColumn();
            this.flowLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Controls.Add(this.deleteBtn);
            this.flowLayoutPanel.Controls.Add(this.updateBtn);
            this.flowLayoutPanel.Controls.Add(this.batchAddBtn);
            this.flowLayoutPanel.Controls.Add(this.addBtn);
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // deleteBtn
            // 
            resources.ApplyResources(this.deleteBtn, "deleteBtn");
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new EventHandler(this.deleteBtn_Click);
            // 
            // updateBtn
            // 
            resources.ApplyResources(this.updateBtn, "updateBtn");
            this.updateBtn.Name = "updateBtn";
            this.updateBtn.UseVisualStyleBackColor = true;
            this.updateBtn.Click += new EventHandler(this.updateBtn_Click);
            // 
            // batchAddBtn
            // 
            resources.ApplyResources(this.batchAddBtn, "batchAddBtn");
            this.batchAddBtn.Name = "batchAddBtn";
            this.batchAddBtn.UseVisualStyleBackColor = true;
            this.batchAddBtn.Click += new EventHandler(this.batchAddBtn_Click);
            // 
            // addBtn
            // 
            resources.ApplyResources(this.addBtn, "addBtn");
            this.addBtn.Name = "addBtn";
            this.addBtn.UseVisualStyleBackColor = true;
            this.addBtn.Click += new EventHandler(this.addBtn_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.NameColumn,
            this.DataTypeColumn,
            this.IOTypeColumn,
            this.OPCColumn,
            this.DescriptionColumn});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            this.dataGridView.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            this.dataGridView.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.dataGridView_UserDeletingRow);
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
            // OPCColumn
            // 
            resources.ApplyResources(this.OPCColumn, "OPCColumn");
            this.OPCColumn.Name = "OPCColumn";
            this.OPCColumn.ReadOnly = true;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            // 
            // DefaultMQTTVariableListBrowsePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.flowLayoutPanel);
            this.Name = "DefaultMQTTVariableListBrowsePageForm";
            this.FormClosing += new FormClosingEventHandler(this.DefaultMQTTVariableListBrowsePageForm_FormClosing);
            this.Load += new EventHandler(this.DefaultMQTTVariableListBrowsePageForm_Load);
            this.flowLayoutPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
