/*
 * Shows one parent device's variable list and its five byte-order and string settings, taken from
 * the JToken in Tag, and lets the user add, edit, delete and export variables and save the
 * settings. Load calls RenderUI, which fills both grids through
 * CreateRequest/Success/Error/Request chains on ServerClient and then pushes the form on GUIStack;
 * FormClosing calls CloseUI, which pops it and drops the service references. Each variable row
 * keeps its JToken in Tag. The edit handlers read the Id from that token, open a dialog, then
 * fetch the variable again and rewrite the six cells. Every handler runs behind the ShieldEvent
 * flag, and deletes and export send their server calls from new threads, touching controls only
 * through Invoke.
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
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "MBSVariableListBrowsePageForm", Type = typeof(MBSVariableListBrowsePageForm))]
    public partial class MBSVariableListBrowsePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// A single logger shared by all instances of the form; it traces each handler and the
        /// outcome of each server call.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so one lock covers every open instance of the form. Background deletes started
        /// by the grid's own row deletion take it one after another, each holding it through its
        /// server call and its button update on the UI thread.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// These four public fields are only ever set to null here, in CloseUI. Whatever creates
        /// the form must fill them before Load, because RenderUI uses ServerClient, LanguageHelper
        /// and GUIStack straight away.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;
        /// <summary>
        /// Every server call goes through CreateRequest(path,
        /// argument).Success(...).Error(...).Request(). The UI-thread handlers read the variables
        /// set in those callbacks on the very next line, so they depend on Request() having run the
        /// matching callback before it returns.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Turns ${...} keys into display text: the Yes/No shown in the OPC column, and the
        /// captions and messages of the message boxes.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        /// <summary>
        /// RenderUI pushes this form and CloseUI pops it, so each render must be matched by one
        /// close. exportFileBtn_Click also uses the stack's top entry as the owner of a dialog.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Re-entrancy guard for the handlers. Each one does its work only while this is false,
        /// sets it for its whole duration and clears it at the end, so an event raised while a
        /// handler sits inside a modal dialog or message box does nothing. Work handed to a
        /// background thread is not covered, because the flag is cleared as soon as the thread is
        /// started.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Builds the controls and wires their events through InitializeComponent; no data is
        /// loaded until Load.
        /// </summary>
        public MBSVariableListBrowsePageForm()
        {
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first property cell edited
            // would otherwise make it on binding its list, and the grid would commit "System.Data.DataRowView".
            BindingContext = new BindingContext();
        }

        /// <summary>
        /// Wired to Load in InitializeComponent; all data loading starts here.
        /// </summary>
        private void MBSVariableBrowsePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Wired to FormClosing; it never cancels the close, and after CloseUI the form's service
        /// fields are null.
        /// </summary>
        private void MBSVariableBrowsePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Fills the variable grid and the property grid for the parent in Tag, then pushes the
        /// form on GUIStack. If Tag is not a JToken nothing is fetched, but the push still happens,
        /// which keeps it paired with CloseUI's pop.
        /// </summary>
        public void RenderUI()
        {
            // The export save dialog opens in the user's Personal (Documents) folder.
            saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            // Translated once and reused for every row's OPC cell: a true OPC flag shows yesText,
            // and false shows noText.
            string yesText = this.LanguageHelper.Translate("${MBS.GUI.Variable.Yes}");
            string noText = this.LanguageHelper.Translate("${MBS.GUI.Variable.No}");

            // The caller sets Tag before showing the form. It must hold a JToken whose "Id" names
            // the parent, which is the argument of both parent requests below.
            JToken parentJToken = this.Tag as JToken;
            if (parentJToken != null)
            {
                string parentId = parentJToken.Value<string>("Id");
                #region 渲染MBS变量列表
                {
                    log.Debug("调用数据库模块获取MBS变量列表");
                    // Stays null unless the Success callback receives a JArray. A failed request,
                    // or any other result type, leaves the grid empty after the Clear below.
                    JArray variableJArray = null;
                    this.ServerClient.CreateRequest("/MBS/GetVariableList", parentId)
                        .Success(variableListObject =>
                        {
                            log.Debug("数据库模块成功获取MBS变量列表");
                            variableJArray = variableListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取MBS变量列表");
                        })
                        .Request();
                    // Cleared before filling, even when the fetch failed, so the grid shows only
                    // what this render returned.
                    this.dataGridView.Rows.Clear();
                    if (variableJArray != null && variableJArray.Count > 0)
                    {
                        // Each variable costs one more synchronous request to turn its IOType
                        // value into a display name, so n variables make n + 1 requests in all.
                        // For example, 40 variables take 41 round trips before the form appears.
                        foreach (JToken variableJToken in variableJArray)
                        {
                            string name = variableJToken.Value<string>("Name");
                            string dataType = variableJToken.Value<string>("DataType");
                            string ioType = variableJToken.Value<string>("IOType");
                            string address = variableJToken.Value<string>("Address");
                            bool opc = variableJToken.Value<bool>("OPC");
                            string description = variableJToken.Value<string>("Description");
                            log.Debug("调用配置模块获取MBS读写类型");
                            // Shown in the IOType column when the lookup fails or returns
                            // something other than a JToken; only a JToken result replaces it with
                            // its "Name".
                            string ioTypeName = "Read Error!";
                            JToken ioTypeJToken = null;
                            this.ServerClient.CreateRequest("/Config/MBS/GetIOTypeByValue", ioType)
                                .Success(ioTypeObject =>
                                {
                                    log.Debug("配置模块成功获取MBS读写类型");
                                    ioTypeJToken = ioTypeObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "配置模块未能成功获取MBS读写类型");
                                })
                                .Request();
                            if (ioTypeJToken != null)
                            {
                                ioTypeName = ioTypeJToken.Value<string>("Name");
                            }
                            string opcType = noText;
                            if (opc)
                            {
                                opcType = yesText;
                            }
                            // The row is built by hand. Tag keeps the whole variable JToken, which
                            // later handlers read for its "Id" and pass to the dialogs. The six
                            // cells are inserted in the grid's column order (Name, DataType,
                            // IOType, Address, OPC, Description), and the update handlers write
                            // back to the same indices 0 to 5.
                            DataGridViewRow row = new DataGridViewRow();
                            row.Tag = variableJToken;
                            DataGridViewTextBoxCell NameCell = new DataGridViewTextBoxCell();
                            NameCell.Value = name;
                            row.Cells.Insert(0, NameCell);
                            DataGridViewTextBoxCell DataTypeCell = new DataGridViewTextBoxCell();
                            DataTypeCell.Value = dataType;
                            row.Cells.Insert(1, DataTypeCell);
                            DataGridViewTextBoxCell IOTypeCell = new DataGridViewTextBoxCell();
                            IOTypeCell.Value = ioTypeName;
                            row.Cells.Insert(2, IOTypeCell);
                            DataGridViewTextBoxCell AddressCell = new DataGridViewTextBoxCell();
                            AddressCell.Value = address;
                            row.Cells.Insert(3, AddressCell);
                            DataGridViewTextBoxCell OPCCell = new DataGridViewTextBoxCell();
                            OPCCell.Value = opcType;
                            row.Cells.Insert(4, OPCCell);
                            DataGridViewTextBoxCell DescriptionCell = new DataGridViewTextBoxCell();
                            DescriptionCell.Value = description;
                            row.Cells.Insert(5, DescriptionCell);
                            this.dataGridView.Rows.Add(row);
                        }
                        // Enforces the cap: at MBSConstClass.MAX_VARIABLE_COUNT rows or more, both
                        // add buttons are disabled. With a limit of 3 and 3 rows loaded, adding
                        // stays off until a delete brings the count down to 2. The check sits
                        // inside the non-empty branch, so an empty list leaves the buttons as they
                        // are.
                        if (this.dataGridView.Rows.Count >= MBSConstClass.MAX_VARIABLE_COUNT)
                        {
                            this.addBtn.Enabled = false;
                            this.batchAddBtn.Enabled = false;
                        }
                    }
                }
                #endregion
                #region 渲染MBS属性表单
                {
                    log.Debug("调用配置模块获取MBS属性");
                    // The configuration request supplies the property definitions: one entry per
                    // property, each with a "Name" and a "Value" array of choices. It is sent with
                    // a null argument.
                    JArray PropertyJArray = null;
                    this.ServerClient.CreateRequest("/Config/MBS/GetPropertyList", null)
                        .Success(PropertiesObject =>
                        {
                            log.Debug("配置模块成功获取MBS属性");
                            PropertyJArray = PropertiesObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取MBS属性");
                        })
                        .Request();
                    // A failed or empty property list leaves the property grid with no rows, and
                    // btnPropSave then returns without saving.
                    if (PropertyJArray != null && PropertyJArray.Count > 0)
                    {
                        // A property whose "Value" array is missing or empty gets no row, so every
                        // later property moves up one row index.
                        foreach (JToken PropertyJToken in PropertyJArray)
                        {
                            string name = PropertyJToken.Value<string>("Name");
                            JArray valueJArray = PropertyJToken.Value<JArray>("Value");
                            DataGridViewRow row = new DataGridViewRow();
                            row.Tag = PropertyJToken;
                            DataGridViewTextBoxCell NameCell = new DataGridViewTextBoxCell();
                            NameCell.Value = name;
                            row.Cells.Insert(0, NameCell);

                            if (valueJArray != null && valueJArray.Count > 0)
                            {
                                // Each combo cell gets its own DataTable of choices, so each
                                // property can have a different option list within the same
                                // column.
                                DataGridViewComboBoxCell valueCell = new DataGridViewComboBoxCell();
                                DataTable valueTable = new DataTable();
                                valueTable.Columns.Add("Name");
                                valueTable.Columns.Add("Code");
                                valueTable.Columns.Add("Value");
                                foreach (JToken valueJToken in valueJArray)
                                {
                                    string valueName = valueJToken.Value<string>("Name");
                                    string code = valueJToken.Value<string>("Code");
                                    string value = valueJToken.Value<string>("Value");
                                    DataRow valueRow = valueTable.NewRow();
                                    valueRow["Name"] = valueName;
                                    valueRow["Code"] = code;
                                    valueRow["Value"] = value;
                                    valueTable.Rows.Add(valueRow);
                                }
                                // The cell holds the "Code" (under Mono, which shows a cell's value
                                // as it is, the "Name"); btnPropSave reads the "Code" through ChosenValue.
                                valueCell.DisplayMember = "Name";
                                valueCell.ValueMember = "Code";
                                valueCell.DataSource = valueTable;
                                // Cell 1 sits under the editable PropValue combo column, and cell
                                // 0 under the read-only name column.
                                row.Cells.Insert(1, valueCell);
                                this.dataGridViewProperty.Rows.Add(row);
                            }
                        }
                    }
                    log.Debug("调用数据库模块获取MBS属性");
                    // The parent's stored settings come back as one object with the five fields
                    // read below, each compared against the combo choices through ValueFor.
                    JToken mbsPropertyJToken = null;
                    this.ServerClient.CreateRequest("/MBS/GetPropertyByParentId", parentId)
                        .Success(propertyObject =>
                        {
                            log.Debug("数据库模块成功获取MBS属性");
                            mbsPropertyJToken = propertyObject as JToken;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取MBS属性");
                        })
                        .Request();
                    if (mbsPropertyJToken != null)
                    {
                        string byte16Order = mbsPropertyJToken.Value<string>("Byte16Order");
                        string byte32Order = mbsPropertyJToken.Value<string>("Byte32Order");
                        string byte64Order = mbsPropertyJToken.Value<string>("Byte64Order");
                        string stringOrder = mbsPropertyJToken.Value<string>("StringOrder");
                        string stringEncode = mbsPropertyJToken.Value<string>("StringEncode");
                        // Listed in the order the property rows are expected to appear: row 0
                        // Byte16Order, 1 Byte32Order, 2 Byte64Order, 3 StringOrder, 4
                        // StringEncode. btnPropSave writes the values back from the same row
                        // indices.
                        List<string> valueList = new List<string>(){
                            byte16Order,
                            byte32Order,
                            byte64Order,
                            stringOrder,
                            stringEncode,};
                        // Rows are matched by position only: row.Index picks the stored value, so
                        // the configuration's property order must follow valueList, which covers
                        // indices 0 to 4.
                        foreach (DataGridViewRow row in this.dataGridViewProperty.Rows)
                        {
                            DataGridViewComboBoxCell valueCell = row.Cells[1] as DataGridViewComboBoxCell;
                            if (valueCell != null)
                            {
                                // ValueFor is given the stored string, and whatever it returns
                                // becomes the cell's Value.
                                valueCell.Value = valueCell.ValueFor(valueList[row.Index]);
                            }
                        }
                    }
                }
                #endregion
            }
            // Pushed even when Tag held no parent, so each RenderUI leaves one entry for CloseUI's
            // Pop.
            this.GUIStack.Push(this);
        }

        /// <summary>
        /// Undoes RenderUI's push, then drops the four service references. Pop has to run first,
        /// because it needs the GUIStack reference that is cleared right after.
        /// </summary>
        public void CloseUI()
        {
            this.GUIStack.Pop();
            this.GUIStack = null;
            this.AppSession = null;
            this.ServerClient = null;
            this.LanguageHelper = null;
        }

        /// <summary>
        /// Raised by the grid when the user deletes a selected row with the Delete key, once for
        /// each row. The event is not cancelled, so the grid removes the row itself after this
        /// returns; this handler only sends the server delete, on a new thread.
        /// </summary>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            log.Debug("用户删除行事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                DataGridViewRow row = e.Row;
                if (row != null)
                {
                    // A row without a JToken Tag is still removed from the grid, but no server
                    // call is made for it.
                    JToken variableJToken = row.Tag as JToken;
                    if (variableJToken != null)
                    {
                        string variableId = variableJToken.Value<string>("Id");
                        log.Debug("调用异步任务模块删除MBS变量");
                        // Copied into a local so the thread keeps its client even if CloseUI sets
                        // this.ServerClient to null before the thread runs.
                        IEventServerClient serverClient = this.ServerClient;
                        (new Thread(new ThreadStart(() =>
                        {
                            // Holding the static lock, deletes from rapid Delete presses reach the
                            // server one after another, including those from other open instances
                            // of this form.
                            lock (locker)
                            {
                                serverClient.CreateRequest("/Actuator/MBS/DeleteVariable", variableId)
                                .Success(_ =>
                                {
                                    log.Debug("异步任务模块成功删除MBS变量");
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "异步任务模块未能成功删除MBS变量");
                                })
                                .Request();
                                // Controls may only be touched on the UI thread. Invoke waits
                                // until the button update has run there, while still holding the
                                // lock. A form closed meanwhile has no buttons left to update.
                                try
                                {
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        // Reads the row count when the delegate runs on the UI
                                        // thread, not when the row was deleted. Below the cap,
                                        // both add buttons come back on.
                                        if (this.dataGridView.Rows.Count < MBSConstClass.MAX_VARIABLE_COUNT)
                                        {
                                            this.addBtn.Enabled = true;
                                            this.batchAddBtn.Enabled = true;
                                        }
                                    }));
                                }
                                catch (ObjectDisposedException)
                                {
                                }
                                catch (InvalidOperationException)
                                {
                                }
                            }
                        }))).Start();
                    }
                }
                // Cleared as soon as the thread is started, so the guard does not wait for the
                // server delete.
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Deletes every selected row after a Yes/No confirmation, using one server call that
        /// carries the list of Ids. The while(true) loop makes one pass and works as a block that
        /// any check can leave with break, which still reaches the ShieldEvent reset below.
        /// </summary>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除按钮点击事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                while (true)
                {
                    // SelectionMode is FullRowSelect, so SelectedRows holds every row the user
                    // highlighted at the time of the click.
                    DataGridViewSelectedRowCollection rowList = this.dataGridView.SelectedRows;
                    if (rowList == null) break;
                    if (rowList.Count < 1) break;
                    List<JToken> deleteList = new List<JToken>();
                    // Rows without a JToken in Tag are left out of both the confirmation and the
                    // delete.
                    foreach (DataGridViewRow row in rowList)
                    {
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            deleteList.Add(variableJToken);
                        }
                    }
                    if (deleteList.Count < 1) break;
                    StringBuilder namesBuilder = new StringBuilder("\r\n");
                    // The message lists at most five names, each on its own line, followed by a
                    // "..." line when there are more. For example, 7 rows give the first 5 names
                    // of deleteList and then "...", while 3 rows give all 3 names.
                    if (deleteList.Count <= 5)
                    {
                        foreach (JToken variableJToken in deleteList)
                        {
                            string name = variableJToken.Value<string>("Name");
                            namesBuilder.Append(name);
                            namesBuilder.Append("\r\n");
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            JToken variableJToken = deleteList[i];
                            string name = variableJToken.Value<string>("Name");
                            namesBuilder.Append(name);
                            namesBuilder.Append("\r\n");
                        }
                        namesBuilder.Append($"...");
                        namesBuilder.Append("\r\n");
                    }
                    string infoText = this.LanguageHelper.Translate("${MBS.MessageType.Question}");
                    string messageText = this.LanguageHelper.Translate("${MBS.GUI.Variable.Question.DeleteList}");
                    string namesText = namesBuilder.ToString();
                    // The name block replaces {0} in the translated message, so a translation
                    // without {0} shows no names.
                    string ShowMessage = string.Format(messageText, namesText);
                    DialogResult result = MessageBox.Show(ShowMessage, infoText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        // Ids that are null or empty are skipped. If none remain, the whole delete
                        // is dropped and no rows leave the grid.
                        List<string> deleteIdList = new List<string>();
                        foreach (JToken variableJToken in deleteList)
                        {
                            string variableId = variableJToken.Value<string>("Id");
                            if (string.IsNullOrEmpty(variableId))
                            {
                                continue;
                            }
                            deleteIdList.Add(variableId);
                        }
                        if (deleteIdList.Count < 1) break;
                        // JArray.FromObject turns the Id list into a JSON array of strings, which
                        // is the single argument of the list delete request.
                        JArray deleteVariableListParam = JArray.FromObject(deleteIdList);
                        if (deleteVariableListParam == null) break;
                        if (deleteVariableListParam.Count < 1) break;
                        (new Thread(new ThreadStart(() =>
                        {
                            // The server call runs on a new thread, and the click handler returns
                            // as soon as that thread has started.
                            log.Debug("调用远程任务模块删除MBS变量列表");
                            this.ServerClient.CreateRequest("/Actuator/MBS/DeleteVariableList", deleteVariableListParam)
                            .Success(_ => 
                            { 
                                log.Debug("远程任务模块成功删除MBS变量列表"); 
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "远程任务模块未能成功删除MBS变量列表");
                            })
                            .Request();
                            // The rows captured at click time are copied into a plain list, and
                            // the removal loop on the UI thread walks that copy rather than the
                            // selection collection itself.
                            List<DataGridViewRow> rowList2 = new List<DataGridViewRow>();
                            foreach (DataGridViewRow row in rowList)
                            {
                                rowList2.Add(row);
                            }
                            // Removal happens on the UI thread through Invoke, after the server
                            // call has returned. The rows are removed whether the call succeeded
                            // or failed; a form closed meanwhile is left as it is.
                            try
                            {
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    this.dataGridView.SuspendLayout();
                                    foreach (DataGridViewRow row in rowList2)
                                    {
                                        this.dataGridView.Rows.Remove(row);
                                    }
                                    this.dataGridView.ResumeLayout(true);
                                    // The cap is checked again after removal. With a limit of 3,
                                    // deleting one of 3 rows leaves 2 and re-enables both add
                                    // buttons.
                                    if (this.dataGridView.Rows.Count < MBSConstClass.MAX_VARIABLE_COUNT)
                                    {
                                        this.addBtn.Enabled = true;
                                        this.batchAddBtn.Enabled = true;
                                    }
                                }));
                            }
                            catch (ObjectDisposedException)
                            {
                            }
                            catch (InvalidOperationException)
                            {
                            }
                        }))).Start();
                    }
                    // Leaves the loop after its single pass, whether or not the user answered Yes.
                    break;
                }
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Opens the single-variable add dialog for the parent in Tag. When the dialog reports a
        /// new Id, the handler fetches that variable, appends it as the last row, makes it the only
        /// selected row and scrolls to it.
        /// </summary>
        private void addBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加按钮点击事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken parentJToken = this.Tag as JToken;
                if (parentJToken != null)
                {
                    // The dialog comes from AppSession by bean name; its Tag receives the parent
                    // JToken, and ShowDialog blocks until it closes.
                    MBSVariableAddPageForm variableAddPageForm = this.AppSession.GetAppBean("MBSVariableAddPageForm").GetValue<MBSVariableAddPageForm>();
                    variableAddPageForm.Tag = parentJToken;
                    variableAddPageForm.ShowDialog(this);
                    // NewVariableId is read after the dialog closes. Null or empty means nothing
                    // was added, and the grid is left unchanged.
                    string variableId = variableAddPageForm.NewVariableId;
                    if (variableId != null && variableId.Length > 0)
                    {
                        log.Debug("调用数据库模块获取MBS变量");
                        JToken variableJToken = null;
                        this.ServerClient.CreateRequest("/MBS/GetVariable", variableId)
                            .Success(variableObject =>
                            {
                                log.Debug("数据库模块成功获取MBS变量");
                                variableJToken = variableObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "数据库模块未能成功获取MBS变量");
                            })
                            .Request();
                        // A failed fetch adds no row.
                        if (variableJToken != null)
                        {
                            string yesText = this.LanguageHelper.Translate("${MBS.GUI.Variable.Yes}");
                            string noText = this.LanguageHelper.Translate("${MBS.GUI.Variable.No}");
                            string name = variableJToken.Value<string>("Name");
                            string dataType = variableJToken.Value<string>("DataType");
                            string ioType = variableJToken.Value<string>("IOType");
                            string address = variableJToken.Value<string>("Address");
                            bool opc = variableJToken.Value<bool>("OPC");
                            string description = variableJToken.Value<string>("Description");
                            log.Debug("调用配置模块获取MBS读写类型");
                            string ioTypeName = "Read Error!";
                            JToken ioTypeJToken = null;
                            this.ServerClient.CreateRequest("/Config/MBS/GetIOTypeByValue", ioType)
                                .Success(ioTypeObject =>
                                {
                                    log.Debug("配置模块成功获取MBS读写类型");
                                    ioTypeJToken = ioTypeObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "配置模块未能成功获取MBS读写类型");
                                })
                                .Request();
                            if (ioTypeJToken != null)
                            {
                                ioTypeName = ioTypeJToken.Value<string>("Name");
                            }
                            string opcType = noText;
                            if (opc)
                            {
                                opcType = yesText;
                            }
                            // Built cell for cell like the rows in RenderUI, so the update
                            // handlers can write indices 0 to 5 of any row.
                            DataGridViewRow row = new DataGridViewRow();
                            row.Tag = variableJToken;
                            DataGridViewTextBoxCell NameCell = new DataGridViewTextBoxCell();
                            NameCell.Value = name;
                            row.Cells.Insert(0, NameCell);
                            DataGridViewTextBoxCell DataTypeCell = new DataGridViewTextBoxCell();
                            DataTypeCell.Value = dataType;
                            row.Cells.Insert(1, DataTypeCell);
                            DataGridViewTextBoxCell IOTypeCell = new DataGridViewTextBoxCell();
                            IOTypeCell.Value = ioTypeName;
                            row.Cells.Insert(2, IOTypeCell);
                            DataGridViewTextBoxCell AddressCell = new DataGridViewTextBoxCell();
                            AddressCell.Value = address;
                            row.Cells.Insert(3, AddressCell);
                            DataGridViewTextBoxCell OPCCell = new DataGridViewTextBoxCell();
                            OPCCell.Value = opcType;
                            row.Cells.Insert(4, OPCCell);
                            DataGridViewTextBoxCell DescriptionCell = new DataGridViewTextBoxCell();
                            DescriptionCell.Value = description;
                            row.Cells.Insert(5, DescriptionCell);
                            this.dataGridView.Rows.Add(row);
                            DataGridViewSelectedRowCollection rowList = this.dataGridView.SelectedRows;
                            if (rowList != null && rowList.Count > 0)
                            {
                                // The selection is copied before deselecting, so the loop that
                                // clears Selected does not walk the collection it is changing; the
                                // new row then becomes the only selected row.
                                List<DataGridViewRow> rowList2 = new List<DataGridViewRow>();
                                foreach (DataGridViewRow row2 in rowList)
                                {
                                    rowList2.Add(row2);
                                }
                                foreach (DataGridViewRow row2 in rowList2)
                                {
                                    row2.Selected = false;
                                }
                            }
                            row.Selected = true;
                            // Scrolls so that the new last row is the first one displayed. Count
                            // is at least 1 here, because a row was just added.
                            this.dataGridView.FirstDisplayedScrollingRowIndex = this.dataGridView.Rows.Count - 1;
                            // Adding can reach the cap: with a limit of 3, the row that makes 3
                            // disables both add buttons.
                            if (this.dataGridView.Rows.Count >= MBSConstClass.MAX_VARIABLE_COUNT)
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
        /// Passes the selected variables as a JArray to the list update dialog. After it closes,
        /// each one is fetched again by Id and its row rewritten. The refetch runs whatever the
        /// dialog's result, so a cancelled dialog just redraws the same values.
        /// </summary>
        private void updateBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改按钮点击事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                DataGridViewSelectedRowCollection rowList = this.dataGridView.SelectedRows;
                if (rowList != null && rowList.Count > 0)
                {
                    // Only rows with a JToken Tag are sent to the dialog, and the same check skips
                    // the others in the refresh loop.
                    JArray updateVariableList = new JArray();
                    foreach (DataGridViewRow row in rowList)
                    {
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            updateVariableList.Add(variableJToken);
                        }
                    }
                    MBSVariableListUpdatePageForm variableListUpdatePageForm = this.AppSession.GetAppBean("MBSVariableListUpdatePageForm").GetValue<MBSVariableListUpdatePageForm>();
                    variableListUpdatePageForm.Tag = updateVariableList;
                    variableListUpdatePageForm.ShowDialog(this);
                    string yesText = this.LanguageHelper.Translate("${MBS.GUI.Variable.Yes}");
                    string noText = this.LanguageHelper.Translate("${MBS.GUI.Variable.No}");
                    // Layout is held for the whole refresh loop. Each row still costs two
                    // synchronous requests: one for the variable and one for its IOType name.
                    this.dataGridView.SuspendLayout();
                    foreach (DataGridViewRow row in rowList)
                    {
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            // The Id is read from the old token before the request. If the fetch
                            // fails, the Success callback never runs, so the old token stays in
                            // the row and its values are written back unchanged.
                            string variableId = variableJToken.Value<string>("Id");
                            log.Debug("调用数据库模块获取MBS变量");
                            this.ServerClient.CreateRequest("/MBS/GetVariable", variableId)
                                .Success(variableObject =>
                                {
                                    log.Debug("数据库模块成功获取MBS变量");
                                    variableJToken = variableObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "数据库模块未能成功获取MBS变量");
                                })
                                .Request();
                            // After a successful fetch the row's Tag holds the fresh JToken, so
                            // later edits and deletes work from the server's current data.
                            row.Tag = variableJToken;
                            string name = variableJToken.Value<string>("Name");
                            string dataType = variableJToken.Value<string>("DataType");
                            string ioType = variableJToken.Value<string>("IOType");
                            string address = variableJToken.Value<string>("Address");
                            bool opc = variableJToken.Value<bool>("OPC");
                            string description = variableJToken.Value<string>("Description");
                            log.Debug("调用配置模块获取MBS读写类型");
                            string ioTypeName = "Read Error!";
                            JToken ioTypeJToken = null;
                            this.ServerClient.CreateRequest("/Config/MBS/GetIOTypeByValue", ioType)
                                .Success(ioTypeObject =>
                                {
                                    log.Debug("配置模块成功获取MBS读写类型");
                                    ioTypeJToken = ioTypeObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "配置模块未能成功获取MBS读写类型");
                                })
                                .Request();
                            if (ioTypeJToken != null)
                            {
                                ioTypeName = ioTypeJToken.Value<string>("Name");
                            }
                            string opcType = noText;
                            if (opc)
                            {
                                opcType = yesText;
                            }
                            // Cells are overwritten in place at the fixed indices set when the row
                            // was built; this form only puts text box cells in this grid, so the
                            // casts match.
                            DataGridViewTextBoxCell variableNameCell = row.Cells[0] as DataGridViewTextBoxCell;
                            variableNameCell.Value = name;
                            DataGridViewTextBoxCell variableDataTypeCell = row.Cells[1] as DataGridViewTextBoxCell;
                            variableDataTypeCell.Value = dataType;
                            DataGridViewTextBoxCell variableIOTypeCell = row.Cells[2] as DataGridViewTextBoxCell;
                            variableIOTypeCell.Value = ioTypeName;
                            DataGridViewTextBoxCell variableAddressCell = row.Cells[3] as DataGridViewTextBoxCell;
                            variableAddressCell.Value = address;
                            DataGridViewTextBoxCell variableOPCCell = row.Cells[4] as DataGridViewTextBoxCell;
                            variableOPCCell.Value = opcType;
                            DataGridViewTextBoxCell variableDescriptionCell = row.Cells[5] as DataGridViewTextBoxCell;
                            variableDescriptionCell.Value = description;
                        }
                    }
                    this.dataGridView.ResumeLayout(true);
                }
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Same flow as updateBtn_Click, but with the column update dialog: the selected JTokens go
        /// in through Tag, and after the dialog closes every selected row is fetched again and
        /// rewritten. Here the dialog's RenderUI is called after Tag is set and before ShowDialog.
        /// </summary>
        private void batchUpdateBtn_Click(object sender, EventArgs e)
        {
            log.Debug("批量修改列按钮点击事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                DataGridViewSelectedRowCollection rowList = this.dataGridView.SelectedRows;
                if (rowList != null && rowList.Count > 0)
                {
                    JArray updateVariableList = new JArray();
                    foreach (DataGridViewRow row in rowList)
                    {
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            updateVariableList.Add(variableJToken);
                        }
                    }
                    MBSVariableListUpdateColumnsPageForm variableListUpdateColumnsPageForm = this.AppSession.GetAppBean("MBSVariableListUpdateColumnsPageForm").GetValue<MBSVariableListUpdateColumnsPageForm>();
                    variableListUpdateColumnsPageForm.Tag = updateVariableList;
                    variableListUpdateColumnsPageForm.RenderUI();
                    variableListUpdateColumnsPageForm.ShowDialog(this);
                    string yesText = this.LanguageHelper.Translate("${MBS.GUI.Variable.Yes}");
                    string noText = this.LanguageHelper.Translate("${MBS.GUI.Variable.No}");
                    this.dataGridView.SuspendLayout();
                    foreach (DataGridViewRow row in rowList)
                    {
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            string variableId = variableJToken.Value<string>("Id");
                            log.Debug("调用数据库模块获取MBS变量");
                            this.ServerClient.CreateRequest("/MBS/GetVariable", variableId)
                                .Success(variableObject =>
                                {
                                    log.Debug("数据库模块成功获取MBS变量");
                                    variableJToken = variableObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "数据库模块未能成功获取MBS变量");
                                })
                                .Request();
                            // As in updateBtn_Click, a failed fetch leaves the old token in place,
                            // and the row is rewritten from it.
                            row.Tag = variableJToken;
                            string name = variableJToken.Value<string>("Name");
                            string dataType = variableJToken.Value<string>("DataType");
                            string ioType = variableJToken.Value<string>("IOType");
                            string address = variableJToken.Value<string>("Address");
                            bool opc = variableJToken.Value<bool>("OPC");
                            string description = variableJToken.Value<string>("Description");
                            log.Debug("调用配置模块获取MBS读写类型");
                            string ioTypeName = "Read Error!";
                            JToken ioTypeJToken = null;
                            this.ServerClient.CreateRequest("/Config/MBS/GetIOTypeByValue", ioType)
                                .Success(ioTypeObject =>
                                {
                                    log.Debug("配置模块成功获取MBS读写类型");
                                    ioTypeJToken = ioTypeObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "配置模块未能成功获取MBS读写类型");
                                })
                                .Request();
                            if (ioTypeJToken != null)
                            {
                                ioTypeName = ioTypeJToken.Value<string>("Name");
                            }
                            string opcType = noText;
                            if (opc)
                            {
                                opcType = yesText;
                            }
                            DataGridViewTextBoxCell variableNameCell = row.Cells[0] as DataGridViewTextBoxCell;
                            variableNameCell.Value = name;
                            DataGridViewTextBoxCell variableDataTypeCell = row.Cells[1] as DataGridViewTextBoxCell;
                            variableDataTypeCell.Value = dataType;
                            DataGridViewTextBoxCell variableIOTypeCell = row.Cells[2] as DataGridViewTextBoxCell;
                            variableIOTypeCell.Value = ioTypeName;
                            DataGridViewTextBoxCell variableAddressCell = row.Cells[3] as DataGridViewTextBoxCell;
                            variableAddressCell.Value = address;
                            DataGridViewTextBoxCell variableOPCCell = row.Cells[4] as DataGridViewTextBoxCell;
                            variableOPCCell.Value = opcType;
                            DataGridViewTextBoxCell variableDescriptionCell = row.Cells[5] as DataGridViewTextBoxCell;
                            variableDescriptionCell.Value = description;
                        }
                    }
                    this.dataGridView.ResumeLayout(true);
                }
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Double-clicking any cell of a variable row opens the single-variable edit dialog for it,
        /// then fetches the variable again and rewrites the row. Clicks on the column header arrive
        /// with RowIndex -1 and are skipped.
        /// </summary>
        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            log.Debug("单元格双击事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                if (e.RowIndex >= 0)
                {
                    DataGridViewRow row = this.dataGridView.Rows[e.RowIndex];
                    if (row != null)
                    {
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            // The Id is read before the dialog opens and is used for the refetch
                            // once it has closed.
                            string variableId = variableJToken.Value<string>("Id");
                            MBSVariableUpdatePageForm variableUpdatePageForm = this.AppSession.GetAppBean("MBSVariableUpdatePageForm").GetValue<MBSVariableUpdatePageForm>();
                            variableUpdatePageForm.Tag = variableJToken;
                            variableUpdatePageForm.ShowDialog(this);
                            log.Debug("调用数据库模块获取MBS变量");
                            this.ServerClient.CreateRequest("/MBS/GetVariable", variableId)
                                .Success(variableObject =>
                                {
                                    log.Debug("数据库模块成功获取MBS变量");
                                    variableJToken = variableObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "数据库模块未能成功获取MBS变量");
                                })
                                .Request();
                            // The fresh token replaces the old one in Tag; after a failed fetch
                            // the old one is kept.
                            row.Tag = variableJToken;
                            string yesText = this.LanguageHelper.Translate("${MBS.GUI.Variable.Yes}");
                            string noText = this.LanguageHelper.Translate("${MBS.GUI.Variable.No}");
                            string name = variableJToken.Value<string>("Name");
                            string dataType = variableJToken.Value<string>("DataType");
                            string ioType = variableJToken.Value<string>("IOType");
                            string address = variableJToken.Value<string>("Address");
                            bool opc = variableJToken.Value<bool>("OPC");
                            string description = variableJToken.Value<string>("Description");
                            log.Debug("调用配置模块获取MBS读写类型");
                            string ioTypeName = "Read Error!";
                            JToken ioTypeJToken = null;
                            this.ServerClient.CreateRequest("/Config/MBS/GetIOTypeByValue", ioType)
                                .Success(ioTypeObject =>
                                {
                                    log.Debug("配置模块成功获取MBS读写类型");
                                    ioTypeJToken = ioTypeObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "配置模块未能成功获取MBS读写类型");
                                })
                                .Request();
                            if (ioTypeJToken != null)
                            {
                                ioTypeName = ioTypeJToken.Value<string>("Name");
                            }
                            string opcType = noText;
                            if (opc)
                            {
                                opcType = yesText;
                            }
                            // Layout is held only around the six cell writes, after both requests
                            // have returned.
                            this.dataGridView.SuspendLayout();
                            DataGridViewTextBoxCell variableNameCell = row.Cells[0] as DataGridViewTextBoxCell;
                            variableNameCell.Value = name;
                            DataGridViewTextBoxCell variableDataTypeCell = row.Cells[1] as DataGridViewTextBoxCell;
                            variableDataTypeCell.Value = dataType;
                            DataGridViewTextBoxCell variableIOTypeCell = row.Cells[2] as DataGridViewTextBoxCell;
                            variableIOTypeCell.Value = ioTypeName;
                            DataGridViewTextBoxCell variableAddressCell = row.Cells[3] as DataGridViewTextBoxCell;
                            variableAddressCell.Value = address;
                            DataGridViewTextBoxCell variableOPCCell = row.Cells[4] as DataGridViewTextBoxCell;
                            variableOPCCell.Value = opcType;
                            DataGridViewTextBoxCell variableDescriptionCell = row.Cells[5] as DataGridViewTextBoxCell;
                            variableDescriptionCell.Value = description;
                            this.dataGridView.ResumeLayout(true);
                        }
                    }
                }
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Draws the 1-based row number in the row header after each row is painted. Both grids use
        /// this handler, so sender gives the grid whose header width bounds the text. For example,
        /// RowIndex 0 shows "1" and RowIndex 9 shows "10".
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView view = sender as DataGridView;
            String rowIndex = (e.RowIndex + 1).ToString();
            StringFormat stringFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // The rectangle starts at the row's left edge, spans the row's height and only the
            // header's width; the number is centred in it using the form's font.
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, view.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIndex, this.Font, SystemBrushes.ControlText, rectangle, stringFormat);
        }

        /// <summary>
        /// Opens the batch add dialog for the parent. For each Id it returns, the handler fetches
        /// the variable and appends a row. The previous selection is cleared first and each added
        /// row is selected, so afterwards the rows added by this call form the selection.
        /// </summary>
        private void batchAddBtn_Click(object sender, EventArgs e)
        {
            log.Debug("批量添加按钮点击事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken parentJToken = this.Tag as JToken;
                if (parentJToken != null)
                {
                    MBSVariableListAddPageForm variableListAddPageForm = this.AppSession.GetAppBean("MBSVariableListAddPageForm").GetValue<MBSVariableListAddPageForm>();
                    variableListAddPageForm.Tag = parentJToken;
                    variableListAddPageForm.ShowDialog(this);
                    // NewVariableIdList is read after the dialog closes. Null or empty means
                    // nothing was added.
                    List<string> variableIdList = variableListAddPageForm.NewVariableIdList;
                    if (variableIdList != null && variableIdList.Count > 0)
                    {
                        DataGridViewSelectedRowCollection rowList = this.dataGridView.SelectedRows;
                        if (rowList != null && rowList.Count > 0)
                        {
                            List<DataGridViewRow> rowList2 = new List<DataGridViewRow>();
                            foreach (DataGridViewRow row in rowList)
                            {
                                rowList2.Add(row);
                            }
                            foreach (DataGridViewRow row in rowList2)
                            {
                                row.Selected = false;
                            }
                        }
                        string yesText = this.LanguageHelper.Translate("${MBS.GUI.Variable.Yes}");
                        string noText = this.LanguageHelper.Translate("${MBS.GUI.Variable.No}");
                        this.dataGridView.SuspendLayout();
                        // Each Id costs two synchronous requests. An Id whose fetch fails adds no
                        // row, and the loop moves on to the next.
                        foreach (string variableId in variableIdList)
                        {
                            log.Debug("调用数据库模块获取MBS变量");
                            JToken variableJToken = null;
                            this.ServerClient.CreateRequest("/MBS/GetVariable", variableId)
                                 .Success(variableObject =>
                                 {
                                     log.Debug("数据库模块成功获取MBS变量");
                                     variableJToken = variableObject as JToken;
                                 })
                                 .Error(ex =>
                                 {
                                     log.Error(ex, "数据库模块未能成功获取MBS变量");
                                 })
                                 .Request();
                            if (variableJToken != null)
                            {
                                string name = variableJToken.Value<string>("Name");
                                string dataType = variableJToken.Value<string>("DataType");
                                string ioType = variableJToken.Value<string>("IOType");
                                string address = variableJToken.Value<string>("Address");
                                bool opc = variableJToken.Value<bool>("OPC");
                                string description = variableJToken.Value<string>("Description");
                                log.Debug("调用配置模块获取MBS读写类型");
                                string ioTypeName = "Read Error!";
                                JToken ioTypeJToken = null;
                                this.ServerClient.CreateRequest("/Config/MBS/GetIOTypeByValue", ioType)
                                    .Success(ioTypeObject =>
                                    {
                                        log.Debug("配置模块成功获取MBS读写类型");
                                        ioTypeJToken = ioTypeObject as JToken;
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取MBS读写类型");
                                    })
                                    .Request();
                                if (ioTypeJToken != null)
                                {
                                    ioTypeName = ioTypeJToken.Value<string>("Name");
                                }
                                string opcType = noText;
                                if (opc)
                                {
                                    opcType = yesText;
                                }
                                DataGridViewRow row = new DataGridViewRow();
                                row.Tag = variableJToken;
                                DataGridViewTextBoxCell NameCell = new DataGridViewTextBoxCell();
                                NameCell.Value = name;
                                row.Cells.Insert(0, NameCell);
                                DataGridViewTextBoxCell DataTypeCell = new DataGridViewTextBoxCell();
                                DataTypeCell.Value = dataType;
                                row.Cells.Insert(1, DataTypeCell);
                                DataGridViewTextBoxCell IOTypeCell = new DataGridViewTextBoxCell();
                                IOTypeCell.Value = ioTypeName;
                                row.Cells.Insert(2, IOTypeCell);
                                DataGridViewTextBoxCell AddressCell = new DataGridViewTextBoxCell();
                                AddressCell.Value = address;
                                row.Cells.Insert(3, AddressCell);
                                DataGridViewTextBoxCell OPCCell = new DataGridViewTextBoxCell();
                                OPCCell.Value = opcType;
                                row.Cells.Insert(4, OPCCell);
                                DataGridViewTextBoxCell DescriptionCell = new DataGridViewTextBoxCell();
                                DescriptionCell.Value = description;
                                row.Cells.Insert(5, DescriptionCell);
                                this.dataGridView.Rows.Add(row);
                                // Selected as soon as it is added, so all new rows end up selected
                                // together.
                                row.Selected = true;
                            }
                        }
                        // Scrolls to the last row after all additions, if any row exists (the
                        // grid can be empty when every fetch failed).
                        if (this.dataGridView.Rows.Count > 0)
                        {
                            this.dataGridView.FirstDisplayedScrollingRowIndex = this.dataGridView.Rows.Count - 1;
                        }
                        this.dataGridView.ResumeLayout(true);
                        // Checked once after the whole batch: if the rows now number
                        // MAX_VARIABLE_COUNT or more, both add buttons are disabled.
                        if (this.dataGridView.Rows.Count >= MBSConstClass.MAX_VARIABLE_COUNT)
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
        /// Asks for a file type in MBSCSVFileTypeForm, then for a target path in saveFileDialog,
        /// and hands ParentId, FileType and FilePath to the server on a new thread. Cancelling
        /// either dialog, or getting an empty file type or path, ends the handler with nothing
        /// sent.
        /// </summary>
        private void exportFileBtn_Click(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken parentJToken = this.Tag as JToken;
                if (parentJToken != null)
                {
                    string parentId = parentJToken.Value<string>("Id");
                    string type = "Export";
                    MBSCSVFileTypeForm mbsCSVFileTypeForm = this.AppSession.GetAppBean("MBSCSVFileTypeForm").GetValue<MBSCSVFileTypeForm>();
                    mbsCSVFileTypeForm.Tag = type;
                    // Owned by the top of GUIStack rather than by this form directly. After
                    // RenderUI has pushed this form, the top is this form unless something was
                    // pushed after it.
                    DialogResult result = mbsCSVFileTypeForm.ShowDialog(this.GUIStack.Peek());
                    if (result == DialogResult.OK)
                    {
                        string fileType = mbsCSVFileTypeForm.FileType;
                        if (fileType != null && fileType.Length > 0)
                        {
                            DialogResult dialogResult = this.saveFileDialog.ShowDialog(this);
                            if (dialogResult == DialogResult.OK)
                            {
                                string filePath = saveFileDialog.FileName;
                                if (filePath != null && filePath.Length > 0)
                                {
                                    log.Debug("调用异步任务模块导出MBS变量列表");
                                    // The chosen path travels as text inside the request; this
                                    // handler neither opens nor writes the file.
                                    JToken exportFileParam = new JObject();
                                    exportFileParam["ParentId"] = parentId;
                                    exportFileParam["FileType"] = fileType;
                                    exportFileParam["FilePath"] = filePath;
                                    (new Thread(new ThreadStart(() =>
                                    {
                                        // The handler returns once the thread starts. The export's
                                        // result is only logged, and the user sees no message
                                        // either way.
                                        this.ServerClient.CreateRequest("/Actuator/MBS/ExportVariableList", exportFileParam)
                                        .Success(_ => 
                                        {
                                            log.Debug("异步任务模块成功导出MBS变量列表");
                                        })
                                        .Error(ex =>
                                        {
                                            log.Error(ex, "异步任务模块未能成功导出MBS变量列表");
                                        })
                                        .Request();
                                    }))).Start();
                                }
                            }
                        }
                    }
                }
                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// Collects the chosen Code of each of the five property rows, together with the parent Id,
        /// into one object and saves it with a single request; the outcome is shown in a message
        /// box. Rows are read at the same positions RenderUI filled them.
        /// </summary>
        private void btnPropSave_Click(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken parentJToken = this.Tag as JToken;
                if (parentJToken != null)
                {
                    string parentId = parentJToken.Value<string>("Id");
                    DataGridViewRowCollection rowCollection = this.dataGridViewProperty.Rows;
                    // Any count other than five, including an empty grid after the property list
                    // failed to load, ends without saving. ShieldEvent is cleared here because the
                    // early return skips the reset at the end.
                    if (rowCollection == null || rowCollection.Count != 5)
                    {
                        this.ShieldEvent = false;
                        return;
                    }

                    // The captions are translated before the request because the callbacks below
                    // show them.
                    string infoText = this.LanguageHelper.Translate("${MBS.MessageType.Info}");
                    string errorText = this.LanguageHelper.Translate("${MBS.MessageType.Error}");
                    string updateSuccessText = this.LanguageHelper.Translate("${MBS.GUI.Property.UpdateSuccess}");
                    string updateFailedText = this.LanguageHelper.Translate("${MBS.GUI.Property.UpdateFailed}");

                    JToken updatePropertyDTO = new JObject();
                    updatePropertyDTO["ParentId"] = parentId;
                    // Each value is the Code of the Name the combo cell holds (ChosenValue). A
                    // cell with no selection has a null Value, and ToString on it throws.
                    updatePropertyDTO["Byte16Order"] = rowCollection[0].Cells[1].ChosenValue().ToString();
                    updatePropertyDTO["Byte32Order"] = rowCollection[1].Cells[1].ChosenValue().ToString();
                    updatePropertyDTO["Byte64Order"] = rowCollection[2].Cells[1].ChosenValue().ToString();
                    updatePropertyDTO["StringOrder"] = rowCollection[3].Cells[1].ChosenValue().ToString();
                    updatePropertyDTO["StringEncode"] = rowCollection[4].Cells[1].ChosenValue().ToString();
                    log.Debug("调用数据库模块修改MBS属性");
                    // Both callbacks show a message box owned by this form, so the user sees a
                    // result for each save.
                    this.ServerClient.CreateRequest("/MBS/UpdatePropertyByParentId", updatePropertyDTO)
                        .Success(_ =>
                        {
                            log.Debug("数据库模块成功修改MBS属性");
                            MessageBox.Show(this, updateSuccessText, infoText, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        })
                        .Error(ex =>
                        {
                            MessageBox.Show(this, updateFailedText, errorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            log.Error(ex, "数据库模块未能成功修改MBS属性");
                        })
                        .Request();
                    log.Debug("修改完成");
                }
                this.ShieldEvent = false;
            }
        }
    }
}
