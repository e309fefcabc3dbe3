/*
 * Lets the user edit a list of Mitsubishi PLC variables, held as a JArray in the form's Tag, in a
 * six-column grid, and sends the changed list to the server. On Load, RenderUI builds one grid row
 * per JSON token, keeps that token in the row's Tag, and fills each row's data type and IO type
 * drop-downs from server lookups keyed by the address's storage area and size prefix. It then
 * pushes the form on the GUI stack, and CloseUI pops it again on FormClosing. While the user
 * edits, CellBeginEdit reloads a drop-down's choices from the current address, and CellEndEdit
 * clears both choices when the address changes. On OK, CheckVariableList validates the rows and
 * writes them back into their tokens, a business check must answer true, and a worker thread sends
 * the update and then closes the form, with the ShieldEvent flag shared by the edit handlers and
 * the OK handler.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "UpdateMitsubishiPLCVariableListPageForm", Type = typeof(UpdateMitsubishiPLCVariableListPageForm))]
    public partial class UpdateMitsubishiPLCVariableListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Every server call on this form goes through this client. Each call is built with
        /// CreateRequest, and the code reads the variables set in its Success callback right after
        /// Request() returns, so it treats the call as finished by then. CloseUI sets this field to
        /// null.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Translates the ${...} message keys used by CheckVariableList and okBtn_Click. CloseUI
        /// sets it to null.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// RenderUI pushes this form onto it and CloseUI pops it. okBtn_Click uses its RootGUI to
        /// get from the worker thread back onto the UI thread.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        public UpdateMitsubishiPLCVariableListPageForm()
        {
            // InitializeComponent creates the grid and buttons and wires the Load, FormClosing,
            // button and grid handlers below, so it has to run before anything touches those
            // controls.
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first IO type cell edited
            // would otherwise make it on binding its list, and the grid, rebinding, would commit the cell
            // with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
        }

        /// <summary>
        /// Re-entry guard shared by both edit handlers and okBtn_Click; while it is true, all three
        /// do nothing. okBtn_Click leaves it true for as long as its update thread runs, so during
        /// that time no drop-down is reloaded, no address change clears choices, and OK cannot send
        /// the list a second time.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 检查用户输入的参数是否正确
        /// </summary>
        /// <returns>validateResult</returns>
        private Newtonsoft.Json.Linq.JArray CheckVariableList()
        {
            // Walks the rows in grid order. For each row that passes every check, it writes the
            // checked values into the JSON token kept in the row's Tag and collects that token. It
            // returns the collected tokens, or null after showing a message box when a row fails;
            // the loop stops at the first row that yields no token, so at most one message is
            // shown.
            log.Debug("检查用户的输入是否正确...");
            // All texts are translated up front, even when every row passes. The per-variable
            // texts are passed to String.Format with the variable name as the first argument; the
            // too-long text also gets the limit of 30 as the second argument.
            string messageType = LanguageHelper.Translate("${PLC.MessageType.Warning}");
            string variableNULLMessage = LanguageHelper.Translate("${PLC.GUI.Variable.NameNULL}");
            string variableTooLongMessage = LanguageHelper.Translate("${PLC.GUI.Variable.NameTooLongByName}");
            string variableRepeatMessage = LanguageHelper.Translate("${PLC.GUI.Variable.NameRepeatByName}");
            string addressNULLMessage = LanguageHelper.Translate("${PLC.GUI.Variable.AddressNULLByName}");
            string addressErrorMessage = LanguageHelper.Translate("${PLC.GUI.Variable.AddressErrorByName}");
            string dataTypeNULLMessage = LanguageHelper.Translate("${PLC.GUI.Variable.DataTypeNULLByName}");
            string ioTypeNULLMessage = LanguageHelper.Translate("${PLC.GUI.Variable.IOTypeNULLByName}");

            // Holds the message for the failing row and stays null when every row passes.
            string validateResult = null;
            Newtonsoft.Json.Linq.JArray variableJArray = null;
            // With no rows, both results stay null, so the method returns null without a message
            // and okBtn_Click sends nothing.
            int rowCount = dataGridView.Rows.Count;
            if (rowCount > 0)
            {
                variableJArray = new Newtonsoft.Json.Linq.JArray();
                for (int ri = 0; ri < rowCount; ri++)
                {
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[ri];
                    // IsNewRow skips the grid's placeholder row for new entries. The designer
                    // turns off user-added rows, so normally every row is checked.
                    if (dataGridViewRow.IsNewRow == false)
                    {
                        // Stays null unless every check passes, and that null is what ends the
                        // loop after this row.
                        Newtonsoft.Json.Linq.JToken variableJToken = null;
                        string variableName = null;
                        string plcAddress = null;
                        string dataType = null;
                        string ioType = null;
                        bool opc = false;
                        string description = null;
                        // Cells are read by position (0 name, 1 address, 2 data type, 3 IO type, 4
                        // OPC, 5 description), matching the order in which RenderUI adds them. A
                        // cell of an unexpected type leaves its value null, or false for OPC.
                        DataGridViewVariableNameBoxCell2 nameCell = dataGridViewRow.Cells[0] as DataGridViewVariableNameBoxCell2;
                        if(nameCell != null)
                        {
                            variableName = nameCell.Value as string;
                        }
                        DataGridViewVariableAddressBoxCell addressCell = dataGridViewRow.Cells[1] as DataGridViewVariableAddressBoxCell;
                        if (addressCell != null)
                        {
                            plcAddress = addressCell.Value as string;
                        }
                        DataGridViewComboBoxCell dataTypeCell = dataGridViewRow.Cells[2] as DataGridViewComboBoxCell;
                        if(dataTypeCell != null)
                        {
                            dataType = dataTypeCell.Value as string;
                        }
                        DataGridViewComboBoxCell ioTypeCell = dataGridViewRow.Cells[3] as DataGridViewComboBoxCell;
                        if(ioTypeCell != null)
                        {
                            ioType = ioTypeCell.ChosenValue() as string;
                        }
                        DataGridViewCheckBoxCell opcCell = dataGridViewRow.Cells[4] as DataGridViewCheckBoxCell;
                        if(opcCell != null)
                        {
                            // Convert.ToBoolean returns false for a null value, so a check box
                            // that was never set counts as unchecked.
                            opc = Convert.ToBoolean(opcCell.Value);
                        }
                        DataGridViewTextBoxCell descriptionCell = dataGridViewRow.Cells[5] as DataGridViewTextBoxCell;
                        if(descriptionCell != null)
                        {
                            description = descriptionCell.Value as string;
                        }

                        #region 检查名称
                        // The checks run in a fixed order: name present, name at most 30
                        // characters, name not repeated, address present, address accepted by the
                        // server, data type chosen, IO type chosen. The first failure sets the
                        // message, and the later checks for that row are skipped. For example, a
                        // 31-character name gets the too-long message with the name and 30, and
                        // the server is never asked about it.
                        if (variableName == null || variableName.Length < 1)
                        {
                            validateResult = variableNULLMessage;
                        }
                        else if (variableName.Length > 30)
                        {
                            validateResult = String.Format(variableTooLongMessage, variableName, 30);
                        }
                        else
                        {
                            log.Debug("调用全局变量管理模块检查变量的名称是否重复");
                            bool repeat = false;
                            Newtonsoft.Json.Linq.JToken variableRepeatJToken = new Newtonsoft.Json.Linq.JObject();
                            variableRepeatJToken["Name"] = variableName;
                            // When the row came from a token, that token's Id is sent as DataId
                            // along with the name. A row without a token sends the name alone.
                            Newtonsoft.Json.Linq.JToken dataJToken = dataGridViewRow.Tag as Newtonsoft.Json.Linq.JToken;
                            if (dataJToken != null)
                            {
                                string calvomexID = dataJToken.Value<string>("Id");
                                variableRepeatJToken["DataId"] = calvomexID;
                            }
                            ServerClient
                                .CreateRequest("/CALVOMEX/Repeat/Variable/Check", variableRepeatJToken)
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

                            // If the repeat request fails, repeat keeps its initial false, so the
                            // name passes this check.
                            if (repeat)
                            {
                                validateResult = String.Format(variableRepeatMessage, variableName);
                            }
                            else
                            {
                                #region 检查PLC地址
                                if (plcAddress == null || plcAddress.Length < 1)
                                {
                                    validateResult = String.Format(addressNULLMessage, variableName);
                                }
                                else
                                {
                                    // The server both checks the address and splits it into parts.
                                    // A failed call, or a reply that is not a JToken, leaves
                                    // plcAddressJToken null, and the row gets the address-error
                                    // message.
                                    log.Debug("调用配置模块获取三菱PLC地址");
                                    Newtonsoft.Json.Linq.JToken plcAddressJToken = null;
                                    ServerClient
                                        .CreateRequest("/Config/PLC/Mitsubishi/CheckPLCAddress", plcAddress)
                                        .Success((plcAddressObject) =>
                                        {
                                            log.Debug("配置模块成功获取三菱PLC地址");
                                            plcAddressJToken = plcAddressObject as Newtonsoft.Json.Linq.JToken;
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取三菱PLC地址");
                                        })
                                        .Request();
                                    if (plcAddressJToken == null)
                                    {
                                        validateResult = String.Format(addressErrorMessage, variableName);
                                    }
                                    else
                                    {
                                        // The typed address is replaced by the server's
                                        // PLCAddress, so the token stores the address as the
                                        // server returns it rather than as it was typed.
                                        plcAddress = null;
                                        plcAddress = plcAddressJToken.Value<string>("PLCAddress");
                                        string storageArea = plcAddressJToken.Value<string>("StorageArea");
                                        string sizePrefix = plcAddressJToken.Value<string>("SizePrefix");
                                        string addrOffset = plcAddressJToken.Value<string>("AddrOffset");
                                        string bitOffset = plcAddressJToken.Value<string>("BitOffset");
                                        
                                        #region 检查数据类型
                                        if (dataType == null || dataType.Length < 1)
                                        {
                                            validateResult = String.Format(dataTypeNULLMessage, variableName);
                                        }
                                        else
                                        {
                                            #region 检查读写类型
                                            if (ioType == null || ioType.Length < 1)
                                            {
                                                validateResult = String.Format(ioTypeNULLMessage, variableName);
                                            }
                                            else
                                            {
                                                // AddrOffset and BitOffset arrive as strings and are
                                                // stored as integers; for example "12" is written as
                                                // 12.
                                                int offset = Int32.Parse(addrOffset);
                                                int offsetBit = Int32.Parse(bitOffset);
                                                // The row's Tag token is updated in place. That
                                                // token is the same object RenderUI took from the
                                                // form's Tag array, so this also changes that
                                                // array's element. A row with no token leaves
                                                // variableJToken null and ends the loop.
                                                variableJToken = dataGridViewRow.Tag as Newtonsoft.Json.Linq.JToken;
                                                if(variableJToken != null)
                                                {
                                                    variableJToken["Name"] = variableName;
                                                    variableJToken["DataType"] = dataType;
                                                    variableJToken["IOType"] = ioType;
                                                    variableJToken["PLCAddress"] = plcAddress;
                                                    variableJToken["StorageArea"] = storageArea;
                                                    variableJToken["SizePrefix"] = sizePrefix;
                                                    variableJToken["AddrOffset"] = offset;
                                                    variableJToken["BitOffset"] = offsetBit;
                                                    variableJToken["OPC"] = opc;
                                                    variableJToken["OrderNumber"] = 0;
                                                    variableJToken["Description"] = description;
                                                }
                                            }
                                            #endregion
                                        }
                                        #endregion
                                    }
                                }
                                #endregion
                            }
                        }
                        #endregion
                        // A row that failed leaves no token, so the loop stops here, and the rows
                        // after it are neither checked nor added.
                        if (variableJToken == null) break;
                        variableJArray.Add(variableJToken);
                    }
                }
            }
            log.Debug("检查完成");
            // Any message means failure: null is returned and the gathered tokens are dropped.
            // Rows before the failing one have still already been written into their Tag tokens.
            if (validateResult != null && validateResult.Length > 0)
            {
                MessageBox.Show(this, validateResult, messageType, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // On success, the array holds each checked row's token in grid order.
            return variableJArray;
        }

        #region 初始化界面
        /// <summary>
        /// Rebuilds the grid from the JArray in Tag, clearing the rows first. A missing or empty
        /// array leaves the grid empty. Each row costs two server calls, one for its data type
        /// choices and one for its IO type choices. GUIStack.Push runs at the end in every case.
        /// </summary>
        public void RenderUI()
        {
            dataGridView.Rows.Clear();
            Newtonsoft.Json.Linq.JArray dataJArray = Tag as Newtonsoft.Json.Linq.JArray;
            if (dataJArray != null && dataJArray.Count > 0)
            {
                foreach (Newtonsoft.Json.Linq.JToken dataJToken in dataJArray)
                {
                    string name = dataJToken.Value<string>("Name");
                    string plcAddress = dataJToken.Value<string>("PLCAddress");
                    string storageArea = dataJToken.Value<string>("StorageArea");
                    string sizePrefix = dataJToken.Value<string>("SizePrefix");
                    string dataType = dataJToken.Value<string>("DataType");
                    string ioType = dataJToken.Value<string>("IOType");
                    bool opc = dataJToken.Value<bool>("OPC");
                    string description = dataJToken.Value<string>("Description");
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    // The row keeps its source token, so CheckVariableList can write the edited
                    // values back into it and send its Id with the repeat check.
                    dataGridViewRow.Tag = dataJToken;
                    dataGridViewRow.Cells.Add(new DataGridViewVariableNameBoxCell2()
                    {
                        Value = name
                    });
                    // The cell's Tag keeps the loaded address as the previous value, which
                    // CellEndEdit compares against to tell whether an edit changed the address.
                    dataGridViewRow.Cells.Add(new DataGridViewVariableAddressBoxCell()
                    {
                        Value = plcAddress,
                        Tag = plcAddress
                    });
                    DataGridViewComboBoxCell dataTypeCell = new DataGridViewComboBoxCell();
                    log.Debug("调用配置模块获取三菱PLC数据类型列表");
                    Newtonsoft.Json.Linq.JArray dataTypeJArray = null;
                    // The data type choices depend on the storage area and size prefix stored in
                    // the token. If the lookup fails or returns nothing, the combo gets no items
                    // but still receives the stored data type as its value.
                    Newtonsoft.Json.Linq.JToken dataParamJToken = new Newtonsoft.Json.Linq.JObject();
                    dataParamJToken["StorageArea"] = storageArea;
                    dataParamJToken["SizePrefix"] = sizePrefix;
                    ServerClient.CreateRequest("/Config/PLC/Mitsubishi/DataLink/GetDataTypeListBySizePrefix", dataParamJToken)
                        .Success((dataTypeListObject) =>
                        {
                            log.Debug("配置模块成功获取三菱PLC数据类型列表");
                            dataTypeJArray = dataTypeListObject as Newtonsoft.Json.Linq.JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取三菱PLC数据类型列表");
                        })
                        .Request();
                    if(dataTypeJArray != null && dataTypeJArray.Count > 0)
                    {
                        foreach(Newtonsoft.Json.Linq.JToken dataTypeJToken in dataTypeJArray)
                        {
                            string dataTypeName = dataTypeJToken.Value<string>("Name");
                            dataTypeCell.Items.Add(dataTypeName);
                        }
                    }
                    dataTypeCell.Value = dataType;
                    dataGridViewRow.Cells.Add(dataTypeCell);
                    DataGridViewComboBoxCell ioTypeCell = new DataGridViewComboBoxCell();
                    log.Debug("调用配置模块获取三菱PLC读写类型列表");
                    Newtonsoft.Json.Linq.JArray ioTypeJArray = null;
                    // The IO type list is looked up by storage area alone.
                    ServerClient.CreateRequest("/Config/PLC/Mitsubishi/GetIOTypeList", storageArea)
                        .Success((ioTypeListObject) =>
                        {
                            log.Debug("配置模块成功获取三菱PLC读写类型列表");
                            ioTypeJArray = ioTypeListObject as Newtonsoft.Json.Linq.JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取三菱PLC读写类型列表");
                        })
                        .Request();
                    // IO types come back as Name/Value pairs. A DataTable with those two columns
                    // is bound to the combo, so it shows Name and holds Value; with an empty
                    // lookup, the combo stays unbound.
                    if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                    {
                        DataTable dataTable = new DataTable();
                        dataTable.Columns.Add("Name");
                        dataTable.Columns.Add("Value");
                        foreach (Newtonsoft.Json.Linq.JToken ioTypeJToken in ioTypeJArray)
                        {
                            string ioTypeName = ioTypeJToken.Value<string>("Name");
                            string ioTypeValue = ioTypeJToken.Value<string>("Value");
                            DataRow dataRow = dataTable.NewRow();
                            dataRow["Name"] = ioTypeName;
                            dataRow["Value"] = ioTypeValue;
                            dataTable.Rows.Add(dataRow);
                        }
                        ioTypeCell.DisplayMember = "Name";
                        ioTypeCell.ValueMember = "Value";
                        ioTypeCell.DataSource = dataTable;
                    }
                    ioTypeCell.Value = ioTypeCell.ValueFor(ioType);
                    dataGridViewRow.Cells.Add(ioTypeCell);
                    DataGridViewCheckBoxCell opcCell = new DataGridViewCheckBoxCell();
                    opcCell.Value = opc;
                    dataGridViewRow.Cells.Add(opcCell);
                    DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                    descriptionCell.Value = description;
                    dataGridViewRow.Cells.Add(descriptionCell);
                    // Cells are added in the same order as the grid's columns, and
                    // CheckVariableList and the edit handlers read them by these positions.
                    dataGridView.Rows.Add(dataGridViewRow);
                }

            }
            // Pushed even when Tag holds no rows. CloseUI's Pop undoes this when the form closes.
            GUIStack.Push(this);
        }
        #endregion
        #region 事件
        #region 窗体的关闭事件
        /// <summary>
        /// Called from FormClosing. It pops what RenderUI pushed and then sets the three shared
        /// references to null.
        /// </summary>
        public void CloseUI()
        {
            GUIStack.Pop();
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }
        #endregion
        #region 表格行POST事件
        /// <summary>
        /// After each row paints, draws its 1-based number centred in the row header; the row at
        /// index 0 shows "1". The rectangle starts at the row's left edge and is RowHeadersWidth
        /// wide, which places the number inside the header cell.
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            //当前的表格对象
            DataGridView dataGridView = sender as DataGridView;
            //获取当前行的行号（从1开始）
            string rowIndex = (e.RowIndex + 1).ToString();
            //设置当前行的样式，实际上就是为上面获得的文本放置在正确的位置（显示的位置）
            System.Drawing.StringFormat centerFormat = new System.Drawing.StringFormat()
            {
                Alignment = System.Drawing.StringAlignment.Center,
                LineAlignment = System.Drawing.StringAlignment.Center
            };
            //绘制当前行的标题
            System.Drawing.Rectangle headerBounds = new System.Drawing.Rectangle(
                e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            //实现绘制
            e.Graphics.DrawString(rowIndex, this.Font, System.Drawing.SystemBrushes.ControlText, headerBounds, centerFormat);
        }
        #endregion
        #region 表格开始编辑事件
        /// <summary>
        /// Before a drop-down is edited, reloads its choices from the row's current address, which
        /// may differ from the one RenderUI used. Only column 2 (data type) and column 3 (IO type)
        /// are handled; edits in other columns pass through unchanged.
        /// </summary>
        private void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                #region 编辑的业务逻辑
                int rowIndex = e.RowIndex;
                int columnIndex = e.ColumnIndex;
                if (columnIndex == 2)
                {
                    #region 数据类型下拉框
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[rowIndex];
                    if(dataGridViewRow != null)
                    {
                        DataGridViewComboBoxCell dataTypeCell = dataGridViewRow.Cells[2] as DataGridViewComboBoxCell;
                        if(dataTypeCell != null)
                        {
                            // The current choice is saved before Items.Clear and restored
                            // afterwards, whether or not the reloaded list contains it. If the
                            // address is empty or the server rejects it, the list stays empty.
                            string dataType = dataTypeCell.Value as string;
                            dataTypeCell.Items.Clear();
                            DataGridViewVariableAddressBoxCell plcAddressCell = dataGridViewRow.Cells[1] as DataGridViewVariableAddressBoxCell;
                            if (plcAddressCell != null)
                            {
                                string plcAddress = plcAddressCell.Value as string;
                                if(plcAddress != null && plcAddress.Length > 0)
                                {
                                    log.Debug("调用配置模块获取三菱PLC地址");
                                    Newtonsoft.Json.Linq.JToken plcAddressJToken = null;
                                    // The address is resolved through the server again on each
                                    // edit to get its storage area and size prefix, the same keys
                                    // RenderUI read from the token.
                                    ServerClient
                                        .CreateRequest("/Config/PLC/Mitsubishi/CheckPLCAddress", plcAddress)
                                        .Success((plcAddressObject) =>
                                        {
                                            log.Debug("配置模块成功获取三菱PLC地址");
                                            plcAddressJToken = plcAddressObject as Newtonsoft.Json.Linq.JToken;
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取三菱PLC地址");
                                        })
                                        .Request();
                                    if (plcAddressJToken != null)
                                    {
                                        string storageArea = plcAddressJToken.Value<string>("StorageArea");
                                        string sizePrefix = plcAddressJToken.Value<string>("SizePrefix");
                                        log.Debug("调用配置模块获取三菱PLC数据类型列表");
                                        Newtonsoft.Json.Linq.JArray dataTypeJArray = null;
                                        Newtonsoft.Json.Linq.JToken dataParamJToken = new Newtonsoft.Json.Linq.JObject();
                                        dataParamJToken["StorageArea"] = storageArea;
                                        dataParamJToken["SizePrefix"] = sizePrefix;
                                        ServerClient.CreateRequest("/Config/PLC/Mitsubishi/DataLink/GetDataTypeListBySizePrefix", dataParamJToken)
                                        .Success((dataTypeListObject) =>
                                        {
                                            log.Debug("配置模块成功获取三菱PLC数据类型列表");
                                            dataTypeJArray = dataTypeListObject as Newtonsoft.Json.Linq.JArray;
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取三菱PLC数据类型列表");
                                        })
                                        .Request();
                                        if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                                        {
                                            foreach (Newtonsoft.Json.Linq.JToken dataTypeJToken in dataTypeJArray)
                                            {
                                                string dataTypeName = dataTypeJToken.Value<string>("Name");
                                                dataTypeCell.Items.Add(dataTypeName);
                                            }
                                        }
                                    }
                                }
                            }
                            dataTypeCell.Value = dataType;
                        }
                    }
                    #endregion
                }
                else if (columnIndex == 3)
                {
                    #region 读写类型下拉框
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[rowIndex];
                    if (dataGridViewRow != null)
                    {
                        DataGridViewComboBoxCell ioTypeCell = dataGridViewRow.Cells[3] as DataGridViewComboBoxCell;
                        if (ioTypeCell != null)
                        {
                            // Saves the chosen value and unbinds the table before rebuilding it.
                            // If the address cannot be resolved, the combo stays unbound and the
                            // saved value is still put back.
                            string ioType = ioTypeCell.Value as string;
                            ioTypeCell.DataSource = null;
                            DataGridViewVariableAddressBoxCell plcAddressCell = dataGridViewRow.Cells[1] as DataGridViewVariableAddressBoxCell;
                            if (plcAddressCell != null)
                            {
                                string plcAddress = plcAddressCell.Value as string;
                                if (plcAddress != null && plcAddress.Length > 0)
                                {
                                    log.Debug("调用配置模块获取三菱PLC地址");
                                    Newtonsoft.Json.Linq.JToken plcAddressJToken = null;
                                    ServerClient
                                        .CreateRequest("/Config/PLC/Mitsubishi/CheckPLCAddress", plcAddress)
                                        .Success((plcAddressObject) =>
                                        {
                                            log.Debug("配置模块成功获取三菱PLC地址");
                                            plcAddressJToken = plcAddressObject as Newtonsoft.Json.Linq.JToken;
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取三菱PLC地址");
                                        })
                                        .Request();
                                    if (plcAddressJToken != null)
                                    {
                                        string storageArea = plcAddressJToken.Value<string>("StorageArea");
                                        log.Debug("调用配置模块获取三菱PLC读写类型列表");
                                        Newtonsoft.Json.Linq.JArray ioTypeJArray = null;
                                        ServerClient.CreateRequest("/Config/PLC/Mitsubishi/GetIOTypeList", storageArea)
                                        .Success((ioTypeListObject) =>
                                        {
                                            log.Debug("配置模块成功获取三菱PLC读写类型列表");
                                            ioTypeJArray = ioTypeListObject as Newtonsoft.Json.Linq.JArray;
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取三菱PLC读写类型列表");
                                        })
                                        .Request();
                                        if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                                        {
                                            DataTable dataTable = new DataTable();
                                            dataTable.Columns.Add("Name");
                                            dataTable.Columns.Add("Value");
                                            foreach (Newtonsoft.Json.Linq.JToken ioTypeJToken in ioTypeJArray)
                                            {
                                                string ioTypeName = ioTypeJToken.Value<string>("Name");
                                                string ioTypeValue = ioTypeJToken.Value<string>("Value");
                                                DataRow dataRow = dataTable.NewRow();
                                                dataRow["Name"] = ioTypeName;
                                                dataRow["Value"] = ioTypeValue;
                                                dataTable.Rows.Add(dataRow);
                                            }
                                            ioTypeCell.DisplayMember = "Name";
                                            ioTypeCell.ValueMember = "Value";
                                            ioTypeCell.DataSource = dataTable;
                                        }
                                    }
                                }
                            }
                            ioTypeCell.Value = ioType;
                        }
                    }
                    #endregion
                }
                #endregion
                ShieldEvent = false;
            }
        }
        #endregion
        #region 表格结束编辑事件
        /// <summary>
        /// When an edit changes the address, clears both drop-downs, because their choices depend
        /// on it; the address cell's Tag holds the last address seen. For example, with Tag "D100"
        /// and new value "D200", data type and IO type become null and Tag becomes "D200", while an
        /// edit that leaves "D100" unchanged keeps both choices. Because CheckVariableList rejects
        /// an empty data type or IO type, the user then has to pick both again.
        /// </summary>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                #region 编辑的业务逻辑
                int rowIndex = e.RowIndex;
                int columnIndex = e.ColumnIndex;
                if (columnIndex == 1)
                {
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[rowIndex];
                    if (dataGridViewRow != null)
                    {
                        DataGridViewVariableAddressBoxCell plcAddressCell = dataGridViewRow.Cells[1] as DataGridViewVariableAddressBoxCell;
                        if (plcAddressCell != null)
                        {
                            //之前的地址
                            string preValue = plcAddressCell.Tag as string;
                            //选择地址编辑器后的地址
                            string value = plcAddressCell.Value as string;
                            // String != compares contents, and a null Tag against a typed address
                            // counts as a change.
                            if(value != preValue)
                            {
                                //更改数据类型
                                DataGridViewComboBoxCell dataTypeCell = dataGridViewRow.Cells[2] as DataGridViewComboBoxCell;
                                if (dataTypeCell != null)
                                {
                                    dataTypeCell.Value = null;
                                }
                                //更改读写类型
                                DataGridViewComboBoxCell ioTypeCell = dataGridViewRow.Cells[3] as DataGridViewComboBoxCell;
                                if (ioTypeCell != null)
                                {
                                    ioTypeCell.Value = null;
                                }
                                plcAddressCell.Tag = value;
                            }
                        }
                    }
                }
                #endregion
                ShieldEvent = false;
            }
        }
        #endregion
        #region 更新变量列表
        /// <summary>
        /// The form renders on Load, so Tag has to hold the variable JArray before the form is
        /// shown for any rows to appear.
        /// </summary>
        private void UpdateMitsubishiPLCVariableListPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Closing through Cancel, through the worker thread's Close or from the window frame runs
        /// CloseUI here.
        /// </summary>
        private void UpdateMitsubishiPLCVariableListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }
        #endregion
        #region 点击取消按钮
        /// <summary>
        /// Closes without sending anything; FormClosing then runs CloseUI.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
        #region 接收修改三菱PLC变量列表消息
        /// <summary>
        /// Static NLog logger used by every method, including the worker thread that okBtn_Click
        /// starts.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Sends the edited list in three steps. First, CheckVariableList validates the rows
        /// locally. Second, a business check runs, and its reply is read right after Request()
        /// returns. Third, the update request runs on a separate thread. That thread closes the
        /// form when the request ends, whether the request succeeded or failed.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改三菱PLC变量列表的按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // Records whether the worker thread was started, which decides whether ShieldEvent
                // is released at the end of this handler.
                bool sending = false;
                #region 分析输入的参数是否符合要求
                Newtonsoft.Json.Linq.JArray variableJArray = CheckVariableList();
                #endregion
                #region 如果检查成功则向业务模块发送消息
                // A null array means CheckVariableList has already shown its message or the grid
                // had no rows, and then nothing more happens.
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    log.Debug("调用业务模块检查是否能够修改三菱PLC变量列表");
                    // Starts as false, so only a reply of true lets the update go ahead; a failed
                    // check request stops it.
                    bool check = false;
                    ServerClient
                        .CreateRequest("/Business/PLC/Mitsubishi/CheckUpdateVariableList", variableJArray)
                        .Success((checkObject) =>
                        {
                            log.Debug("业务模块成功检查是否能够修改三菱PLC变量列表");
                            check = (bool)checkObject;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "业务模块未能成功检查是否能够修改三菱PLC变量列表");
                        })
                        .Request();
                    if (check)
                    {
                        log.Debug("调用异步任务模块修改三菱PLC变量列表");
                        // The references are copied into locals because CloseUI sets the fields to
                        // null, and the form can close, for example through Cancel, while the
                        // thread is still running.
                        IEventServerClient serverClient = ServerClient;
                        TorvoLin.IGUIStack guiStack = GUIStack;
                        sending = true;
                        new System.Threading.Thread(() =>
                        {
                            serverClient.CreateRequest("/Actuator/PLC/Mitsubishi/UpdateVariableList", variableJArray)
                                .Success((_) =>
                                {
                                    log.Debug("异步任务模块成功修改三菱PLC变量列表");
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功修改三菱PLC变量列表");
                                })
                                .Request();
                            // Close has to run on the UI thread, so it is marshalled through the
                            // root GUI's Invoke. IsDisposed skips it when the form has already
                            // been closed.
                            guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                if (!IsDisposed) Close();
                            }));
                        }).Start();
                    }
                    else
                    {
                        // Shown when the business check replies false or fails.
                        string messageType = LanguageHelper.Translate("${PLC.MessageType.Warning}");
                        string message = LanguageHelper.Translate("${PLC.GUI.Variable.Update.List.CountError}");
                        MessageBox.Show(this, message, messageType, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                #endregion
                // Left set while the worker thread runs; the form closes when it finishes.
                if (!sending) ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        #endregion
        #endregion
    }
}
