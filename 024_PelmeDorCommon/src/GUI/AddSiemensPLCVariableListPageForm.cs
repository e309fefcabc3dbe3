/*
 * Collects a list of Siemens PLC variables typed into a grid and submits them to the server
 * through ServerClient requests, as children of the data item held in the form's Tag. When a cell
 * in the data type or IO type column starts editing, its choices are reloaded from the server
 * using the row's address, and changing a row's address clears both choices. On OK, the rows are
 * validated one by one, with server checks on the name and address, and a business check then
 * approves the whole list. The add request then runs on a background thread, and its outcome is
 * marshaled back through the GUI stack's root form to show an error or close the form. The
 * ShieldEvent flag is shared by the edit handlers and the OK button, so while an add is in flight
 * no reloading, clearing or second submission happens.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>添加西门子PLC变量列表的界面类对象。</summary>
    [AppUI(Name = "AddSiemensPLCVariableListPageForm", Type = typeof(AddSiemensPLCVariableListPageForm))]
    public partial class AddSiemensPLCVariableListPageForm : Form
    {
        #region 内部字段

        /// <summary>日志对象。</summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>是否屏蔽界面事件。</summary>
        private Boolean ShieldEvent;

        #endregion

        #region 公共字段

        /// <summary>
        /// 设备或控制器客户端对象，可以用于访问远程的设备或控制器接口。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>语言助手资源。</summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>GUI栈资源。</summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>新的变量ID列表。</summary>
        public List<String> NewVariableIdList;

        #endregion

        #region 构造方法

        /// <summary>
        /// 构造界面对象。
        /// </summary>
        public AddSiemensPLCVariableListPageForm()
        {
            // Must run first: it creates the grid and its columns, and the handlers below read
            // those columns by position.
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first IO type cell edited
            // would otherwise make it on binding its list, and the grid, rebinding, would commit the cell
            // with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 检查用户的输入信息是否符合要求并返回变量信息的JSON数组对象。
        /// </summary>
        /// <returns>返回变量信息的JSON数组对象。</returns>
        private JArray CheckVariableList()
        {
            // Walks the grid rows in order and stops at the first row that fails a check; that
            // row's message is shown and null is returned, so a partial list never leaves this
            // method. Each row that passes becomes one JSON object in the returned array.
            log.Debug("检查用户的输入是否正确...");

            // All texts are translated before any row is read; each ByName format receives the
            // variable name as its first argument, and the too-long format also receives the limit
            // 30 as its second.
            String warningCaption = LanguageHelper.Translate("${PLC.MessageType.Warning}");
            String nameNull = LanguageHelper.Translate("${PLC.GUI.Variable.NameNULL}");
            String nameTooLongFormat = LanguageHelper.Translate("${PLC.GUI.Variable.NameTooLongByName}");
            String nameRepeatFormat = LanguageHelper.Translate("${PLC.GUI.Variable.NameRepeatByName}");
            String addressNullFormat = LanguageHelper.Translate("${PLC.GUI.Variable.AddressNULLByName}");
            String addressErrorFormat = LanguageHelper.Translate("${PLC.GUI.Variable.AddressErrorByName}");
            String dataTypeNullFormat = LanguageHelper.Translate("${PLC.GUI.Variable.DataTypeNULLByName}");
            String ioTypeNullFormat = LanguageHelper.Translate("${PLC.GUI.Variable.IOTypeNULLByName}");

            // Stays null while rows pass and is set by the first failing check; a non-null value
            // at the end is what makes the method return null.
            String message = null;

            JArray variableListJArray = null;

            Int32 variableCount = dataGridView.Rows.Count;
            // With no rows at all the method returns null without any message; with only the
            // new-row placeholder it returns an empty array, since that row is skipped by the
            // IsNewRow test below.
            if (variableCount > 0)
            {
                variableListJArray = new JArray();

                // Holds the names accepted so far in this pass, to catch the same name typed on
                // two rows: for rows named A, B, A, the third row fails with the repeat message
                // even if the server knows none of them.
                List<String> variableNameList = new List<String>();
                for (Int32 rowIndex = 0; rowIndex < variableCount; rowIndex++)
                {
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[rowIndex];
                    if (!dataGridViewRow.IsNewRow)
                    {
                        #region 从界面上获取输入的数据信息

                        JToken variableInfoJToken = null;
                        String variableName = null;
                        String plcAddress = null;
                        String dataType = null;
                        String ioType = null;
                        Boolean opc = false;
                        String description = null;

                        // Cells are read by position, so indexes 0 to 5 must match the column
                        // order set in InitializeComponent: name, address, data type, IO type,
                        // OPC, description. A cell of another type leaves its local at the
                        // default.
                        DataGridViewVariableNameBoxCell2 nameCell = dataGridViewRow.Cells[0] as DataGridViewVariableNameBoxCell2;
                        if (nameCell != null)
                        {
                            variableName = nameCell.Value as String;
                        }

                        DataGridViewVariableAddressBoxCell plcAddressCell = dataGridViewRow.Cells[1] as DataGridViewVariableAddressBoxCell;
                        if (plcAddressCell != null)
                        {
                            plcAddress = plcAddressCell.Value as String;
                        }

                        DataGridViewComboBoxCell dataTypeCell = dataGridViewRow.Cells[2] as DataGridViewComboBoxCell;
                        if (dataTypeCell != null)
                        {
                            dataType = dataTypeCell.Value as String;
                        }

                        DataGridViewComboBoxCell ioTypeCell = dataGridViewRow.Cells[3] as DataGridViewComboBoxCell;
                        if (ioTypeCell != null)
                        {
                            // Unlike the other cells, the IO type is read through ChosenValue(),
                            // because CellBeginEdit binds this cell to a table whose display and
                            // value members differ.
                            ioType = ioTypeCell.ChosenValue() as String;
                        }

                        DataGridViewCheckBoxCell opcCell = dataGridViewRow.Cells[4] as DataGridViewCheckBoxCell;
                        if (opcCell != null)
                        {
                            // Convert.ToBoolean turns a null cell value, as in a box that was
                            // never ticked, into false.
                            opc = Convert.ToBoolean(opcCell.Value);
                        }

                        DataGridViewTextBoxCell descriptionCell = dataGridViewRow.Cells[5] as DataGridViewTextBoxCell;
                        if (descriptionCell != null)
                        {
                            description = descriptionCell.Value as String;
                        }

                        #endregion

                        #region 检查从界面上获取的数据是否满足条件

                        // The checks run in a fixed order and each one needs the previous to pass:
                        // name present, name at most 30 characters, name not repeated on the
                        // server or earlier in the grid, address present, address accepted by the
                        // server, data type chosen, IO type chosen. A 31-character name therefore
                        // fails here without any server call.
                        if (variableName == null || variableName.Length < 1)
                        {
                            message = nameNull;
                        }
                        else if (variableName.Length > 30)
                        {
                            message = String.Format(nameTooLongFormat, variableName, 30);
                        }
                        else
                        {
                            #region 调用全局变量管理模块检查变量的名称是否重复

                            log.Debug("调用全局变量管理模块检查变量的名称是否重复");

                            Boolean repeat = false;

                            // The server is asked, one row at a time, whether the name already
                            // exists; if the request fails, repeat stays false and the row goes on
                            // to the local duplicate check.
                            JToken checkParam = new JObject();
                            checkParam["Name"] = variableName;
                            ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", checkParam).
                            Success(repeatObject =>
                            {
                                log.Debug("全局变量管理模块成功检查变量的名称是否重复");
                                repeat = (Boolean)repeatObject;
                            }).
                            Error(ex =>
                            {
                                log.Error(ex, "全局变量管理模块未能成功检查变量的名称是否重复");
                            }).
                            Request();

                            #endregion

                            if (repeat)
                            {
                                message = String.Format(nameRepeatFormat, variableName);
                            }
                            else
                            {
                                if (variableNameList.Contains(variableName))
                                {
                                    message = String.Format(nameRepeatFormat, variableName);
                                }
                                else
                                {
                                    // The name is recorded before the address is checked; because
                                    // a failing row ends the loop, this order has no effect on
                                    // later rows.
                                    variableNameList.Add(variableName);

                                    if (plcAddress == null || plcAddress.Length < 1)
                                    {
                                        message = String.Format(addressNullFormat, variableName);
                                    }
                                    else
                                    {
                                        #region 调用配置模块获取西门子PLC地址

                                        log.Debug("调用配置模块获取西门子PLC地址");

                                        JToken plcAddressJToken = null;
                                        // The raw address text is sent for checking; a null reply,
                                        // including the case where the request fails and no
                                        // Success callback runs, is reported as an address error.
                                        ServerClient.CreateRequest("/Config/PLC/Siemens/CheckPLCAddress", plcAddress).
                                        Success(plcAddressObject =>
                                        {
                                            log.Debug("配置模块成功获取西门子PLC地址");
                                            plcAddressJToken = plcAddressObject as JToken;
                                        }).
                                        Error(ex =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取西门子PLC地址");
                                        }).
                                        Request();

                                        #endregion

                                        if (plcAddressJToken == null)
                                        {
                                            message = String.Format(addressErrorFormat, variableName);
                                        }
                                        else
                                        {
                                            // From here the address stored in the variable is the
                                            // one returned by the server, not the text typed into
                                            // the cell; the storage area, size prefix and offsets
                                            // returned with it go into the same object.
                                            plcAddress = null;
                                            plcAddress = plcAddressJToken.Value<String>("PLCAddress");
                                            String storageArea = plcAddressJToken.Value<String>("StorageArea");
                                            String sizePrefix = plcAddressJToken.Value<String>("SizePrefix");
                                            String addrOffset = plcAddressJToken.Value<String>("AddrOffset");
                                            String bitOffset = plcAddressJToken.Value<String>("BitOffset");

                                            // Data type and IO type are checked only after the
                                            // address is accepted, since CellBeginEdit loads their
                                            // choices from that address.
                                            if (dataType == null || dataType.Length < 1)
                                            {
                                                message = String.Format(dataTypeNullFormat, variableName);
                                            }
                                            else if (ioType == null || ioType.Length < 1)
                                            {
                                                message = String.Format(ioTypeNullFormat, variableName);
                                            }
                                            else
                                            {
                                                // The offsets arrive as strings and are stored as
                                                // integers, so "12" becomes 12; text that is not a
                                                // whole number makes Int32.Parse throw out of this
                                                // method.
                                                Int32 iAddrOffset = Int32.Parse(addrOffset);
                                                Int32 iBitOffset = Int32.Parse(bitOffset);

                                                variableInfoJToken = new JObject();
                                                variableInfoJToken["Name"] = variableName;
                                                variableInfoJToken["DataType"] = dataType;
                                                variableInfoJToken["IOType"] = ioType;
                                                variableInfoJToken["PLCAddress"] = plcAddress;
                                                variableInfoJToken["StorageArea"] = storageArea;
                                                variableInfoJToken["SizePrefix"] = sizePrefix;
                                                variableInfoJToken["AddrOffset"] = iAddrOffset;
                                                variableInfoJToken["BitOffset"] = iBitOffset;
                                                variableInfoJToken["OPC"] = opc;
                                                // Every new variable is sent with OrderNumber 0.
                                                variableInfoJToken["OrderNumber"] = 0;
                                                variableInfoJToken["Description"] = description;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        #endregion

                        // A null object here means this row set a message, so the loop ends at the
                        // first invalid row.
                        if (variableInfoJToken == null)
                        {
                            break;
                        }

                        variableListJArray.Add(variableInfoJToken);
                    }
                }
            }

            log.Debug("检查完成");

            // Any message means failure: it is shown modally with this form as owner, and null is
            // returned in place of the rows gathered so far.
            if (message != null && message.Length > 0)
            {
                MessageBox.Show(this, message, warningCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            else
            {
                return variableListJArray;
            }
        }

        /// <summary>
        /// 检查用户的输入信息是否符合要求并返回输入的数据。
        /// </summary>
        /// <returns>返回用户输入的数据。</returns>
        private JToken Check()
        {
            // Wraps the validated rows into a request body with ParentId and VariableList, where
            // ParentId is the Id of the JSON item held in this form's Tag.
            log.Debug("检查用户的输入是否正确...");

            JToken addVariableListParam = null;

            #region 获取当前选中的数据项的数据项的唯一标识

            JToken dataItem = this.Tag as JToken;

            #endregion
            // Returns null when Tag is not a JToken, when validation fails, or when no row
            // produced a variable; the caller treats all three cases alike and submits nothing.
            if (dataItem != null)
            {
                String dataItemId = dataItem.Value<String>("Id");
                JArray variableInfoJArray = CheckVariableList();
                // An empty array also counts as nothing to add, so clicking OK on an empty grid
                // shows no message and sends no request.
                if (variableInfoJArray != null && variableInfoJArray.Count > 0)
                {
                    addVariableListParam = new JObject();
                    addVariableListParam["ParentId"] = dataItemId;
                    addVariableListParam["VariableList"] = variableInfoJArray;
                }
            }

            log.Debug("检查完成");

            return addVariableListParam;
        }

        #endregion

        #region 界面事件

        /// <summary>
        /// DataGridView项将进入编辑状态时触发该事件。
        /// </summary>
        /// <param name="sender">触发事件的对象。</param>
        /// <param name="e">事件数据。</param>
        private void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The guard also stays set while an add runs on the background thread, so during that
            // time starting an edit does not reload any choices.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                Int32 rowIndex = e.RowIndex;
                Int32 columnIndex = e.ColumnIndex;

                // Column 2 is the data type column; its items are rebuilt each time editing
                // starts, so they follow the row's current address.
                if (columnIndex == 2)
                {
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[rowIndex];
                    if (dataGridViewRow != null)
                    {
                        DataGridViewComboBoxCell dataTypeCell = dataGridViewRow.Cells[2] as DataGridViewComboBoxCell;
                        if (dataTypeCell != null)
                        {
                            // The current value is saved before Items is cleared and written back
                            // at the end, so an earlier choice is kept through the reload; when
                            // the address is empty or its lookup fails, the list stays empty.
                            String dataType = dataTypeCell.Value as String;

                            dataTypeCell.Items.Clear();

                            DataGridViewVariableAddressBoxCell plcAddressCell = dataGridViewRow.Cells[1] as DataGridViewVariableAddressBoxCell;
                            if (plcAddressCell != null)
                            {
                                String plcAddress = plcAddressCell.Value as String;
                                if (plcAddress != null && plcAddress.Length > 0)
                                {
                                    #region 调用配置模块获取西门子PLC地址

                                    log.Debug("调用配置模块获取西门子PLC地址");

                                    JToken plcAddressJToken = null;
                                    ServerClient.CreateRequest("/Config/PLC/Siemens/CheckPLCAddress", plcAddress).
                                    Success(plcAddressObject =>
                                    {
                                        log.Debug("配置模块成功获取西门子PLC地址");
                                        plcAddressJToken = plcAddressObject as JToken;
                                    }).
                                    Error(ex =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取西门子PLC地址");
                                    }).
                                    Request();

                                    #endregion

                                    if (plcAddressJToken != null)
                                    {
                                        // The data type choices depend on both the storage area
                                        // and the size prefix returned for the address.
                                        String storageArea = plcAddressJToken.Value<String>("StorageArea");
                                        String sizePrefix = plcAddressJToken.Value<String>("SizePrefix");

                                        #region 调用配置模块获取西门子PLC数据类型列表

                                        log.Debug("调用配置模块获取西门子PLC数据类型列表");

                                        JArray dataTypeJArray = null;
                                        JToken getDataTypeListParam = new JObject();
                                        getDataTypeListParam["StorageArea"] = storageArea;
                                        getDataTypeListParam["SizePrefix"] = sizePrefix;
                                        ServerClient.CreateRequest("/Config/PLC/Siemens/DataLink/GetDataTypeListBySizePrefix", getDataTypeListParam).
                                        Success(dataTypeListObject =>
                                        {
                                            log.Debug("配置模块成功获取西门子PLC数据类型列表");
                                            dataTypeJArray = dataTypeListObject as JArray;
                                        }).
                                        Error(ex =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取西门子PLC数据类型列表");
                                        }).
                                        Request();

                                        #endregion

                                        // Only the Name of each returned data type becomes an
                                        // item, and that text is what the cell holds and what
                                        // CheckVariableList later sends as DataType.
                                        if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                                        {
                                            foreach (JToken dataTypeJToken in dataTypeJArray)
                                            {
                                                String name = dataTypeJToken.Value<String>("Name");
                                                dataTypeCell.Items.Add(name);
                                            }
                                        }
                                    }
                                }
                            }

                            dataTypeCell.Value = dataType;
                        }
                    }
                }
                else if (columnIndex == 3)
                {
                    // Column 3 is the IO type column; unlike the data type column, it is bound to
                    // a DataTable rather than filled with plain items.
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[rowIndex];
                    if (dataGridViewRow != null)
                    {
                        DataGridViewComboBoxCell ioTypeCell = dataGridViewRow.Cells[3] as DataGridViewComboBoxCell;
                        if (ioTypeCell != null)
                        {
                            String ioType = ioTypeCell.Value as String;

                            // Dropping the old data source first means that a failed lookup leaves
                            // the cell with no choices, not with the choices of an earlier
                            // address.
                            ioTypeCell.DataSource = null;

                            DataGridViewVariableAddressBoxCell plcAddressCell = dataGridViewRow.Cells[1] as DataGridViewVariableAddressBoxCell;
                            if (plcAddressCell != null)
                            {
                                String plcAddress = plcAddressCell.Value as String;
                                if (plcAddress != null && plcAddress.Length > 0)
                                {
                                    #region 调用配置模块获取西门子PLC地址

                                    log.Debug("调用配置模块获取西门子PLC地址");

                                    JToken plcAddressJToken = null;
                                    ServerClient.CreateRequest("/Config/PLC/Siemens/CheckPLCAddress", plcAddress).
                                    Success(plcAddressObject =>
                                    {
                                        log.Debug("配置模块成功获取西门子PLC地址");
                                        plcAddressJToken = plcAddressObject as JToken;
                                    }).
                                    Error(ex =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取西门子PLC地址");
                                    }).
                                    Request();

                                    #endregion

                                    if (plcAddressJToken != null)
                                    {
                                        // The IO type choices depend only on the storage area,
                                        // which is sent as a bare string.
                                        String storageArea = plcAddressJToken.Value<String>("StorageArea");

                                        #region 调用配置模块获取西门子PLC读写类型列表

                                        log.Debug("调用配置模块获取西门子PLC读写类型列表");

                                        JArray ioTypeJArray = null;
                                        ServerClient.CreateRequest("/Config/PLC/Siemens/GetIOTypeList", storageArea).
                                        Success(ioTypeListObject =>
                                        {
                                            log.Debug("配置模块成功获取西门子PLC读写类型列表");
                                            ioTypeJArray = ioTypeListObject as JArray;
                                        }).
                                        Error(ex =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取西门子PLC读写类型列表");
                                        }).
                                        Request();

                                        #endregion

                                        if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                                        {
                                            // Each returned entry becomes a row holding a display
                                            // Name and a stored Value; an entry with Name N and
                                            // Value V shows N in the list while V becomes the
                                            // cell's value.
                                            DataTable ioTypeDataTable = new DataTable();
                                            ioTypeDataTable.Columns.Add("Name");
                                            ioTypeDataTable.Columns.Add("Value");

                                            foreach (JToken ioTypeJToken in ioTypeJArray)
                                            {
                                                String name = ioTypeJToken.Value<String>("Name");
                                                String value = ioTypeJToken.Value<String>("Value");
                                                DataRow ioTypeDataRow = ioTypeDataTable.NewRow();
                                                ioTypeDataRow["Name"] = name;
                                                ioTypeDataRow["Value"] = value;
                                                ioTypeDataTable.Rows.Add(ioTypeDataRow);
                                            }

                                            ioTypeCell.DisplayMember = "Name";
                                            ioTypeCell.ValueMember = "Value";
                                            ioTypeCell.DataSource = ioTypeDataTable;
                                        }
                                    }
                                }
                            }

                            // Writes back the IO type saved before the rebinding, so an earlier
                            // choice is restored afterwards.
                            ioTypeCell.Value = ioType;
                        }
                    }
                }

                // Released only on the path that took the guard; when the guard was already set on
                // entry, the handler did nothing at all.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// DataGridView项编辑完毕时触发该事件。
        /// </summary>
        /// <param name="sender">触发事件的对象。</param>
        /// <param name="e">事件数据。</param>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                Int32 rowIndex = e.RowIndex;
                Int32 columnIndex = e.ColumnIndex;

                // Only the address column is watched; row.Tag holds the last address seen for this
                // row and starts as null.
                if (columnIndex == 1)
                {
                    DataGridViewRow dataGridViewRow = dataGridView.Rows[rowIndex];
                    if (dataGridViewRow != null)
                    {
                        String oldPLCAddress = dataGridViewRow.Tag as String;

                        DataGridViewVariableAddressBoxCell plcAddressCell = dataGridViewRow.Cells[1] as DataGridViewVariableAddressBoxCell;
                        if (plcAddressCell != null)
                        {
                            String plcAddress = plcAddressCell.Value as String;
                            // A changed address clears both combo cells because their choices came
                            // from the old address; changing X to Y empties the data type and IO
                            // type, while re-entering X keeps them. The new text is then kept in
                            // Tag for the next comparison.
                            if (plcAddress != oldPLCAddress)
                            {
                                DataGridViewComboBoxCell dataTypeCell = dataGridViewRow.Cells[2] as DataGridViewComboBoxCell;
                                if (dataTypeCell != null)
                                {
                                    dataTypeCell.Value = null;
                                }

                                DataGridViewComboBoxCell ioTypeCell = dataGridViewRow.Cells[3] as DataGridViewComboBoxCell;
                                if (ioTypeCell != null)
                                {
                                    ioTypeCell.Value = null;
                                }

                                dataGridViewRow.Tag = plcAddress;
                            }
                        }
                    }
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 界面的Load事件。
        /// </summary>
        /// <param name="sender">触发事件的对象。</param>
        /// <param name="e">事件数据。</param>
        private void AddSiemensPLCVariableListPageForm_Load(object sender, EventArgs e)
        {
            // Makes this form the current entry of the GUI stack; FormClosing pops it again, so
            // the two calls stay paired.
            GUIStack.Push(this);
        }

        /// <summary>
        /// 界面的FormClosing事件。
        /// </summary>
        /// <param name="sender">触发事件的对象。</param>
        /// <param name="e">事件数据。</param>
        private void AddSiemensPLCVariableListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // After the pop, the injected resources are dropped. The add thread's callback tests
            // GUIStack for null to detect that the form has closed, and the thread itself works on
            // local copies of these references.
            GUIStack.Pop();
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }

        /// <summary>
        /// 取消按钮Click事件。
        /// </summary>
        /// <param name="sender">触发事件的对象。</param>
        /// <param name="e">事件数据。</param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which pops this form from the GUI stack.
            Close();
        }

        /// <summary>
        /// 确认按钮Click事件。
        /// </summary>
        /// <param name="sender">触发事件的对象。</param>
        /// <param name="e">事件数据。</param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // The flow is: block a second click, validate the rows, ask the business module
            // whether the list may be added, then send the add on a background thread.
            log.Debug("添加西门子PLC变量列表的按钮点击事件...");

            // These texts are translated here, on the UI thread, because the add thread's callback
            // reuses warningCaption after closing may have set LanguageHelper to null.
            String warningCaption = LanguageHelper.Translate("${PLC.MessageType.Warning}");
            String addVariableListCountError = LanguageHelper.Translate("${PLC.GUI.Variable.Add.CountError}");

            if (!ShieldEvent)
            {
                ShieldEvent = true;
                Boolean addStarted = false;

                // Only the presence of a JToken Tag is tested here; Check reads its Id itself.
                JToken siemensJToken = this.Tag as JToken;
                if (siemensJToken != null)
                {
                    // A null result means nothing is submitted and no further message appears
                    // here; any validation message has already been shown by CheckVariableList.
                    JToken addVariableListParam = Check();
                    if (addVariableListParam != null)
                    {
                        #region 调用业务模块检查是否能够添加西门子PLC变量列表

                        log.Debug("调用业务模块检查是否能够添加西门子PLC变量列表");

                        // check starts as false and is only changed by a successful response. If
                        // that request fails, the list is not submitted.
                        Boolean check = false;
                        ServerClient.CreateRequest("/Business/PLC/Siemens/CheckAddVariableList", addVariableListParam).
                        Success(checkObject =>
                        {
                            log.Debug("业务模块成功检查是否能够添加西门子PLC变量列表");
                            check = (Boolean)checkObject;
                        }).
                        Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功检查是否能够添加西门子PLC变量列表");
                        }).
                        Request();

                        #endregion

                        if (check)
                        {
                            #region 调用异步任务模块添加西门子PLC变量列表

                            log.Debug("调用异步任务模块添加西门子PLC变量列表");

                            // Local copies are captured because FormClosing sets these fields to
                            // null, and reading the fields from the thread after closing would
                            // give null.
                            IEventServerClient serverClient = ServerClient;
                            IGUIStack guiStack = GUIStack;
                            // The add request runs off the UI thread; the form stays open with
                            // ShieldEvent set until the result has been handled.
                            Thread addThread = new Thread(() =>
                            {
                                JArray variableIdJArray = null;
                                String addError = null;
                                // On failure the exception's message is kept and later shown as
                                // the error text.
                                serverClient.CreateRequest("/Actuator/PLC/Siemens/AddVariableList", addVariableListParam).
                                Success(variableIdListObject =>
                                {
                                    log.Debug("异步任务模块成功添加西门子PLC变量列表");
                                    variableIdJArray = variableIdListObject as JArray;
                                }).
                                Error(ex =>
                                {
                                    log.Error(ex, "异步任务模块未能成功添加西门子PLC变量列表");
                                    addError = ex.Message;
                                }).
                                Request();

                                // NewVariableIdList is only set when the service returns at least
                                // one id; otherwise it keeps its previous value, null by default.
                                // The form closes when the add succeeded; a failure is shown and
                                // the form stays open.
                                if (variableIdJArray != null && variableIdJArray.Count > 0)
                                {
                                    NewVariableIdList = variableIdJArray.ToObject<List<String>>();
                                }

                                // Result handling is marshaled to the UI thread through the
                                // stack's root form. There the guard is released, and only if the
                                // form has not closed in the meantime is the error shown or the
                                // form closed.
                                guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    ShieldEvent = false;
                                    if (GUIStack != null)
                                    {
                                        if (addError != null)
                                        {
                                            MessageBox.Show(this, addError, warningCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                        else
                                        {
                                            Close();
                                        }
                                    }
                                }));
                            });
                            addThread.Start();
                            // From here the thread's callback, not this handler, is responsible
                            // for clearing ShieldEvent.
                            addStarted = true;

                            #endregion
                        }
                        else
                        {
                            // This message appears when the business module reports that the list
                            // cannot be added, or the check fails.
                            MessageBox.Show(this, addVariableListCountError, warningCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }

                // When the add thread has been started, the guard is released once the add
                // finishes rather than here.
                if (!addStarted)
                {
                    ShieldEvent = false;
                }
            }

            log.Debug("事件完成");
        }

        /// <summary>网格行后绘制事件。</summary>
        /// <param name="sender">触发事件的对象。</param>
        /// <param name="e">事件数据。</param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // The sender is the grid being painted; this local hides the field of the same name.
            DataGridView dataGridView = sender as DataGridView;
            // Row indexes are zero-based, so row 0 is labelled "1" and row 9 is labelled "10".
            String rowIndex = (e.RowIndex + 1).ToString();
            System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat()
            {
                Alignment = System.Drawing.StringAlignment.Center,
                LineAlignment = System.Drawing.StringAlignment.Center
            };
            // The number is centred in a rectangle that spans the row header's width and the row's
            // height, and it is drawn with the form's font after the row has painted, so it
            // appears over the header.
            System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIndex, this.Font, System.Drawing.SystemBrushes.ControlText, rectangle, stringFormat);
        }

        #endregion
    }
}
