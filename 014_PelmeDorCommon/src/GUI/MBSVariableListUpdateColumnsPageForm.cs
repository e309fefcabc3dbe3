/*
 * Lets the user change the IO type and OPC flag of a batch of MBS variables at once. RenderUI
 * fetches the IO type list from /Config/MBS/GetIOTypeList and binds it to the grid column, to each
 * row's combo cell and to the bulk combo box. It then builds one row per variable in the JArray
 * held in Tag, and each row keeps its variable's token. On OK, CheckVariableList writes the edited
 * IO type and OPC values back onto those tokens, and a background thread sends them to
 * /Actuator/MBS/UpdateVariableList and then closes the form. RenderUI pushes the form on GUIStack,
 * and CloseUI, run on closing, pops it and drops the injected services.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 批量MBS变量修改表单
    /// </summary>
    [ToolboxItem(false)]
    [AppUIAttribute(Name = "MBSVariableListUpdateColumnsPageForm", Type = typeof(MBSVariableListUpdateColumnsPageForm))]
    public partial class MBSVariableListUpdateColumnsPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Injected services that RenderUI, CheckVariableList and okBtn_Click dereference, so they
        /// must be set before RenderUI runs; CloseUI nulls them.
        /// </summary>
        [AppResourceAttribute]
        public IAppSession AppSession;
        [AppResourceAttribute]
        public IEventServerClient ServerClient;
        [AppResourceAttribute("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResourceAttribute("GUIStack")]
        public IGUIStack GUIStack;
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// True while the form fills itself; only okBtn_Click reads it, ignoring clicks while it is
        /// set.
        /// </summary>
        private bool ShieldEvent;


        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Adds one extended window style bit on top of whatever the base form sets,
                // keeping the other bits, each time the window handle is created.
                createParams.ExStyle |= 0x2000000;
                return createParams;
            }
        }
        public MBSVariableListUpdateColumnsPageForm()
        {
            ShieldEvent = true;
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first IO type cell edited
            // would otherwise make it on binding its list, and the grid would commit "System.Data.DataRowView".
            BindingContext = new BindingContext();
            ShieldEvent = false;
        }

        public void RenderUI()
        {
            ShieldEvent = true;
            DataTable ioTypeDataTable = null;
            JArray ioTypeJArray = null;
            // Only the IO type and OPC columns can be edited; names stay as given.
            NameColumn.ReadOnly = true;
            {
                log.Debug("调用配置模块获取MBS读写类型列表");
                ServerClient.CreateRequest("/Config/MBS/GetIOTypeList", null)
                    .Success((object ioTypeListObject) =>
                    {
                        log.Debug("配置模块成功获取MBS读写类型列表");
                        ioTypeJArray = ioTypeListObject as JArray;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取MBS读写类型列表");
                    })
                    .Request();
            }
            // The list is read only after Request returns. If the callback has not set it by then,
            // the request failed or the list is empty, no column is bound and no rows are added,
            // but the form is still pushed below.
            if (ioTypeJArray != null && ioTypeJArray.Count > 0)
            {
                ioTypeDataTable = new DataTable();
                ioTypeDataTable.Columns.Add("Name");
                ioTypeDataTable.Columns.Add("Value");
                // OrderNumber is stored, but neither DisplayMember nor ValueMember uses it.
                ioTypeDataTable.Columns.Add("OrderNumber");
                foreach (JToken ioTypeJToken in ioTypeJArray)
                {
                    string name = ioTypeJToken.Value<string>("Name");
                    string value = ioTypeJToken.Value<string>("Value");
                    int orderNumber = ioTypeJToken.Value<int>("OrderNumber");
                    DataRow dataRow = ioTypeDataTable.NewRow();
                    dataRow["Name"] = name;
                    dataRow["Value"] = value;
                    dataRow["OrderNumber"] = orderNumber;
                    ioTypeDataTable.Rows.Add(dataRow);
                }
                IOTypeColumn.DisplayMember = "Name";
                IOTypeColumn.ValueMember = "Value";
                IOTypeColumn.DataSource = ioTypeDataTable;

                cbx_IOType.DisplayMember = "Name";
                cbx_IOType.ValueMember = "Value";
                cbx_IOType.DataSource = ioTypeDataTable;
                // The table has at least one row here, so index 0 always exists.
                cbx_IOType.SelectedIndex = 0;
                JArray variableJArray = Tag as JArray;
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    dataGridView.SuspendLayout();
                    // Walks the variables backwards while Rows.Add appends, so the grid lists them
                    // in reverse: variables A, B, C appear as C, B, A.
                    for (int i = variableJArray.Count - 1; i >= 0; i--)
                    {
                        string id = variableJArray[i].Value<string>("Id");
                        string name = variableJArray[i].Value<string>("Name");
                        string dataType = variableJArray[i].Value<string>("DataType");
                        string ioType = variableJArray[i].Value<string>("IOType");
                        string address = variableJArray[i].Value<string>("Address");
                        bool opc = variableJArray[i].Value<bool>("OPC");
                        string description = variableJArray[i].Value<string>("Description");

                        DataGridViewRow row = new DataGridViewRow();
                        // CheckVariableList later writes the edited values onto this token.
                        row.Tag = variableJArray[i];
                        DataGridViewTextBoxCell textBoxCellName = new DataGridViewTextBoxCell();
                        textBoxCellName.Value = name;
                        row.Cells.Insert(0, textBoxCellName);
                        DataGridViewComboBoxCell comboBoxCellIOType = new DataGridViewComboBoxCell();
                        if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                        {
                            // Each cell gets its own table holding only Name and Value, built from
                            // the same list as the column's table.
                            DataTable typeDataTable = new DataTable();
                            typeDataTable.Columns.Add("Name");
                            typeDataTable.Columns.Add("Value");
                            foreach (JToken item in ioTypeJArray)
                            {
                                string itemName = item.Value<string>("Name");
                                string itemValue = item.Value<string>("Value");
                                DataRow typeDataRow = typeDataTable.NewRow();
                                typeDataRow["Name"] = itemName;
                                typeDataRow["Value"] = itemValue;
                                typeDataTable.Rows.Add(typeDataRow);
                            }
                            comboBoxCellIOType.DisplayMember = "Name";
                            comboBoxCellIOType.ValueMember = "Value";
                            comboBoxCellIOType.DataSource = typeDataTable;
                        }
                        // The value must equal one of the "Value" strings in the cell's data
                        // source, or the grid cannot display it (under Mono, which shows a cell's
                        // value as it is, its Name; read back through ChosenValue).
                        comboBoxCellIOType.Value = comboBoxCellIOType.ValueFor(ioType);
                        row.Cells.Insert(1, comboBoxCellIOType);
                        DataGridViewCheckBoxCell opcCheckBoxCell = new DataGridViewCheckBoxCell();
                        opcCheckBoxCell.Value = opc;
                        row.Cells.Insert(2, opcCheckBoxCell);
                        dataGridView.Rows.Add(row);
                    }
                    dataGridView.ResumeLayout(true);
                    // The bulk handlers are attached only after SelectedIndex was set and the rows
                    // exist, so the initial selection does not overwrite any row's IO type.
                    cbx_IOType.SelectedIndexChanged += cbx_IOType_SelectedIndexChanged;
                    checkBox_opc.CheckedChanged += checkBox_opc_CheckedChanged;
                }
            }
            ShieldEvent = false;

            // Paired with the Pop in CloseUI.
            GUIStack.Push(this);
        }

        public void CloseUI()
        {
            // The null check and reset make CloseUI pop at most once, whether it runs from
            // FormClosing or is called again.
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }
            LanguageHelper = null;
            ServerClient = null;
            AppSession = null;
        }



        #region 检查用户的输入的数据是否正确
        /// <summary>
        /// Returns every row's token with IOType and OPC updated, or null when the grid has no rows
        /// or a row's IO type is empty. In the latter case it stops at the first such row and shows
        /// an error, though the tokens of earlier rows have already been changed.
        /// </summary>
        private JArray CheckVariableList()
        {
            log.Debug("检查用户的输入的数据是否正确...");
            JArray jArray = null;                                                               //用于存储用户输入的数据
            string message = null;                                                              //检查用户输入的数据后出现的信息，如果有信息说明输入有误，将会不执行后一步操作；没有为null。
            string messageType = LanguageHelper.Translate("${MBS.MessageType.Error}");          //错误类型
            string messageContentIOType = LanguageHelper.Translate("${MBS.GUI.Variable.IOTypeNULL}");  //读写类型不能为空
            if (dataGridView.Rows != null && dataGridView.Rows.Count > 0)
            {
                int rowsCount = dataGridView.Rows.Count;
                jArray = new JArray();
                int rowIndex = 0;
                // The do-while runs its body before testing, which is sound only because Count was
                // checked above.
                do
                {
                    DataGridViewRow row = dataGridView.Rows[rowIndex++];
                    if (!row.IsNewRow)
                    {
                        DataGridViewComboBoxCell iotypeCell = row.Cells[1] as DataGridViewComboBoxCell;
                        string iotypeRowStr = iotypeCell.ChosenValue() as string;
                        DataGridViewCheckBoxCell opcCell = row.Cells[2] as DataGridViewCheckBoxCell;
                        // Convert.ToBoolean turns a null cell value into false.
                        bool opcRowStr = Convert.ToBoolean(opcCell.Value);
                        if (iotypeRowStr == null || iotypeRowStr.Length < 1)
                        {
                            message = messageContentIOType;
                            break;
                        }
                        else
                        {
                            JToken jToken = row.Tag as JToken;
                            // Rows without a token are skipped with no error, so the result can be
                            // shorter than the grid.
                            if (jToken != null)
                            {
                                jToken["IOType"] = iotypeRowStr;
                                jToken["OPC"] = opcRowStr;
                                jArray.Add(jToken);
                            }
                        }
                    }
                } while (rowIndex < rowsCount);
            }
            log.Debug("检查完成");

            if (message != null && message.Length > 0)
            {
                MessageBox.Show(message, messageType, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            return jArray;
        }
        #endregion

        private void MBSVariableistAddPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for every way the form closes: Cancel, the window's close box, or the OK
            // thread's Close.
            CloseUI();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Ignores clicks while RenderUI is filling the form or while a previous click is still
            // validating.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                {
                    JArray variableJArray = CheckVariableList();
                    // Nothing is sent when validation fails or there are no rows; the form then
                    // stays open for correction.
                    if (variableJArray != null && variableJArray.Count > 0)
                    {
                        log.Debug("调用异步任务模块修改MBS变量列表");
                        // Local copies, because closing the form runs CloseUI, which nulls these
                        // fields while the thread may still need them.
                        IEventServerClient serverClient = ServerClient;
                        IGUIStack guiStack = GUIStack;
                        // The request runs off the UI thread; once it ends, success or error, the
                        // form is closed either way.
                        new System.Threading.Thread(() =>
                        {
                            serverClient.CreateRequest("/Actuator/MBS/UpdateVariableList", variableJArray)
                                .Success((object _) =>
                                {
                                    log.Debug("异步任务模块成功修改MBS变量列表");
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功修改MBS变量列表");
                                })
                                .Request();
                            // Close must run on the UI thread, so it is marshalled through the
                            // root GUI; IsDisposed covers a form that was already closed
                            // meanwhile, for example by Cancel.
                            guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                if (!IsDisposed)
                                {
                                    Close();
                                }
                            }));
                        }).Start();
                    }
                }
                // Cleared as soon as the thread starts, not when the request finishes.
                ShieldEvent = false;
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cbx_IOType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Applies the bulk selection to the IO type cell of every row.
            foreach (DataGridViewRow item in dataGridView.Rows)
            {
                // SelectedValue is the "Value" string of the chosen type, which is the same key
                // the row cells use (under Mono, its Name).
                item.Cells[1].Value = ((DataGridViewComboBoxCell)item.Cells[1]).ValueFor(cbx_IOType.SelectedValue);
            }
        }

        private void checkBox_opc_CheckedChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow item in dataGridView.Rows)
            {
                // Sets every row's OPC cell to the bulk check box state, overwriting edits made
                // per row.
                item.Cells[2].Value = checkBox_opc.Checked;
            }
        }
    }
}
