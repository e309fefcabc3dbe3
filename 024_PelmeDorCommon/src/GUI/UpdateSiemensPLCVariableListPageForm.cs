/*
 * Lets the user edit a list of Siemens PLC variables in a grid and send the changes to a server
 * through IEventServerClient requests. On Load, RenderUI builds one grid row per JToken in the
 * form's Tag array, fetches each row's data-type and IO-type choices from the configuration
 * routes, and pushes the form onto GUIStack. FormClosing runs CloseUI, which pops it again and
 * nulls the shared references. Changing a row's address clears its two combo values, and entering
 * either combo rebuilds its choices from the current address. OK validates the rows with
 * CheckVariableList, asks the business route for permission, and then sends the update on a worker
 * thread whose result is handled back on the UI thread. The ShieldEvent flag is shared by the edit
 * handlers and OK, so their work is skipped when re-entered and while an update is in flight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;

using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "UpdateSiemensPLCVariableListPageForm", Type = typeof(UpdateSiemensPLCVariableListPageForm))]
    public partial class UpdateSiemensPLCVariableListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        #region APP_RESOURCE
        /// <summary>
        /// Nothing in this class assigns these three fields except CloseUI, which nulls them. They
        /// must therefore be set before Load runs RenderUI, and they must not be used after the
        /// form has closed.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;
        #endregion

        #region LOG
        /// <summary>
        /// One logger shared by every instance of the form. It traces each server request and
        /// records the exception of any request that fails.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region STATUS
        /// <summary>
        /// Re-entrancy guard shared by CellBeginEdit, CellEndEdit and okBtn_Click. Each handler
        /// checks it, sets it while it works and clears it on the way out. okBtn_Click is the
        /// exception: it leaves the flag set while the background update runs, so grid edits do
        /// nothing until that update finishes.
        /// </summary>
        private bool ShieldEvent = false;
        #endregion

        #region CONSTRUCT
        public UpdateSiemensPLCVariableListPageForm() 
        {
            // InitializeComponent adds the six grid columns in a fixed order: name, address, data
            // type, IO type, OPC and description. RenderUI, CheckVariableList and both edit
            // handlers reach cells by index 0 to 5, so reordering the columns in the designer
            // would break all of them.
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first IO type cell edited
            // would otherwise make it on binding its list, and the grid, rebinding, would commit the cell
            // with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
        }
        #endregion

        #region CHECK_FUNCTION
        /// <summary>
        /// Turns every grid row back into its JToken and returns them as an array, or returns null
        /// after showing an error box. For each row it checks, in order: the name, name repeats on
        /// the server, a non-empty address, address parsing by the server, then the data type and
        /// IO type. The first row that produces no token stops the loop, so the message shown
        /// belongs to that row. With zero rows nothing is checked, no box appears, and the method
        /// returns null.
        /// </summary>
        private JArray CheckVariableList()
        {
            log.Debug("检查用户的输入是否正确...");
            // All message texts are translated once, before the loop. Each ByName text is a format
            // string that later receives the variable's name.
            string warningTypeString = LanguageHelper.Translate("${PLC.MessageType.Warning}");
            string variableErrorTips_1 = LanguageHelper.Translate("${PLC.GUI.Variable.NameNULL}");
            string variableErrorTips_2 = LanguageHelper.Translate("${PLC.GUI.Variable.NameTooLongByName}");
            string variableErrorTips_3 = LanguageHelper.Translate("${PLC.GUI.Variable.NameRepeatByName}");
            string variableErrorTips_4 = LanguageHelper.Translate("${PLC.GUI.Variable.AddressNULLByNam}");
            string variableErrorTips_5 = LanguageHelper.Translate("${PLC.GUI.Variable.AddressErrorByName}");
            string variableErrorTips_6 = LanguageHelper.Translate("${PLC.GUI.Variable.DataTypeNULLByName}");
            string variableErrorTips_7 = LanguageHelper.Translate("${PLC.GUI.Variable.IOTypeNULLByName}");
            string variableErrorMessage = null;
            JArray variableJArray = null;
            // With AllowUserToAddRows set to false in the designer there is no new-row
            // placeholder, so every counted row is a real variable row. The IsNewRow test below is
            // only a further filter.
            int rowCount = dataGridView.Rows.Count;
            if (rowCount > 0)
            {
                variableJArray = new JArray();
                for (int i = 0; i < rowCount; i++)
                {
                    DataGridViewRow viableRow = dataGridView.Rows[i];
                    if (!viableRow.IsNewRow)
                    {
                        JToken variableToken = null;
                        #region GET_FORM_VALUE
                        string name = null;
                        // Each cast matches the column type at that index. If a cell has another
                        // type, its value stays null and the row then fails the matching empty
                        // check below.
                        DataGridViewVariableNameBoxCell2 nameCell = viableRow.Cells[0] as DataGridViewVariableNameBoxCell2;
                        if (nameCell != null)
                        {
                            name = nameCell.Value as string;
                        }
                        string plcAddress = null;
                        DataGridViewVariableAddressBoxCell plcAddressCell = viableRow.Cells[1] as DataGridViewVariableAddressBoxCell;
                        if (plcAddressCell != null)
                        {
                            plcAddress = plcAddressCell.Value as string;
                        }
                        string dataType = null;
                        DataGridViewComboBoxCell dataTypeCell = viableRow.Cells[2] as DataGridViewComboBoxCell;
                        if (dataTypeCell != null)
                        {
                            dataType = dataTypeCell.Value as string;
                        }
                        string ioType = null;
                        DataGridViewComboBoxCell ioTypeCell = viableRow.Cells[3] as DataGridViewComboBoxCell;
                        if (ioTypeCell != null)
                        {
                            // The IO type is read with ChosenValue rather than Value. The other
                            // cells are read through Value.
                            ioType = ioTypeCell.ChosenValue() as string;
                        }
                        bool opc = false;
                        DataGridViewCheckBoxCell opcCell = viableRow.Cells[4] as DataGridViewCheckBoxCell;
                        if (opcCell != null)
                        {
                            // Convert.ToBoolean on a null object returns false, so an OPC cell
                            // that was never set counts as unchecked.
                            opc = Convert.ToBoolean(opcCell.Value);
                        }
                        string description = null;
                        DataGridViewTextBoxCell descriptionCell = viableRow.Cells[5] as DataGridViewTextBoxCell;
                        if (descriptionCell != null)
                        {
                            description = descriptionCell.Value as string;
                        }
                        #endregion
                        #region CHECK_INPUT_VALUE
                        // Example: a 31-character name fails here with the too-long text formatted
                        // as (name, 30). A 30-character name passes on to the repeat check.
                        if (name == null || name.Length < 1)
                        {
                            variableErrorMessage = variableErrorTips_1;
                        }
                        else if (name.Length > 30)
                        {
                            variableErrorMessage = string.Format(variableErrorTips_2, name, 30);
                        }
                        else
                        {
                            log.Debug("调用全局变量管理模块检查变量的名称是否重复");
                            bool repeat = false;
                            JToken nameJToken = new JObject();
                            nameJToken["Name"] = name;
                            // A row loaded by RenderUI carries its source JToken in Tag, and that
                            // token's Id is sent as DataId together with the name.
                            JToken oldVariableJToken = viableRow.Tag as JToken;
                            if (oldVariableJToken != null)
                            {
                                string id = oldVariableJToken.Value<string>("Id");
                                nameJToken["DataId"] = id;
                            }
                            // The result is read into repeat right after Request returns, so this
                            // code depends on the callbacks having run by then. If the request
                            // fails, repeat stays false and the name goes on as not repeated.
                            ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", nameJToken)
                                        .Success((repeatObject) =>
                                        {
                                            log.Debug("全局变量管理模块成功检查变量的名称是否重复");
                                            repeat = (bool)repeatObject;
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "全局变量管理模块未能成功检查变量的名称是否重复");
                                        })
                                        .Request();
                            // The checks are chained. Any failure records a message and leaves
                            // variableToken null, and that null ends the loop further down.
                            if (repeat)
                            {
                                variableErrorMessage = String.Format(variableErrorTips_3, name);
                            }
                            else if (plcAddress == null || plcAddress.Length < 1)
                            {
                                variableErrorMessage = String.Format(variableErrorTips_4, name);
                            }
                            else
                            {
                                log.Debug("调用配置模块获取西门子PLC地址");
                                JToken plcAddressJToken = null;
                                // The server parses the address text. A null or non-JToken reply,
                                // or a failed request, is reported as an invalid address for this
                                // name.
                                ServerClient.CreateRequest("/Config/PLC/Siemens/CheckPLCAddress", plcAddress)
                                            .Success((plcAddressObject) =>
                                            {
                                                log.Debug("配置模块成功获取西门子PLC地址");
                                                plcAddressJToken = plcAddressObject as JToken;
                                            })
                                            .Error((ex) =>
                                            {
                                                log.Error(ex, "配置模块未能成功获取西门子PLC地址");
                                            })
                                            .Request();
                                if (plcAddressJToken == null)
                                {
                                    variableErrorMessage = String.Format(variableErrorTips_5, name);
                                }
                                else
                                {
                                    plcAddress = null;
                                    // The row is saved with the PLCAddress returned by the server,
                                    // not the text the user typed. The storage area, size prefix
                                    // and both offsets also come from the same reply.
                                    plcAddress = plcAddressJToken.Value<string>("PLCAddress");
                                    string storageArea = plcAddressJToken.Value<string>("StorageArea");
                                    string sizePrefix = plcAddressJToken.Value<string>("SizePrefix");
                                    string addrOffsetString = plcAddressJToken.Value<string>("AddrOffset");
                                    string bitOffsetString = plcAddressJToken.Value<string>("BitOffset");
                                    // The data type and IO type are checked only after the address
                                    // has parsed, so a row with both a bad address and no data
                                    // type reports only the address.
                                    if (dataType == null || dataType.Length < 1)
                                    {
                                        variableErrorMessage = String.Format(variableErrorTips_6, name);
                                    }
                                    else if (ioType == null || ioType.Length < 1)
                                    {
                                        variableErrorMessage = String.Format(variableErrorTips_7, name);
                                    }
                                    else
                                    {
                                        // The offsets arrive as strings and are stored back as
                                        // integers, so an AddrOffset of "12" is written to the
                                        // token as the number 12.
                                        int addrOffset = Int32.Parse(addrOffsetString);
                                        int bitOffset = Int32.Parse(bitOffsetString);
                                        // The fields are written into the row's own Tag token.
                                        // This is the same object that RenderUI took from the
                                        // form's Tag array, so those array items change as soon as
                                        // a row passes, even if the update is later refused. A row
                                        // without a Tag token produces no token and stops the loop
                                        // without any message.
                                        variableToken = viableRow.Tag as JToken;
                                        if (variableToken != null)
                                        {
                                            variableToken["Name"] = name;
                                            variableToken["DataType"] = dataType;
                                            variableToken["IOType"] = ioType;
                                            variableToken["PLCAddress"] = plcAddress;
                                            variableToken["StorageArea"] = storageArea;
                                            variableToken["SizePrefix"] = sizePrefix;
                                            variableToken["AddrOffset"] = addrOffset;
                                            variableToken["BitOffset"] = bitOffset;
                                            variableToken["OPC"] = opc;
                                            // Every saved variable gets OrderNumber 0, whatever
                                            // its position in the grid.
                                            variableToken["OrderNumber"] = 0;
                                            variableToken["Description"] = description;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region ADD_TO_JARRAY
                        // The loop stops at the first row without a token. Rows after it are
                        // neither checked nor added.
                        if (variableToken == null)
                        {
                            break;
                        }
                        variableJArray.Add(variableToken);
                        #endregion
                    }
                }
            }
            log.Debug("检查完成");
            // A non-empty message means a row failed. The partly filled array is discarded, and
            // the caller gets null after the error box.
            if (variableErrorMessage != null && variableErrorMessage.Length > 0)
            {
                MessageBox.Show(this, variableErrorMessage, warningTypeString, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return variableJArray;
        }

        #endregion

        #region RENDER_FUNCTION
        /// <summary>
        /// Rebuilds the grid from the JArray in the form's Tag, one row per item, and then pushes
        /// the form onto GUIStack. Each row costs two configuration requests, one for its data-type
        /// list and one for its IO-type list. If Tag is null or empty, the grid is left empty and
        /// the push still happens.
        /// </summary>
        public void RenderUI()
        {
            dataGridView.SuspendLayout();
            // The rows are cleared first, so calling this again replaces the rows instead of
            // adding to them.
            dataGridView.Rows.Clear();
            JArray variableJArray = Tag as JArray;
            if (variableJArray != null && variableJArray.Count > 0) 
            {
                foreach (var item in variableJArray)
                {
                    string name = item.Value<string>("Name");
                    string plcAddress = item.Value<string>("PLCAddress");
                    string storageArea = item.Value<string>("StorageArea");
                    string sizePrefix = item.Value<string>("SizePrefix");
                    string dataType = item.Value<string>("DataType");
                    string ioType = item.Value<string>("IOType");
                    bool opc = item.Value<bool>("OPC");
                    string description = item.Value<string>("Description");
                    DataGridViewRow viableRow = new DataGridViewRow();
                    // The row keeps its source item, and CheckVariableList writes the edited
                    // values back into this same item.
                    viableRow.Tag = item;
                    DataGridViewVariableNameBoxCell2 nameCell = new DataGridViewVariableNameBoxCell2();
                    nameCell.Value = name;
                    viableRow.Cells.Insert(0, nameCell);
                    DataGridViewVariableAddressBoxCell plcAddressCell = new DataGridViewVariableAddressBoxCell();
                    plcAddressCell.Value = plcAddress;
                    // The loaded address is stored in the cell's Tag as the baseline. CellEndEdit
                    // compares against it to decide whether the combo values must be cleared.
                    plcAddressCell.Tag = plcAddress;
                    viableRow.Cells.Insert(1, plcAddressCell);
                    DataGridViewComboBoxCell dataTypeCell = new DataGridViewComboBoxCell();
                    {
                        #region INIT_DATA_TYPE_CELL
                        log.Debug("调用配置模块获取西门子PLC数据类型列表");
                        JArray dataTypeJArray = null;
                        // The choice of data types depends on both the storage area and the size
                        // prefix of the loaded address.
                        JToken searchJToken = new JObject();
                        searchJToken["StorageArea"] = storageArea;
                        searchJToken["SizePrefix"] = sizePrefix;
                        ServerClient.CreateRequest("/Config/PLC/Siemens/DataLink/GetDataTypeListBySizePrefix", searchJToken)
                                    .Success((dataTypeListObject) =>
                                    {
                                        log.Debug("配置模块成功获取西门子PLC数据类型列表");
                                        dataTypeJArray = dataTypeListObject as JArray;
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取西门子PLC数据类型列表");
                                    })
                                    .Request();
                        if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                        {
                            foreach (var itm in dataTypeJArray)
                            {
                                string name_ = itm.Value<string>("Name");
                                dataTypeCell.Items.Add(name_);
                            }
                        }
                        // The saved data type is assigned even when the list request failed or
                        // returned nothing. In that case the cell holds a value that none of its
                        // items matches.
                        dataTypeCell.Value = dataType;
                        #endregion
                    }
                    viableRow.Cells.Insert(2, dataTypeCell);
                    DataGridViewComboBoxCell ioTypeCell = new DataGridViewComboBoxCell();
                    {
                        #region INIT_IO_TYPE_CELL
                        log.Debug("调用配置模块获取西门子PLC读写类型列表");
                        JArray ioTypeJArray = null;
                        ServerClient.CreateRequest("/Config/PLC/Siemens/GetIOTypeList", storageArea)
                                    .Success((ioTypeListObject) =>
                                    {
                                        log.Debug("配置模块成功获取西门子PLC读写类型列表");
                                        ioTypeJArray = ioTypeListObject as JArray;
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取西门子PLC读写类型列表");
                                    })
                                    .Request();
                        if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                        {
                            // IO types are bound as a two-column table. The cell shows each Name,
                            // and its value is the matching Value column.
                            DataTable ioTypeDataTable = new DataTable();
                            ioTypeDataTable.Columns.Add("Name");
                            ioTypeDataTable.Columns.Add("Value");
                            foreach (var itm in ioTypeJArray)
                            {
                                string name_ = itm.Value<string>("Name");
                                string value_ = itm.Value<string>("Value");
                                DataRow row = ioTypeDataTable.NewRow();
                                row["Name"] = name_;
                                row["Value"] = value_;
                                ioTypeDataTable.Rows.Add(row);
                            }
                            ioTypeCell.DisplayMember = "Name";
                            ioTypeCell.ValueMember = "Value";
                            ioTypeCell.DataSource = ioTypeDataTable;
                        }
                        // The stored IO type goes through ValueFor before it becomes the cell's
                        // value.
                        ioTypeCell.Value = ioTypeCell.ValueFor(ioType);
                        #endregion
                    }
                    viableRow.Cells.Insert(3, ioTypeCell);
                    DataGridViewCheckBoxCell opcCell = new DataGridViewCheckBoxCell();
                    opcCell.Value = opc;
                    viableRow.Cells.Insert(4, opcCell);
                    DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                    descriptionCell.Value = description;
                    viableRow.Cells.Insert(5, descriptionCell);
                    // The cells were inserted at indexes 0 to 5, matching the column order that
                    // the index-based reads elsewhere expect.
                    dataGridView.Rows.Add(viableRow);
                }
            }
            dataGridView.ResumeLayout(true);
            // This push happens on every call and is paired with the single Pop in CloseUI.
            GUIStack.Push(this);
        }
        #endregion

        #region CLOSE_FUNCTION
        /// <summary>
        /// Runs from FormClosing, so it covers the cancel button, a successful update and closing
        /// the window directly.
        /// </summary>
        public void CloseUI()
        {
            GUIStack.Pop();
            // Nulling GUIStack is also the signal that the update thread's UI callback checks, so
            // a result that arrives after the form has closed is ignored.
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }
        #endregion

        /// <summary>
        /// Draws a one-based row number centred in each row's header cell. For example, row index 0
        /// shows "1" and row index 9 shows "10".
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView view = sender as DataGridView;
            string indexString = (e.RowIndex + 1).ToString();
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            // The text box spans the row header only, from the row's left edge across
            // RowHeadersWidth, at the row's full height.
            Rectangle rect = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, view.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(indexString, this.Font, SystemBrushes.ControlText, rect, format);
        }

        /// <summary>
        /// Before a combo cell is edited, its choices are rebuilt from the address currently in the
        /// row. That way a changed address offers matching types. Column 2 gets a plain item list
        /// of data-type names. Column 3 gets a Name/Value table of IO types. Every other column is
        /// left alone.
        /// </summary>
        private void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                int rowIndex = e.RowIndex;
                int columnIndex = e.ColumnIndex;
                if (columnIndex == 2)
                {
                    DataGridViewRow row = dataGridView.Rows[rowIndex];
                    if (row != null)
                    {
                        DataGridViewComboBoxCell dataTypeCell = row.Cells[2] as DataGridViewComboBoxCell;
                        if (dataTypeCell != null)
                        {
                            // The current value is kept, the list is emptied, and the value is put
                            // back after refilling. A value still held by the cell then stays
                            // selected if the new list contains it.
                            string dataType = dataTypeCell.Value as string;
                            dataTypeCell.Items.Clear();
                            DataGridViewVariableAddressBoxCell plcAddressCell = row.Cells[1] as DataGridViewVariableAddressBoxCell;
                            if (plcAddressCell != null)
                            {
                                string plcAddress = plcAddressCell.Value as string;
                                // If the address is empty, no request is made, so the list stays
                                // empty and only the saved value is restored.
                                if (plcAddress != null && plcAddress.Length > 0)
                                {
                                    #region INIT_DATA_TYPE_CELL
                                    log.Debug("调用配置模块获取西门子PLC地址");
                                    JToken plcAddressJToken = null;
                                    // This takes two round trips: first the address is parsed to
                                    // get its storage area and size prefix, then the data-type
                                    // list for that pair is fetched. If either request fails, the
                                    // list stays empty.
                                    ServerClient.CreateRequest("/Config/PLC/Siemens/CheckPLCAddress", plcAddress)
                                                .Success((plcAddressObject) =>
                                                {
                                                    log.Debug("配置模块成功获取西门子PLC地址");
                                                    plcAddressJToken = plcAddressObject as JToken;
                                                })
                                                .Error((ex) =>
                                                {
                                                    log.Error(ex, "配置模块未能成功获取西门子PLC地址");
                                                })
                                                .Request();
                                    if (plcAddressJToken != null)
                                    {
                                        string storageArea = plcAddressJToken.Value<string>("StorageArea");
                                        string sizePrefix = plcAddressJToken.Value<string>("SizePrefix");
                                        log.Debug("调用配置模块获取西门子PLC数据类型列表");
                                        JArray dataTypeJArray = null;
                                        JToken searchJToken = new JObject();
                                        searchJToken["StorageArea"] = storageArea;
                                        searchJToken["SizePrefix"] = sizePrefix;
                                        ServerClient.CreateRequest("/Config/PLC/Siemens/DataLink/GetDataTypeListBySizePrefix", searchJToken)
                                                    .Success((dataTypeListObject) =>
                                                    {
                                                        log.Debug("配置模块成功获取西门子PLC数据类型列表");
                                                        dataTypeJArray = dataTypeListObject as JArray;
                                                    })
                                                    .Error((ex) =>
                                                    {
                                                        log.Error(ex, "配置模块未能成功获取西门子PLC数据类型列表");
                                                    })
                                                    .Request();
                                        if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                                        {
                                            foreach (var item in dataTypeJArray)
                                            {
                                                string name = item.Value<string>("Name");
                                                dataTypeCell.Items.Add(name);
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                            dataTypeCell.Value = dataType;
                        }
                    }
                }
                else if (columnIndex == 3)
                {
                    DataGridViewRow row = dataGridView.Rows[rowIndex];
                    if (row != null)
                    {
                        DataGridViewComboBoxCell ioTypeCell = row.Cells[3] as DataGridViewComboBoxCell;
                        if (ioTypeCell != null)
                        {
                            string ioType = ioTypeCell.Value as string;
                            // The old binding is dropped before the new table is built. If the
                            // lookup fails, the cell is left with no data source at all.
                            ioTypeCell.DataSource = null;
                            DataGridViewVariableAddressBoxCell plcAddressCell = row.Cells[1] as DataGridViewVariableAddressBoxCell;
                            if (plcAddressCell != null)
                            {
                                string plcAddress = plcAddressCell.Value as string;
                                if (plcAddress != null && plcAddress.Length > 0)
                                {
                                    #region INIT_IO_TYPE_CELL
                                    log.Debug("调用配置模块获取西门子PLC地址");
                                    JToken plcAddressJToken = null;
                                    ServerClient.CreateRequest("/Config/PLC/Siemens/CheckPLCAddress", plcAddress)
                                                .Success((plcAddressObject) =>
                                                {
                                                    log.Debug("配置模块成功获取西门子PLC地址");
                                                    plcAddressJToken = plcAddressObject as JToken;
                                                })
                                                .Error((ex) =>
                                                {
                                                    log.Error(ex, "配置模块未能成功获取西门子PLC地址");
                                                })
                                                .Request();
                                    if (plcAddressJToken != null)
                                    {
                                        string storageArea = plcAddressJToken.Value<string>("StorageArea");
                                        log.Debug("调用配置模块获取西门子PLC读写类型列表");
                                        JArray ioTypeJArray = null;
                                        // The IO-type list depends only on the storage area,
                                        // unlike the data-type list, which also needs the size
                                        // prefix.
                                        ServerClient.CreateRequest("/Config/PLC/Siemens/GetIOTypeList", storageArea)
                                                    .Success((ioTypeListObject) =>
                                                    {
                                                        log.Debug("配置模块成功获取西门子PLC读写类型列表");
                                                        ioTypeJArray = ioTypeListObject as JArray;
                                                    })
                                                    .Error((ex) =>
                                                    {
                                                        log.Error(ex, "配置模块未能成功获取西门子PLC读写类型列表");
                                                    })
                                                    .Request();
                                        if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                                        {
                                            DataTable ioTypeDataTable = new DataTable();
                                            ioTypeDataTable.Columns.Add("Name");
                                            ioTypeDataTable.Columns.Add("Value");
                                            foreach (var item in ioTypeJArray)
                                            {
                                                string name = item.Value<string>("Name");
                                                string value = item.Value<string>("Value");
                                                DataRow dataRow = ioTypeDataTable.NewRow();
                                                dataRow["Name"] = name;
                                                dataRow["Value"] = value;
                                                ioTypeDataTable.Rows.Add(dataRow);
                                            }
                                            ioTypeCell.DisplayMember = "Name";
                                            ioTypeCell.ValueMember = "Value";
                                            ioTypeCell.DataSource = ioTypeDataTable;
                                        }
                                    }
                                    #endregion
                                }
                            }
                            // The raw cell value read before the rebuild is put back. RenderUI
                            // instead passes the loaded value through ValueFor.
                            ioTypeCell.Value = ioType;
                        }
                    }
                }
                else 
                {
                    //不执行任何Action
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// After an address edit, clears the row's data type and IO type when the address text has
        /// changed, because both lists depend on the address. Edits to other columns do nothing
        /// here.
        /// </summary>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                int rowIndex = e.RowIndex;
                int columnIndex = e.ColumnIndex;
                if (columnIndex == 1)
                {
                    DataGridViewRow row = dataGridView.Rows[rowIndex];
                    if (row != null)
                    {
                        DataGridViewVariableAddressBoxCell plcAddressCell = row.Cells[1] as DataGridViewVariableAddressBoxCell;
                        if (plcAddressCell != null)
                        {
                            // Tag holds the last address seen for this cell. RenderUI sets it to
                            // the loaded address.
                            string oldPlcAddress = plcAddressCell.Tag as string;
                            string newPlcAddress = plcAddressCell.Value as string;
                            // Example: with Tag "A", editing the address to "B" clears both combos
                            // and sets Tag to "B". Ending a second edit that leaves "B" unchanged
                            // keeps the combo values.
                            if (newPlcAddress != oldPlcAddress)
                            {
                                DataGridViewComboBoxCell dataTypeCell = row.Cells[2] as DataGridViewComboBoxCell;
                                if (dataTypeCell != null)
                                {
                                    // The values are set to null rather than re-checked, so the
                                    // user must pick a data type and IO type again before
                                    // CheckVariableList will accept the row.
                                    dataTypeCell.Value = null;
                                }
                                DataGridViewComboBoxCell ioTypeCell = row.Cells[3] as DataGridViewComboBoxCell;
                                if (ioTypeCell != null)
                                {
                                    ioTypeCell.Value = null;
                                }
                                plcAddressCell.Tag = newPlcAddress;
                            }
                        }
                    }
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Building the grid on Load is what pushes the form onto GUIStack.
        /// </summary>
        private void UpdateSiemensPLCVariableListPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// This is the only caller of CloseUI, so the Pop runs once however the form is closed.
        /// </summary>
        private void UpdateSiemensPLCVariableListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which runs CloseUI. No changes are sent.
            Close();
        }

        /// <summary>
        /// Validates the rows, asks the business module whether the update is allowed, and then
        /// sends the update on a background thread. The form closes only after that request
        /// succeeds.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改西门子PLC变量列表的按钮点击事件...");
            // While a previous update is still running the flag is set, so a second click only
            // logs.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                bool updating = false;
                // A null result means a row failed and its error box has already been shown. An
                // empty array is never sent either.
                JArray variableJArray = CheckVariableList();
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    log.Debug("调用业务模块检查是否能够修改西门子PLC变量列表");
                    // The value starts as false, so if the check call fails the update does not go
                    // ahead.
                    bool check = false;
                    // The whole validated list is sent to the business route, and only a true
                    // reply lets the update go ahead.
                    ServerClient.CreateRequest("/Business/PLC/Siemens/CheckUpdateVariableList", variableJArray)
                                .Success((checkObject) =>
                                {
                                    log.Debug("业务模块成功检查是否能够修改西门子PLC变量列表");
                                    check = (bool)checkObject;
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "业务模块未能成功检查是否能够修改西门子PLC变量列表");
                                })
                                .Request();
                    if (check)
                    {
                        log.Debug("调用异步任务模块修改西门子PLC变量列表");
                        // Local copies are taken here because CloseUI may null the fields while
                        // the worker thread is still running.
                        IEventServerClient serverClient = ServerClient;
                        IGUIStack guiStack = GUIStack;
                        updating = true;
                        // The update request runs off the UI thread, so the form stays responsive
                        // while it is sent.
                        Thread updateSiemensPLCVariableThread = new Thread(() => 
                        {
                            string updateErrorMessage = null;
                            serverClient.CreateRequest("/Actuator/PLC/Siemens/UpdateVariableList", variableJArray)
                                        .Success((_) =>
                                        {
                                            log.Debug("异步任务模块成功修改西门子PLC变量列表");
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "异步任务模块未能成功修改西门子PLC变量列表");
                                            // Only the exception's message is kept, to be shown
                                            // later on the UI thread.
                                            updateErrorMessage = ex.Message;
                                        })
                                        .Request();
                            // Close must run on the UI thread, so it is marshalled through the
                            // root GUI. A form closed meanwhile (CloseUI nulled GUIStack) is left
                            // as it is.
                            guiStack.RootGUI.Invoke(new MethodInvoker(() => 
                            {
                                // This reads the field, not the local copy. A null field means
                                // CloseUI has already run.
                                if (GUIStack == null)
                                {
                                    return;
                                }
                                if (updateErrorMessage == null)
                                {
                                    // Closing raises FormClosing, so CloseUI pops the form and
                                    // clears its references.
                                    Close();
                                }
                                else
                                {
                                    // After a failed update the guard is released, so the user can
                                    // correct the rows and press OK again.
                                    ShieldEvent = false;
                                    MessageBox.Show(this, updateErrorMessage, LanguageHelper.Translate("${PLC.MessageType.Warning}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }));
                        });
                        updateSiemensPLCVariableThread.Start();
                    }
                    else 
                    {
                        // Shown when the business check replies false or fails.
                        string warningString = LanguageHelper.Translate("${PLC.MessageType.Warning}");
                        // Only the CountError text is shown, whichever way the business check
                        // failed.
                        string message_1 = LanguageHelper.Translate("${PLC.GUI.Variable.Update.List.CountError}");
                        MessageBox.Show(this, message_1, warningString, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // While the background update is in flight the guard stays set; it is released on
                // the UI thread if the request fails.
                if (!updating)
                {
                    ShieldEvent = false;
                }
            }
            // This is logged on every click, including clicks that the guard turned away.
            log.Debug("事件完成");
        }
    }
}
