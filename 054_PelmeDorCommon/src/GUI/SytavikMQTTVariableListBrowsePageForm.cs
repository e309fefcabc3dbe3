/*
 * Shows the MQTT variables of one topic in a read-only grid and lets the user add, batch-add,
 * edit, delete and export them. All data comes from ServerClient requests keyed by route strings;
 * adds and edits happen in separate dialog pages, after which this form fetches the affected
 * variables again. The topic arrives as a JToken in the form's Tag, and each grid row keeps its
 * variable's JToken in the row's own Tag, where the handlers read Id and Name. Every row is filled
 * the same way: fetch the variable, turn its IOType and QoS codes into display names through two
 * config lookups (keeping the raw code when a lookup yields nothing), map the History and OPC
 * flags to translated yes/no text, and write eight cells in the designer's column order. Deletes
 * and the export run their requests on new threads and change the grid only through Invoke; the
 * add buttons are switched off when the row count reaches MQTTConstantClass.MAX_VARIABLE and back
 * on after a delete drops it below.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using TorvoLin;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "SytavikMQTTVariableListBrowsePageForm", Type = typeof(SytavikMQTTVariableListBrowsePageForm))]
    public partial class SytavikMQTTVariableListBrowsePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// One logger for the class, shared by every instance; each handler logs when it starts and
        /// when it finishes, plus the outcome of each request it makes.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Static, so it is shared by every open instance of this form; only the Delete-key thread
        /// takes it, which makes those per-row delete requests go out one at a time across all
        /// instances.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// Used only to look up the add and edit dialog pages by bean name; CloseUI sets it to
        /// null.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Carries every request this form makes. The handlers read the value set in the Success
        /// callback straight after Request() returns, so a result only reaches the grid if that
        /// callback has already run by then; the Error callbacks only log, which leaves the
        /// receiving local unchanged.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// RenderUI pushes this form onto it and CloseUI pops one entry; the Delete-key thread also
        /// uses its RootGUI to get back onto the UI thread.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Turns "${...}" keys into the yes/no cell text and the delete confirmation's caption and
        /// message.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Re-entrancy guard checked by every handler except RowPostPaint: set at the start of a
        /// handler and cleared at its end on the UI thread. Because that span is synchronous, it
        /// only blocks a second handler that fires while a modal dialog or message box is pumping
        /// messages inside the first; threads started by a handler run after it has already been
        /// cleared.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// Only builds the designer controls; the grid stays empty until Load calls RenderUI.
        /// </summary>
        public SytavikMQTTVariableListBrowsePageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load is what fills the grid, so the topic JToken must already be in Tag before the form
        /// is shown.
        /// </summary>
        private void SytavikMQTTVariableListBrowsePageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        /// <summary>
        /// Closing is never cancelled here; it always unregisters the form and drops its resources
        /// through CloseUI.
        /// </summary>
        private void SytavikMQTTVariableListBrowsePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        /// <summary>
        /// Rebuilds the whole grid for the topic in Tag. For N variables it makes 1 + 2N requests
        /// on the UI thread (one list fetch, then an IOType and a QoS lookup per variable): with 3
        /// variables that is 7 requests before the form finishes loading. Load and FormClosing pair
        /// one push with one pop; a further call to this public method pushes again with no
        /// matching pop.
        /// </summary>
        public void RenderUI()
        {
            // Translated once before the loop and reused for both flag columns of every row.
            string yes = this.LanguageHelper.Translate("${MQTT.GUI.Variable.Yes}");
            string no = this.LanguageHelper.Translate("${MQTT.GUI.Variable.No}");

            // Cleared first so that calling RenderUI again replaces the rows instead of appending
            // duplicates.
            this.dataGridView.Rows.Clear();
            // If Tag holds no JToken the grid stays empty, but the form is still pushed onto
            // GUIStack at the end.
            JToken topicJToken = this.Tag as JToken;
            if (topicJToken != null)
            {
                string topicId = topicJToken.Value<string>("Id");

                log.Debug("调用数据库模块获取示例MQTT变量列表");
                JArray variableJArray = null;
                // The list is read from the variableJArray local right after this call; a failed
                // request or a result that is not a JArray leaves it null.
                this.ServerClient.CreateRequest("/MQTT/Sytavik/GetVariableList", topicId).Success(variableListObject =>
                {
                    log.Debug("数据库模块成功获取示例MQTT变量列表");
                    variableJArray = variableListObject as JArray;
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取示例MQTT变量列表");
                }).Request();
                // A null or empty list just leaves the grid empty; no message is shown to the
                // user.
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    foreach (JToken variableJToken in variableJArray)
                    {
                        string name = variableJToken.Value<string>("Name");
                        string dataType = variableJToken.Value<string>("DataType");
                        string ioType = variableJToken.Value<string>("IOType");
                        string qos = variableJToken.Value<string>("QoS");
                        string interval = variableJToken.Value<string>("Interval");
                        bool history = variableJToken.Value<bool>("History");
                        bool opc = variableJToken.Value<bool>("OPC");
                        string description = variableJToken.Value<string>("Description");

                        // Starts as the raw code so the cell still shows something if the lookup
                        // below returns nothing or a token without a usable Name.
                        string ioTypeName = ioType;

                        log.Debug("调用配置模块获取MQTT读写类型");
                        JToken ioTypeJToken = null;
                        // One lookup per variable with no caching, so ten variables sharing an
                        // IOType code still make ten identical requests.
                        this.ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeByValue", ioType).Success(ioTypeObject =>
                        {
                            log.Debug("配置模块成功获取MQTT读写类型");
                            ioTypeJToken = ioTypeObject as JToken;
                        }).Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取MQTT读写类型");
                        }).Request();
                        if (ioTypeJToken != null)
                        {
                            ioTypeName = ioTypeJToken.Value<string>("Name");
                        }

                        // Same fallback as the IOType name: the raw QoS value stays if the lookup
                        // yields no token.
                        string qosName = qos;

                        log.Debug("调用配置模块获取MQTT服务质量");
                        JToken qosJToken = null;
                        this.ServerClient.CreateRequest("/Config/MQTT/GetQoSByValue", qos).Success(qosObject =>
                        {
                            log.Debug("配置模块成功获取MQTT服务质量");
                            qosJToken = qosObject as JToken;
                        }).Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取MQTT服务质量");
                        }).Request();
                        if (qosJToken != null)
                        {
                            qosName = qosJToken.Value<string>("Name");
                        }

                        // Rows are built detached and given text box cells at indexes 0 to 7,
                        // matching the designer order Name, DataType, IOType, QoS, Interval,
                        // History, OPC, Description. The edit handlers later write back into these
                        // same indexes, so moving a column in the designer means changing every
                        // builder and refresher in this class.
                        DataGridViewRow newDataGridViewRow = new DataGridViewRow();
                        // The row keeps the full variable token; delete, edit and double-click
                        // read Id and Name from it rather than from the visible cells.
                        newDataGridViewRow.Tag = variableJToken;
                        DataGridViewTextBoxCell nameDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                        nameDataGridViewTextBoxCell.Value = name;
                        newDataGridViewRow.Cells.Insert(0, nameDataGridViewTextBoxCell);
                        DataGridViewTextBoxCell dataTypeDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                        dataTypeDataGridViewTextBoxCell.Value = dataType;
                        newDataGridViewRow.Cells.Insert(1, dataTypeDataGridViewTextBoxCell);
                        DataGridViewTextBoxCell ioTypeDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                        ioTypeDataGridViewTextBoxCell.Value = ioTypeName;
                        newDataGridViewRow.Cells.Insert(2, ioTypeDataGridViewTextBoxCell);
                        DataGridViewTextBoxCell qosDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                        qosDataGridViewTextBoxCell.Value = qosName;
                        newDataGridViewRow.Cells.Insert(3, qosDataGridViewTextBoxCell);
                        DataGridViewTextBoxCell intervalDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                        intervalDataGridViewTextBoxCell.Value = interval;
                        newDataGridViewRow.Cells.Insert(4, intervalDataGridViewTextBoxCell);
                        DataGridViewTextBoxCell historyDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                        // History and OPC are shown as translated text in plain text cells, not as
                        // checkboxes, so the cells cannot be toggled in the grid.
                        if (history)
                        {
                            historyDataGridViewTextBoxCell.Value = yes;
                        }
                        else
                        {
                            historyDataGridViewTextBoxCell.Value = no;
                        }
                        newDataGridViewRow.Cells.Insert(5, historyDataGridViewTextBoxCell);
                        DataGridViewTextBoxCell opcDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                        if (opc)
                        {
                            opcDataGridViewTextBoxCell.Value = yes;
                        }
                        else
                        {
                            opcDataGridViewTextBoxCell.Value = no;
                        }
                        newDataGridViewRow.Cells.Insert(6, opcDataGridViewTextBoxCell);
                        DataGridViewTextBoxCell descriptionDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                        descriptionDataGridViewTextBoxCell.Value = description;
                        newDataGridViewRow.Cells.Insert(7, descriptionDataGridViewTextBoxCell);

                        this.dataGridView.Rows.Add(newDataGridViewRow);
                    }
                }
            }

            // Pushed last, after the grid is filled, whether or not any rows were loaded.
            this.GUIStack.Push(this);
        }

        /// <summary>
        /// Undoes RenderUI's push and then nulls all four injected fields. Any code that reads
        /// these fields after this point gets null, which is why the Delete-key handler copies
        /// ServerClient and GUIStack into locals before starting its thread.
        /// </summary>
        public void CloseUI()
        {
            this.GUIStack.Pop();

            this.AppSession = null;
            this.ServerClient = null;
            this.GUIStack = null;
            this.LanguageHelper = null;
        }

        /// <summary>
        /// Draws each row's 1-based number in the row header area after the grid has painted the
        /// row.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView currentDataGridView = sender as DataGridView;
            // RowIndex is zero-based, so the first row shows "1" and the tenth (index 9) shows
            // "10".
            string rowNumber = (e.RowIndex + 1).ToString();
            StringFormat sf = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // The rectangle covers just the row header (RowHeadersWidth wide, the row's full
            // height); the StringFormat centres the number in it both ways.
            Rectangle nr = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, currentDataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowNumber, this.Font, SystemBrushes.ControlText, nr, sf);
        }

        /// <summary>
        /// Runs when the user presses Delete on selected rows, once for each row. The event is
        /// never cancelled, so the grid removes the row itself as soon as this returns, before the
        /// server has answered.
        /// </summary>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            log.Debug("用户删除行事件...");

            // Same guard as the other handlers; here it only covers the synchronous part, since
            // the request runs on the thread started below.
            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;

                DataGridViewRow selectedDataGridViewRow = e.Row;
                if (selectedDataGridViewRow != null)
                {
                    // A row without a JToken tag is still removed from the grid, but no delete
                    // request is sent for it.
                    JToken variableJToken = selectedDataGridViewRow.Tag as JToken;
                    if (variableJToken != null)
                    {
                        string variableId = variableJToken.Value<string>("Id");
                        // Copied into locals so the thread still has them if CloseUI has nulled
                        // the fields before it runs.
                        IEventServerClient serverClient = this.ServerClient;
                        IGUIStack guiStack = this.GUIStack;

                        log.Debug("调用异步任务模块删除示例MQTT变量");
                        // A new thread per deleted row; deleting five rows with the key starts
                        // five threads, which the static lock makes send their requests one after
                        // another.
                        Thread thread = new Thread(new ThreadStart(delegate
                        {
                            lock (locker)
                            {
                                // The outcome is only logged; the row is already gone from the
                                // grid whether this succeeds or fails.
                                serverClient.CreateRequest("/Actuator/MQTT/Sytavik/DeleteVariable", variableId).Success(_ =>
                                {
                                    log.Debug("异步任务模块成功删除MQTT变量");
                                }).Error(ex =>
                                {
                                    log.Error(ex, "异步任务模块未能成功删除MQTT变量");
                                }).Request();

                                // Invoke runs the delegate on the UI thread and waits for it, so
                                // the worker still holds the lock until the button check is done.
                                guiStack.RootGUI.Invoke(new MethodInvoker(delegate
                                {
                                    // IsDisposed guards against the form having closed while the
                                    // request ran. By now the grid has already dropped the deleted
                                    // row, so if it was at the limit, deleting one row brings the
                                    // count below it and turns both add buttons back on.
                                    if (!this.IsDisposed && this.dataGridView.Rows.Count < MQTTConstantClass.MAX_VARIABLE)
                                    {
                                        this.addBtn.Enabled = true;
                                        this.batchAddBtn.Enabled = true;
                                    }
                                }));
                            }
                        }));
                        thread.Start();
                    }
                }

                // Cleared before the thread finishes, so other handlers may run while the delete
                // request is still pending.
                this.ShieldEvent = false;
            }

            log.Debug("事件完成");
        }

        /// <summary>
        /// Deletes all selected rows after a yes/no confirmation, with one request for the whole
        /// set. The request and the removal of the rows happen on a background thread.
        /// </summary>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除按钮点击事件...");

            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;

                // With FullRowSelect, selecting any cell selects its whole row, so this holds
                // every row the user has marked.
                DataGridViewSelectedRowCollection rowList = this.dataGridView.SelectedRows;
                if (rowList != null && rowList.Count > 0)
                {
                    List<JToken> variableJTokenList = new List<JToken>();
                    // Rows without a JToken tag are left out of the confirmation text and the
                    // request, but they are still in rowList and get removed from the grid below.
                    foreach (DataGridViewRow row in rowList)
                    {
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            variableJTokenList.Add(variableJToken);
                        }
                    }

                    if (variableJTokenList.Count > 0)
                    {
                        // The list text starts with a line break, so the names begin on a new line
                        // under the format text.
                        StringBuilder variableListBuilder = new StringBuilder("\r\n");
                        // At most five names are shown: with 3 selected the message lists all 3;
                        // with 8 it lists the first five in selection order, then a line with
                        // "...".
                        if (variableJTokenList.Count <= 5)
                        {
                            foreach (JToken variableJToken in variableJTokenList)
                            {
                                string name = variableJToken.Value<string>("Name");
                                variableListBuilder.Append(name);
                                variableListBuilder.Append("\r\n");
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 5; i++)
                            {
                                JToken variableJToken = variableJTokenList[i];
                                string name = variableJToken.Value<string>("Name");
                                variableListBuilder.Append(name);
                                variableListBuilder.Append("\r\n");
                            }
                            variableListBuilder.Append("...");
                            variableListBuilder.Append("\r\n");
                        }

                        string caption = this.LanguageHelper.Translate("${MQTT.MessageType.Question}");
                        string deleteListFormat = this.LanguageHelper.Translate("${MQTT.GUI.Variable.Question.DeleteList}");
                        string variableListText = variableListBuilder.ToString();
                        // The translated format string supplies the placeholder where the name
                        // list is inserted; if it has no "{0}" the names simply do not appear.
                        string text = string.Format(deleteListFormat, variableListText);
                        // Choosing No does nothing further; the rows stay and no request is sent.
                        DialogResult dialogResult = MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dialogResult == DialogResult.Yes)
                        {
                            // All tagged variables go into one JArray so the server gets a single
                            // list-delete request.
                            JArray variableJArray = new JArray();
                            foreach (JToken variableJToken in variableJTokenList)
                            {
                                variableJArray.Add(variableJToken);
                            }
                            // The request runs on a new thread so the UI stays responsive while it
                            // is pending.
                            Thread thread = new Thread(new ThreadStart(delegate
                            {
                                log.Debug("调用远程任务模块删除示例MQTT变量列表");
                                this.ServerClient.CreateRequest("/Actuator/MQTT/Sytavik/DeleteVariableList", variableJArray).Success(_ =>
                                {
                                    log.Debug("远程任务模块成功删除示例MQTT变量列表");
                                }).Error(ex =>
                                {
                                    log.Error(ex, "远程任务模块未能成功删除示例MQTT变量列表");
                                }).Request();

                                // Every row from the selection is removed, tagged or not, and
                                // whether the request succeeded or failed, because the Error
                                // callback only logs.
                                List<DataGridViewRow> needDeletingRowList = new List<DataGridViewRow>();
                                foreach (DataGridViewRow row in rowList)
                                {
                                    needDeletingRowList.Add(row);
                                }

                                // The grid is changed only inside Invoke, which moves the work
                                // back onto this form's UI thread.
                                this.Invoke(new MethodInvoker(delegate
                                {
                                    // Layout is suspended while the rows are removed one by one
                                    // and resumed once at the end.
                                    this.dataGridView.SuspendLayout();

                                    foreach (DataGridViewRow row in needDeletingRowList)
                                    {
                                        this.dataGridView.Rows.Remove(row);
                                    }

                                    this.dataGridView.ResumeLayout(true);

                                    // The buttons are only ever re-enabled here, never disabled,
                                    // since removing rows can only lower the count.
                                    if (this.dataGridView.Rows.Count < MQTTConstantClass.MAX_VARIABLE)
                                    {
                                        this.addBtn.Enabled = true;
                                        this.batchAddBtn.Enabled = true;
                                    }
                                }));
                            }));
                            thread.Start();
                        }
                    }
                }

                this.ShieldEvent = false;
            }

            log.Debug("事件完成");
        }

        /// <summary>
        /// Opens the single-add dialog for the topic, then fetches the new variable and appends it
        /// as a selected row at the end of the grid.
        /// </summary>
        private void addBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加按钮点击事件...");

            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;

                JToken topicJToken = this.Tag as JToken;
                if (topicJToken != null)
                {
                    // The page is taken from the session by bean name, given the topic through its
                    // Tag, and shown modally, so this handler waits until it closes.
                    AddSytavikMQTTVariablePageForm page = this.AppSession.GetAppBean("AddSytavikMQTTVariablePageForm").GetValue<AddSytavikMQTTVariablePageForm>();
                    page.Tag = topicJToken;
                    page.ShowDialog(this);

                    // A null or empty id means nothing was created, for example because the dialog
                    // was cancelled, so the grid is left as it is.
                    string newVariableId = page.NewVariableId;
                    if (newVariableId != null && newVariableId.Length > 0)
                    {
                        log.Debug("调用数据库模块获取示例MQTT变量");
                        JToken variableJToken = null;
                        // The full record is fetched by the new id so the row is built from the
                        // server's stored values rather than from anything the dialog entered.
                        this.ServerClient.CreateRequest("/MQTT/Sytavik/GetVariable", newVariableId).Success(variableObject =>
                        {
                            log.Debug("数据库模块成功获取示例MQTT变量");
                            variableJToken = variableObject as JToken;
                        }).Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取示例MQTT变量");
                        }).Request();
                        // If this fetch fails the variable exists on the server but gets no row;
                        // it only shows up after the grid is rebuilt by RenderUI.
                        if (variableJToken != null)
                        {
                            string yes = this.LanguageHelper.Translate("${MQTT.GUI.Variable.Yes}");
                            string no = this.LanguageHelper.Translate("${MQTT.GUI.Variable.No}");

                            string name = variableJToken.Value<string>("Name");
                            string dataType = variableJToken.Value<string>("DataType");
                            string ioType = variableJToken.Value<string>("IOType");
                            string qos = variableJToken.Value<string>("QoS");
                            string interval = variableJToken.Value<string>("Interval");
                            bool history = variableJToken.Value<bool>("History");
                            bool opc = variableJToken.Value<bool>("OPC");
                            string description = variableJToken.Value<string>("Description");

                            string ioTypeName = ioType;

                            log.Debug("调用配置模块获取MQTT读写类型");
                            JToken ioTypeJToken = null;
                            this.ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeByValue", ioType).Success(ioTypeObject =>
                            {
                                log.Debug("配置模块成功获取MQTT读写类型");
                                ioTypeJToken = ioTypeObject as JToken;
                            }).Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取MQTT读写类型");
                            }).Request();
                            if (ioTypeJToken != null)
                            {
                                ioTypeName = ioTypeJToken.Value<string>("Name");
                            }

                            string qosName = qos;

                            log.Debug("调用配置模块获取MQTT服务质量");
                            JToken qosJToken = null;
                            this.ServerClient.CreateRequest("/Config/MQTT/GetQoSByValue", qos).Success(qosObject =>
                            {
                                log.Debug("配置模块成功获取MQTT服务质量");
                                qosJToken = qosObject as JToken;
                            }).Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取MQTT服务质量");
                            }).Request();
                            if (qosJToken != null)
                            {
                                qosName = qosJToken.Value<string>("Name");
                            }

                            // Same flag-to-text mapping as in RenderUI, with the text chosen
                            // before the cells are built.
                            string historyText = no;
                            if (history)
                            {
                                historyText = yes;
                            }
                            string opcText = no;
                            if (opc)
                            {
                                opcText = yes;
                            }

                            // Built exactly like the rows in RenderUI so that the edit handlers
                            // find the same cell types at the same indexes.
                            DataGridViewRow newDataGridViewRow = new DataGridViewRow();
                            newDataGridViewRow.Tag = variableJToken;
                            DataGridViewTextBoxCell nameDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                            nameDataGridViewTextBoxCell.Value = name;
                            newDataGridViewRow.Cells.Insert(0, nameDataGridViewTextBoxCell);
                            DataGridViewTextBoxCell dataTypeDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                            dataTypeDataGridViewTextBoxCell.Value = dataType;
                            newDataGridViewRow.Cells.Insert(1, dataTypeDataGridViewTextBoxCell);
                            DataGridViewTextBoxCell ioTypeDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                            ioTypeDataGridViewTextBoxCell.Value = ioTypeName;
                            newDataGridViewRow.Cells.Insert(2, ioTypeDataGridViewTextBoxCell);
                            DataGridViewTextBoxCell qosDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                            qosDataGridViewTextBoxCell.Value = qosName;
                            newDataGridViewRow.Cells.Insert(3, qosDataGridViewTextBoxCell);
                            DataGridViewTextBoxCell intervalDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                            intervalDataGridViewTextBoxCell.Value = interval;
                            newDataGridViewRow.Cells.Insert(4, intervalDataGridViewTextBoxCell);
                            DataGridViewTextBoxCell historyDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                            historyDataGridViewTextBoxCell.Value = historyText;
                            newDataGridViewRow.Cells.Insert(5, historyDataGridViewTextBoxCell);
                            DataGridViewTextBoxCell opcDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                            opcDataGridViewTextBoxCell.Value = opcText;
                            newDataGridViewRow.Cells.Insert(6, opcDataGridViewTextBoxCell);
                            DataGridViewTextBoxCell descriptionDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                            descriptionDataGridViewTextBoxCell.Value = description;
                            newDataGridViewRow.Cells.Insert(7, descriptionDataGridViewTextBoxCell);

                            this.dataGridView.Rows.Add(newDataGridViewRow);

                            // The selected rows are copied into a list first, because clearing
                            // Selected on a row changes SelectedRows while it is being enumerated.
                            DataGridViewSelectedRowCollection rowCollection = this.dataGridView.SelectedRows;
                            if (rowCollection != null && rowCollection.Count > 0)
                            {
                                List<DataGridViewRow> rowList = new List<DataGridViewRow>();
                                foreach (DataGridViewRow row in rowCollection)
                                {
                                    rowList.Add(row);
                                }
                                foreach (DataGridViewRow row in rowList)
                                {
                                    row.Selected = false;
                                }
                            }
                            // Only the new row ends up selected, so pressing the edit or delete
                            // button next acts on it alone.
                            newDataGridViewRow.Selected = true;
                            // The new row was appended last, so scrolling to index Count - 1
                            // brings it into view.
                            this.dataGridView.FirstDisplayedScrollingRowIndex = this.dataGridView.Rows.Count - 1;

                            // Checked after the add: reaching MQTTConstantClass.MAX_VARIABLE turns
                            // off both add buttons until a delete brings the count below it again.
                            if (this.dataGridView.Rows.Count >= MQTTConstantClass.MAX_VARIABLE)
                            {
                                this.addBtn.Enabled = false;
                                this.batchAddBtn.Enabled = false;
                            }
                        }
                    }
                }

                this.ShieldEvent = false;
            }

            log.Debug("事件完成");
        }

        /// <summary>
        /// Passes every selected variable to the bulk-edit dialog, then fetches each one again and
        /// rewrites its row in place.
        /// </summary>
        private void updateBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改按钮点击事件...");

            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;

                DataGridViewSelectedRowCollection rowCollection = this.dataGridView.SelectedRows;
                if (rowCollection != null && rowCollection.Count > 0)
                {
                    // Only rows with a JToken tag are sent to the dialog; untagged rows are also
                    // skipped in the refresh below.
                    JArray variableJArray = new JArray();
                    foreach (DataGridViewRow row in rowCollection)
                    {
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            variableJArray.Add(variableJToken);
                        }
                    }

                    // The dialog gets the JArray through its Tag and is shown modally, so the
                    // refresh below starts only after it closes.
                    UpdateSytavikMQTTVariableListPageForm page = this.AppSession.GetAppBean("UpdateSytavikMQTTVariableListPageForm").GetValue<UpdateSytavikMQTTVariableListPageForm>();
                    page.Tag = variableJArray;
                    page.ShowDialog(this);

                    string yes = this.LanguageHelper.Translate("${MQTT.GUI.Variable.Yes}");
                    string no = this.LanguageHelper.Translate("${MQTT.GUI.Variable.No}");

                    this.dataGridView.SuspendLayout();

                    // Every selected row is refreshed whether the user saved or cancelled, at
                    // three requests per row: a 4-row selection makes 12 requests on the UI
                    // thread.
                    foreach(DataGridViewRow row in rowCollection)
                    {
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            string variableId = variableJToken.Value<string>("Id");
                            log.Debug("调用数据库模块获取示例MQTT变量");
                            // The callback replaces variableJToken only on success; on error it
                            // keeps the row's old token, and the cells are rewritten from those
                            // old values.
                            this.ServerClient.CreateRequest("/MQTT/Sytavik/GetVariable", variableId).Success(variableObject =>
                            {
                                log.Debug("数据库模块成功获取示例MQTT变量");
                                variableJToken = variableObject as JToken;
                            }).Error(ex =>
                            {
                                log.Error(ex, "数据库模块未能成功获取示例MQTT变量");
                            }).Request();
                            // The row's Tag is replaced so that later edits and deletes use the
                            // refreshed data.
                            row.Tag = variableJToken;

                            string name = variableJToken.Value<string>("Name");
                            string dataType = variableJToken.Value<string>("DataType");
                            string ioType = variableJToken.Value<string>("IOType");
                            string qos = variableJToken.Value<string>("QoS");
                            string interval = variableJToken.Value<string>("Interval");
                            bool history = variableJToken.Value<bool>("History");
                            bool opc = variableJToken.Value<bool>("OPC");
                            string description = variableJToken.Value<string>("Description");

                            string ioTypeName = ioType;

                            log.Debug("调用配置模块获取MQTT读写类型");
                            JToken ioTypeJToken = null;
                            this.ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeByValue", ioType).Success(ioTypeObject =>
                            {
                                log.Debug("配置模块成功获取MQTT读写类型");
                                ioTypeJToken = ioTypeObject as JToken;
                            }).Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取MQTT读写类型");
                            }).Request();
                            if (ioTypeJToken != null)
                            {
                                ioTypeName = ioTypeJToken.Value<string>("Name");
                            }

                            string qosName = qos;

                            log.Debug("调用配置模块获取MQTT服务质量");
                            JToken qosJToken = null;
                            this.ServerClient.CreateRequest("/Config/MQTT/GetQoSByValue", qos).Success(qosObject =>
                            {
                                log.Debug("配置模块成功获取MQTT服务质量");
                                qosJToken = qosObject as JToken;
                            }).Error(ex =>
                            {
                                log.Error(ex, "配置模块未能成功获取MQTT服务质量");
                            }).Request();
                            if (qosJToken != null)
                            {
                                qosName = qosJToken.Value<string>("Name");
                            }

                            string historyText = no;
                            if (history)
                            {
                                historyText = yes;
                            }
                            string opcText = no;
                            if (opc)
                            {
                                opcText = yes;
                            }

                            // Cells are overwritten by index and cast to DataGridViewTextBoxCell,
                            // which holds because every row builder in this class inserts text box
                            // cells at indexes 0 to 7.
                            DataGridViewTextBoxCell nameDataGridViewTextBoxCell = row.Cells[0] as DataGridViewTextBoxCell;
                            nameDataGridViewTextBoxCell.Value = name;
                            DataGridViewTextBoxCell dataTypeDataGridViewTextBoxCell = row.Cells[1] as DataGridViewTextBoxCell;
                            dataTypeDataGridViewTextBoxCell.Value = dataType;
                            DataGridViewTextBoxCell ioTypeDataGridViewTextBoxCell = row.Cells[2] as DataGridViewTextBoxCell;
                            ioTypeDataGridViewTextBoxCell.Value = ioTypeName;
                            DataGridViewTextBoxCell qosDataGridViewTextBoxCell = row.Cells[3] as DataGridViewTextBoxCell;
                            if (qosDataGridViewTextBoxCell != null)
                            {
                                qosDataGridViewTextBoxCell.Value = qosName;
                            }
                            DataGridViewTextBoxCell intervalDataGridViewTextBoxCell = row.Cells[4] as DataGridViewTextBoxCell;
                            if (intervalDataGridViewTextBoxCell != null)
                            {
                                intervalDataGridViewTextBoxCell.Value = interval;
                            }
                            DataGridViewTextBoxCell historyDataGridViewTextBoxCell = row.Cells[5] as DataGridViewTextBoxCell;
                            if (historyDataGridViewTextBoxCell != null)
                            {
                                historyDataGridViewTextBoxCell.Value = historyText;
                            }
                            DataGridViewTextBoxCell opcDataGridViewTextBoxCell = row.Cells[6] as DataGridViewTextBoxCell;
                            opcDataGridViewTextBoxCell.Value = opcText;
                            DataGridViewTextBoxCell descriptionDataGridViewTextBoxCell = row.Cells[7] as DataGridViewTextBoxCell;
                            descriptionDataGridViewTextBoxCell.Value = description;
                        }
                    }

                    this.dataGridView.ResumeLayout(true);
                }

                this.ShieldEvent = false;
            }

            log.Debug("事件完成");
        }

        /// <summary>
        /// Opens the single-variable edit dialog for the double-clicked row, then fetches the
        /// variable again and rewrites the row's cells in place.
        /// </summary>
        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            log.Debug("单元格双击事件...");

            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;

                // Double-clicking a column header gives RowIndex -1, which maps to null here, so
                // header clicks do nothing.
                DataGridViewRow selectedDataGridViewRow = e.RowIndex >= 0 ? this.dataGridView.Rows[e.RowIndex] : null;
                if (selectedDataGridViewRow != null)
                {
                    JToken variableJToken = selectedDataGridViewRow.Tag as JToken;
                    if (variableJToken != null)
                    {
                        string variableId = variableJToken.Value<string>("Id");

                        // The dialog gets the row's current token through its Tag and is shown
                        // modally.
                        UpdateSytavikMQTTVariablePageForm page = this.AppSession.GetAppBean("UpdateSytavikMQTTVariablePageForm").GetValue<UpdateSytavikMQTTVariablePageForm>();
                        page.Tag = variableJToken;
                        page.ShowDialog(this);

                        log.Debug("调用数据库模块获取示例MQTT变量");
                        // The fetch happens whether the dialog saved or was cancelled; on error
                        // variableJToken keeps the old token and the row is redrawn from it.
                        this.ServerClient.CreateRequest("/MQTT/Sytavik/GetVariable", variableId).Success(variableObject =>
                        {
                            log.Debug("数据库模块成功获取示例MQTT变量");
                            variableJToken = variableObject as JToken;
                        }).Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取示例MQTT变量");
                        }).Request();
                        // The row's Tag is replaced with the fetched token so that later actions
                        // use the updated values.
                        selectedDataGridViewRow.Tag = variableJToken;

                        string yes = this.LanguageHelper.Translate("${MQTT.GUI.Variable.Yes}");
                        string no = this.LanguageHelper.Translate("${MQTT.GUI.Variable.No}");

                        string name = variableJToken.Value<string>("Name");
                        string dataType = variableJToken.Value<string>("DataType");
                        string ioType = variableJToken.Value<string>("IOType");
                        string qos = variableJToken.Value<string>("QoS");
                        string interval = variableJToken.Value<string>("Interval");
                        bool history = variableJToken.Value<bool>("History");
                        bool opc = variableJToken.Value<bool>("OPC");
                        string description = variableJToken.Value<string>("Description");

                        string ioTypeName = ioType;
                        log.Debug("调用配置模块获取MQTT读写类型");
                        JToken ioTypeJToken = null;
                        this.ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeByValue", ioType).Success(ioTypeObject =>
                        {
                            log.Debug("配置模块成功获取MQTT读写类型");
                            ioTypeJToken = ioTypeObject as JToken;
                        }).Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取MQTT读写类型");
                        }).Request();
                        if (ioTypeJToken != null)
                        {
                            ioTypeName = ioTypeJToken.Value<string>("Name");
                        }

                        string qosName = qos;
                        log.Debug("调用配置模块获取MQTT服务质量");
                        JToken qosJToken = null;
                        this.ServerClient.CreateRequest("/Config/MQTT/GetQoSByValue", qos).Success(qosObject =>
                        {
                            log.Debug("配置模块成功获取MQTT服务质量");
                            qosJToken = qosObject as JToken;
                        }).Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取MQTT服务质量");
                        }).Request();
                        if (qosJToken != null)
                        {
                            qosName = qosJToken.Value<string>("Name");
                        }

                        string historyText = no;
                        if (history)
                        {
                            historyText = yes;
                        }
                        string opcText = no;
                        if (opc)
                        {
                            opcText = yes;
                        }

                        // The eight cell writes are done with layout suspended and resumed once at
                        // the end, as in the bulk refresh.
                        this.dataGridView.SuspendLayout();
                        DataGridViewTextBoxCell nameDataGridViewTextBoxCell = selectedDataGridViewRow.Cells[0] as DataGridViewTextBoxCell;
                        nameDataGridViewTextBoxCell.Value = name;
                        DataGridViewTextBoxCell dataTypeDataGridViewTextBoxCell = selectedDataGridViewRow.Cells[1] as DataGridViewTextBoxCell;
                        dataTypeDataGridViewTextBoxCell.Value = dataType;
                        DataGridViewTextBoxCell ioTypeDataGridViewTextBoxCell = selectedDataGridViewRow.Cells[2] as DataGridViewTextBoxCell;
                        ioTypeDataGridViewTextBoxCell.Value = ioTypeName;
                        DataGridViewTextBoxCell qosDataGridViewTextBoxCell = selectedDataGridViewRow.Cells[3] as DataGridViewTextBoxCell;
                        if (qosDataGridViewTextBoxCell != null)
                        {
                            qosDataGridViewTextBoxCell.Value = qosName;
                        }
                        DataGridViewTextBoxCell intervalDataGridViewTextBoxCell = selectedDataGridViewRow.Cells[4] as DataGridViewTextBoxCell;
                        if (intervalDataGridViewTextBoxCell != null)
                        {
                            intervalDataGridViewTextBoxCell.Value = interval;
                        }
                        DataGridViewTextBoxCell historyDataGridViewTextBoxCell = selectedDataGridViewRow.Cells[5] as DataGridViewTextBoxCell;
                        if (historyDataGridViewTextBoxCell != null)
                        {
                            historyDataGridViewTextBoxCell.Value = historyText;
                        }
                        DataGridViewTextBoxCell opcDataGridViewTextBoxCell = selectedDataGridViewRow.Cells[6] as DataGridViewTextBoxCell;
                        opcDataGridViewTextBoxCell.Value = opcText;
                        DataGridViewTextBoxCell descriptionDataGridViewTextBoxCell = selectedDataGridViewRow.Cells[7] as DataGridViewTextBoxCell;
                        descriptionDataGridViewTextBoxCell.Value = description;
                        this.dataGridView.ResumeLayout(true);
                    }
                }

                this.ShieldEvent = false;
            }

            log.Debug("事件完成");
        }

        /// <summary>
        /// Opens the batch-add dialog for the topic, then fetches each newly created variable and
        /// appends it, leaving exactly the new rows selected.
        /// </summary>
        private void batchAddBtn_Click(object sender, EventArgs e)
        {
            log.Debug("批量添加按钮点击事件...");

            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;

                JToken topicJToken = this.Tag as JToken;
                if (topicJToken != null)
                {
                    AddSytavikMQTTVariableListPageForm page = this.AppSession.GetAppBean("AddSytavikMQTTVariableListPageForm").GetValue<AddSytavikMQTTVariableListPageForm>();
                    page.Tag = topicJToken;
                    page.ShowDialog(this);

                    // A null or empty id list means nothing was created, so neither the selection
                    // nor the grid is changed.
                    List<string> newVariableIdList = page.NewVariableIdList;
                    if (newVariableIdList != null && newVariableIdList.Count > 0)
                    {
                        // Existing rows are deselected first (through a copied list, for the same
                        // reason as in addBtn_Click), so that only the rows added below end up
                        // selected.
                        DataGridViewSelectedRowCollection rowCollection = this.dataGridView.SelectedRows;
                        if (rowCollection != null && rowCollection.Count > 0)
                        {
                            List<DataGridViewRow> rowList = new List<DataGridViewRow>();
                            foreach (DataGridViewRow row in rowCollection)
                            {
                                rowList.Add(row);
                            }
                            foreach (DataGridViewRow row in rowList)
                            {
                                row.Selected = false;
                            }
                        }

                        string yes = this.LanguageHelper.Translate("${MQTT.GUI.Variable.Yes}");
                        string no = this.LanguageHelper.Translate("${MQTT.GUI.Variable.No}");

                        this.dataGridView.SuspendLayout();
                        // Three requests per id on the UI thread: an id list of 4 makes 12
                        // requests before the grid is shown again.
                        foreach (string variableId in newVariableIdList)
                        {
                            log.Debug("调用数据库模块获取示例MQTT变量");
                            JToken variableJToken = null;
                            this.ServerClient.CreateRequest("/MQTT/Sytavik/GetVariable", variableId).Success(variableObject =>
                            {
                                log.Debug("数据库模块成功获取示例MQTT变量");
                                variableJToken = variableObject as JToken;
                            }).Error(ex =>
                            {
                                log.Error(ex, "数据库模块未能成功获取示例MQTT变量");
                            }).Request();
                            // An id whose fetch fails is skipped with no message; that variable
                            // appears only after RenderUI rebuilds the grid.
                            if (variableJToken != null)
                            {
                                string name = variableJToken.Value<string>("Name");
                                string dataType = variableJToken.Value<string>("DataType");
                                string ioType = variableJToken.Value<string>("IOType");
                                string qos = variableJToken.Value<string>("QoS");
                                string interval = variableJToken.Value<string>("Interval");
                                bool history = variableJToken.Value<bool>("History");
                                bool opc = variableJToken.Value<bool>("OPC");
                                string description = variableJToken.Value<string>("Description");

                                string ioTypeName = ioType;

                                log.Debug("调用配置模块获取MQTT读写类型");
                                JToken ioTypeJToken = null;
                                this.ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeByValue", ioType).Success(ioTypeObject =>
                                {
                                    log.Debug("配置模块成功获取MQTT读写类型");
                                    ioTypeJToken = ioTypeObject as JToken;
                                }).Error(ex =>
                                {
                                    log.Error(ex, "配置模块未能成功获取MQTT读写类型");
                                }).Request();
                                if (ioTypeJToken != null)
                                {
                                    ioTypeName = ioTypeJToken.Value<string>("Name");
                                }

                                string qosName = qos;

                                log.Debug("调用配置模块获取MQTT服务质量");
                                JToken qosJToken = null;
                                this.ServerClient.CreateRequest("/Config/MQTT/GetQoSByValue", qos).Success(qosObject =>
                                {
                                    log.Debug("配置模块成功获取MQTT服务质量");
                                    qosJToken = qosObject as JToken;
                                }).Error(ex =>
                                {
                                    log.Error(ex, "配置模块未能成功获取MQTT服务质量");
                                }).Request();
                                if (qosJToken != null)
                                {
                                    qosName = qosJToken.Value<string>("Name");
                                }

                                string historyText = no;
                                if (history)
                                {
                                    historyText = yes;
                                }
                                string opcText = no;
                                if (opc)
                                {
                                    opcText = yes;
                                }

                                DataGridViewRow newDataGridViewRow = new DataGridViewRow();
                                newDataGridViewRow.Tag = variableJToken;
                                DataGridViewTextBoxCell nameDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                                nameDataGridViewTextBoxCell.Value = name;
                                newDataGridViewRow.Cells.Insert(0, nameDataGridViewTextBoxCell);
                                DataGridViewTextBoxCell dataTypeDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                                dataTypeDataGridViewTextBoxCell.Value = dataType;
                                newDataGridViewRow.Cells.Insert(1, dataTypeDataGridViewTextBoxCell);
                                DataGridViewTextBoxCell ioTypeDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                                ioTypeDataGridViewTextBoxCell.Value = ioTypeName;
                                newDataGridViewRow.Cells.Insert(2, ioTypeDataGridViewTextBoxCell);
                                DataGridViewTextBoxCell qosDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                                qosDataGridViewTextBoxCell.Value = qosName;
                                newDataGridViewRow.Cells.Insert(3, qosDataGridViewTextBoxCell);
                                DataGridViewTextBoxCell intervalDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                                intervalDataGridViewTextBoxCell.Value = interval;
                                newDataGridViewRow.Cells.Insert(4, intervalDataGridViewTextBoxCell);
                                DataGridViewTextBoxCell historyDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                                historyDataGridViewTextBoxCell.Value = historyText;
                                newDataGridViewRow.Cells.Insert(5, historyDataGridViewTextBoxCell);
                                DataGridViewTextBoxCell opcDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                                opcDataGridViewTextBoxCell.Value = opcText;
                                newDataGridViewRow.Cells.Insert(6, opcDataGridViewTextBoxCell);
                                DataGridViewTextBoxCell descriptionDataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                                descriptionDataGridViewTextBoxCell.Value = description;
                                newDataGridViewRow.Cells.Insert(7, descriptionDataGridViewTextBoxCell);

                                this.dataGridView.Rows.Add(newDataGridViewRow);
                                // Each row is selected as it is added, so after the loop every
                                // newly added row is part of the selection.
                                newDataGridViewRow.Selected = true;
                            }
                        }
                        // Scrolls to the last row, which is the last variable added in this batch.
                        this.dataGridView.FirstDisplayedScrollingRowIndex = this.dataGridView.Rows.Count - 1;
                        this.dataGridView.ResumeLayout(true);

                        // The limit is checked once, after the whole batch is in, so the rows of
                        // the batch are added before the buttons are turned off.
                        if (this.dataGridView.Rows.Count >= MQTTConstantClass.MAX_VARIABLE)
                        {
                            this.addBtn.Enabled = false;
                            this.batchAddBtn.Enabled = false;
                        }
                    }
                }

                this.ShieldEvent = false;
            }

            log.Debug("事件完成");
        }

        /// <summary>
        /// Asks for a target file and sends the topic id and that file path in one request on a
        /// background thread; nothing in the grid changes.
        /// </summary>
        private void exportTSLBtn_Click(object sender, EventArgs e)
        {
            log.Debug("导入示例MQTT物模型按钮点击事件...");

            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;

                JToken topicJToken = this.Tag as JToken;
                if (topicJToken != null)
                {
                    // The save dialog's filter and title come from the designer resources; any
                    // result other than OK ends the handler.
                    DialogResult result = this.saveFileDialog.ShowDialog(this);
                    if (result == DialogResult.OK)
                    {
                        string filePath = this.saveFileDialog.FileName;
                        // A null or empty file name is ignored, so no request is sent.
                        if (filePath != null && filePath.Length > 0)
                        {
                            string topicId = topicJToken.Value<string>("Id");

                            log.Debug("调用异步任务模块导出示例MQTT物模型");
                            // The request parameter is a JObject with exactly two string fields,
                            // TopicId and FilePath.
                            JToken exportTSLParam = new JObject();
                            exportTSLParam["TopicId"] = topicId;
                            exportTSLParam["FilePath"] = filePath;
                            // The export runs on a new thread with no UI update when it ends; the
                            // user gets no notice, and the outcome only goes to the log.
                            Thread thread = new Thread(new ThreadStart(delegate
                            {
                                this.ServerClient.CreateRequest("/Actuator/MQTT/Sytavik/ExportVariableList", exportTSLParam).Success(_ =>
                                {
                                    log.Debug("异步任务模块成功导出示例MQTT物模型");
                                }).Error(ex =>
                                {
                                    log.Error(ex, "异步任务模块未能成功导出示例MQTT物模型");
                                }).Request();
                            }));
                            thread.Start();
                        }
                    }
                }

                // Cleared as soon as the thread starts, so the export button can be pressed again
                // while an earlier export is still running.
                this.ShieldEvent = false;
            }

            log.Debug("事件完成");
        }
    }
}
