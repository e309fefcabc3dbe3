/*
 * A dialog gathers a batch of PLC variables in a grid and submits them under the parent item held
 * in the form's Tag. Starting an edit of the data type or IO type cell resolves the row's address
 * through the server client and refills that cell's choices, and changing the address clears both
 * type cells. OK runs Check, which walks the rows through CheckVariableList and builds a
 * ParentId/VariableList request. A business check gates an add request sent on a worker thread,
 * and the returned ids land in NewVariableIdList. ShieldEvent keeps the handlers from re-entering
 * each other, and Load and FormClosing push and pop the form on GUIStack.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

#endregion

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "AddMitsubishiPLCVariableListPageForm", Type = typeof(AddMitsubishiPLCVariableListPageForm))]
    public partial class AddMitsubishiPLCVariableListPageForm : Form
    {
        /// <summary>
        ///     客户端的资源
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        ///     界面参数
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        ///     日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        ///     新变量Id列表
        /// </summary>
        public List<string> NewVariableIdList;

        /// <summary>
        ///     界面先后堆叠对象
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        ///     是否抛弃事件
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        ///     构造方法
        /// </summary>
        public AddMitsubishiPLCVariableListPageForm()
        {
            // Builds the controls and wires the grid, button, Load and FormClosing handlers
            // defined below.
            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first IO type cell edited
            // would otherwise make it on binding its list, and the grid, rebinding, would commit the cell
            // with its list item's text ("System.Data.DataRowView").
            BindingContext = new BindingContext();
        }

        /// <summary>
        /// Walks the grid rows in order and turns each filled row into a JSON object, stopping at
        /// the first row that fails. Returns null after showing one error box when a check failed;
        /// otherwise returns the array, which is null when the grid has no rows at all and empty
        /// when it holds only the new-row placeholder. Each row can cost two server round trips,
        /// one for the repeated-name check and one for the address check.
        /// </summary>
        private JArray CheckVariableList()
        {
            log.Debug("检查用户的输入是否正确...");

            var messageBoxTitle = LanguageHelper.Translate("${PLC.MessageType.Warning}");

            // These templates are filled by string.Format with the variable name, and the length
            // one also with the limit 30.
            var variableNameErrorString1 = LanguageHelper.Translate("${PLC.GUI.Variable.NameNULL}");
            var variableNameErrorString2 = LanguageHelper.Translate("${PLC.GUI.Variable.NameTooLongByName}");
            var variableNameErrorString3 = LanguageHelper.Translate("${PLC.GUI.Variable.NameRepeatByName}");

            var variableAddressErrorString1 = LanguageHelper.Translate("${PLC.GUI.Variable.AddressNULLByName}");
            var variableAddressErrorString2 = LanguageHelper.Translate("${PLC.GUI.Variable.AddressErrorByName}");

            var variableDataTypeErrorString1 = LanguageHelper.Translate("${PLC.GUI.Variable.DataTypeNULLByName}");

            var variableIOTypeErrorString1 = LanguageHelper.Translate("${PLC.GUI.Variable.IOTypeNULLByName}");

            // Holds the one error to show; a failing row sets it and the loop then stops, so at
            // most one message reaches the user.
            string messageBoxString = null;

            JArray variableJArray = null;

            // Count includes the trailing new-row placeholder when the grid allows adding rows,
            // which the IsNewRow test below skips.
            var count = dataGridView.Rows.Count;
            if (count > 0)
            {
                variableJArray = new JArray();
                //记录变量名称的列表，用于在后续判定是否有重名的名称
                var variableNameList = new List<string>();
                for (var i = 0; i < count; i++)
                {
                    var row = dataGridView.Rows[i];
                    if (!row.IsNewRow)
                    {
                        JToken variableJToken = null;
                        string variableName = null;
                        string plcAddress = null;
                        string dataTypeName = null;
                        string ioTypeName = null;
                        var opc = false;
                        string description = null;

                        // Cells are read by position: 0 name, 1 address, 2 data type, 3 IO type, 4
                        // OPC flag, 5 description, matching the column order added in
                        // InitializeComponent. A cell of another type leaves its variable null.
                        if (row.Cells[0] is DataGridViewVariableNameBoxCell2 variableNameBoxCell)
                        {
                            variableName = variableNameBoxCell.Value as string;
                        }

                        if (row.Cells[1] is DataGridViewVariableAddressBoxCell variableAddressBoxCell)
                        {
                            plcAddress = variableAddressBoxCell.Value as string;
                        }

                        if (row.Cells[2] is DataGridViewComboBoxCell dataTypeBoxCell)
                        {
                            dataTypeName = dataTypeBoxCell.Value as string;
                        }

                        if (row.Cells[3] is DataGridViewComboBoxCell ioTypeBoxCell)
                        {
                            // Read through ChosenValue rather than Value, unlike the data type
                            // cell, because this cell is filled from a Name/Value DataTable in
                            // dataGridView_CellBeginEdit; the result must be a string or
                            // ioTypeName stays null.
                            ioTypeName = ioTypeBoxCell.ChosenValue() as string;
                        }

                        if (row.Cells[4] is DataGridViewCheckBoxCell opcBoxCell)
                        {
                            // Convert.ToBoolean turns an unset (null) check box value into false.
                            opc = Convert.ToBoolean(opcBoxCell.Value);
                        }

                        if (row.Cells[5] is DataGridViewTextBoxCell descriptionCell)
                        {
                            description = descriptionCell.Value as string;
                        }

                        // Checks run in a fixed order: name present, name at most 30 characters,
                        // not repeated on the server, not repeated in this batch, address present,
                        // address accepted by the server, data type set, IO type set. The first
                        // failure sets the message and leaves variableJToken null; e.g. a
                        // 31-character name fails here with the name and 30 in the text.
                        if (string.IsNullOrEmpty(variableName))
                        {
                            messageBoxString = variableNameErrorString1;
                        }
                        else if (variableName.Length > 30)
                        {
                            messageBoxString = string.Format(variableNameErrorString2, variableName, 30);
                        }
                        else
                        {
                            log.Debug("调用全局变量管理模块检查变量的名称是否重复");
                            // repeat stays false when the request fails, so a failed server check
                            // lets the name go on to the local duplicate test.
                            var repeat = false;
                            JToken checkVariableParam = new JObject();
                            checkVariableParam["Name"] = variableName;
                            // The callbacks write into captured locals that are read right after
                            // Request() returns.
                            ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", checkVariableParam).Success(repeatObject =>
                            {
                                log.Debug("全局变量管理模块成功检查变量的名称是否重复");
                                repeat = (bool)repeatObject;
                            }).Error(ex =>
                            {
                                log.Error(ex, "全局变量管理模块未能成功检查变量的名称是否重复");
                            }).Request();

                            if (repeat)
                            {
                                messageBoxString = string.Format(variableNameErrorString3, variableName);
                            }
                            else
                            {
                                // Catches a name used twice inside this grid: with rows 1 and 3
                                // both named X, row 3 fails here.
                                if (variableNameList.Contains(variableName))
                                {
                                    //在当前添加的项目中有此名称
                                    messageBoxString = string.Format(variableNameErrorString3, variableName);
                                }
                                else
                                {
                                    variableNameList.Add(variableName);
                                    // The name was recorded before the address checks; this does
                                    // no harm because any later failure ends the loop.
                                    if (string.IsNullOrEmpty(plcAddress))
                                    {
                                        messageBoxString = string.Format(variableAddressErrorString1, variableName);
                                    }
                                    else
                                    {
                                        //3.1.三菱PLC地址必须不为null
                                        log.Debug("调用配置模块获取三菱PLC地址");
                                        JToken plcAddressJToken = null;
                                        // The typed address text is sent as is; a JToken reply
                                        // means it was accepted, and its fields supply the stored
                                        // address, storage area, size prefix and offsets.
                                        ServerClient.CreateRequest("/Config/PLC/Mitsubishi/CheckPLCAddress", plcAddress).Success(plcAddressObject =>
                                        {
                                            log.Debug("配置模块成功获取三菱PLC地址");
                                            plcAddressJToken = plcAddressObject as JToken;
                                        }).Error(ex =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取三菱PLC地址");
                                        }).Request();

                                        // A failed request and a reply that is not a JToken both
                                        // count as an invalid address.
                                        if (plcAddressJToken == null)
                                        {
                                            messageBoxString = string.Format(variableAddressErrorString2, variableName);
                                        }
                                        else
                                        {
                                            plcAddress = null;
                                            // From here on plcAddress holds the address as
                                            // returned by the server, which is what gets stored
                                            // instead of the typed text.
                                            plcAddress = plcAddressJToken.Value<string>("PLCAddress");
                                            var storageArea = plcAddressJToken.Value<string>("StorageArea");
                                            var sizePrefix = plcAddressJToken.Value<string>("SizePrefix");
                                            var addrOffsetString = plcAddressJToken.Value<string>("AddrOffset");
                                            var bitOffsetString = plcAddressJToken.Value<string>("BitOffset");

                                            //3.2数据类型必须不为null
                                            if (string.IsNullOrEmpty(dataTypeName))
                                            {
                                                messageBoxString = string.Format(variableDataTypeErrorString1, variableName);
                                            }
                                            else
                                            {
                                                //3.3读写类型必须不为null
                                                if (string.IsNullOrEmpty(ioTypeName))
                                                {
                                                    messageBoxString = string.Format(variableIOTypeErrorString1, variableName);
                                                }
                                                else
                                                {
                                                    // AddrOffset and BitOffset arrive as strings and are
                                                    // parsed to ints only after every other check has
                                                    // passed.
                                                    var addrOffset = int.Parse(addrOffsetString);
                                                    var bitOffset = int.Parse(bitOffsetString);
                                                    variableJToken = new JObject();
                                                    variableJToken["Name"] = variableName;
                                                    variableJToken["DataType"] = dataTypeName;
                                                    variableJToken["IOType"] = ioTypeName;
                                                    variableJToken["PLCAddress"] = plcAddress;
                                                    variableJToken["StorageArea"] = storageArea;
                                                    variableJToken["SizePrefix"] = sizePrefix;
                                                    variableJToken["AddrOffset"] = addrOffset;
                                                    variableJToken["BitOffset"] = bitOffset;
                                                    variableJToken["OPC"] = opc;
                                                    // OrderNumber is sent as 0 for every new variable.
                                                    variableJToken["OrderNumber"] = 0;
                                                    variableJToken["Description"] = description;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // A row that failed any check leaves variableJToken null, which ends the
                        // loop; rows after it are neither checked nor sent.
                        if (variableJToken == null)
                        {
                            break;
                        }

                        variableJArray.Add(variableJToken);
                    }
                }
            }

            log.Debug("检查完成");

            // Any error discards the rows already built: the box is shown once and null is
            // returned.
            if (messageBoxString != null && messageBoxString.Length > 0)
            {
                MessageBox.Show(this, messageBoxString, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            return variableJArray;
        }

        /// <summary>
        ///     检查添加的变量列表参数
        /// </summary>
        /// <returns>添加的变量列表参数</returns>
        private JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");

            JToken addVariableListParam = null;

            // The parent item must be a JToken in Tag. Without it, or when no valid rows result,
            // null is returned and okBtn_Click goes no further; a grid holding only the
            // placeholder row gives an empty array and so null with no message.
            if (Tag is JToken item)
            {
                var parentId = item.Value<string>("Id");
                var variableJArray = CheckVariableList();
                if (variableJArray != null && variableJArray.Count > 0)
                {
                    addVariableListParam = new JObject();
                    addVariableListParam["ParentId"] = parentId;
                    addVariableListParam["VariableList"] = variableJArray;
                }
            }

            log.Debug("检查完成");

            return addVariableListParam;
        }

        /// <summary>
        ///     dataGridView_CellBeginEdit事件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // ShieldEvent blocks re-entry while this handler changes cell items and values, and it
            // also skips the refresh while an OK submission holds the flag.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                var rowIndex = e.RowIndex;
                var columnIndex = e.ColumnIndex;

                // The data type list (column 2) is rebuilt each time editing starts, from the list
                // the server gives for the row's current address.
                if (columnIndex == 2)
                {
                    var row = dataGridView.Rows[rowIndex];
                    if (row != null)
                    {
                        if (row.Cells[2] is DataGridViewComboBoxCell dataTypeComboBoxCell)
                        {
                            // The current value is saved before Items.Clear and written back after
                            // refilling, so an existing choice is put back after the refresh.
                            var dataTypeValue = dataTypeComboBoxCell.Value as string;
                            dataTypeComboBoxCell.Items.Clear();

                            if (row.Cells[1] is DataGridViewVariableAddressBoxCell variableAddressBoxCell)
                            {
                                var data = variableAddressBoxCell.Value as string;
                                // With an empty address the server is not asked and the list stays
                                // empty.
                                if (data != null && data.Length > 0)
                                {
                                    //3.1.获取三菱PLC地址
                                    log.Debug("调用配置模块获取三菱PLC地址");
                                    JToken plcAddressJToken = null;
                                    ServerClient.CreateRequest("/Config/PLC/Mitsubishi/CheckPLCAddress", data).Success(plcAddressObject =>
                                    {
                                        log.Debug("配置模块成功获取三菱PLC地址");
                                        plcAddressJToken = plcAddressObject as JToken;
                                    }).Error(ex =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取三菱PLC地址");
                                    }).Request();

                                    if (plcAddressJToken != null)
                                    {
                                        // Only StorageArea and SizePrefix from the address reply
                                        // are needed to ask for the matching data types.
                                        var storageArea = plcAddressJToken.Value<string>("StorageArea");
                                        var sizePrefix = plcAddressJToken.Value<string>("SizePrefix");

                                        //3.2.获取三菱PLC数据类型列表
                                        log.Debug("调用配置模块获取三菱PLC数据类型列表");

                                        JArray dataTypeJArray = null;

                                        JToken getDataTypeListBySizePrefixParam = new JObject();
                                        getDataTypeListBySizePrefixParam["StorageArea"] = storageArea;
                                        getDataTypeListBySizePrefixParam["SizePrefix"] = sizePrefix;

                                        ServerClient.CreateRequest("/Config/PLC/Mitsubishi/DataLink/GetDataTypeListBySizePrefix", getDataTypeListBySizePrefixParam).Success(dataTypeListObject =>
                                        {
                                            log.Debug("配置模块成功获取三菱PLC数据类型列表");
                                            dataTypeJArray = dataTypeListObject as JArray;
                                        }).Error(ex =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取三菱PLC数据类型列表");
                                        }).Request();

                                        if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                                        {
                                            foreach (var dataTypeJToken in dataTypeJArray)
                                            {
                                                // Only each item's Name is added, so the cell's
                                                // value is the type name string, which
                                                // CheckVariableList reads straight from Value.
                                                var nameValue = dataTypeJToken.Value<string>("Name");
                                                dataTypeComboBoxCell.Items.Add(nameValue);
                                            }
                                        }
                                    }
                                }
                            }

                            dataTypeComboBoxCell.Value = dataTypeValue;
                        }
                    }
                }
                else if (columnIndex == 3)
                {
                    var row = dataGridView.Rows[rowIndex];
                    if (row != null)
                    {
                        if (row.Cells[3] is DataGridViewComboBoxCell ioTypeComboBoxCell)
                        {
                            // The value is saved and the old list unbound before refetching; it is
                            // restored at the end as with the data type cell.
                            var ioTypeValue = ioTypeComboBoxCell.Value as string;
                            ioTypeComboBoxCell.DataSource = null;

                            if (row.Cells[1] is DataGridViewVariableAddressBoxCell variableAddressBoxCell)
                            {
                                var data = variableAddressBoxCell.Value as string;
                                if (data != null && data.Length > 0)
                                {
                                    //3.1.获取三菱PLC地址
                                    log.Debug("调用配置模块获取三菱PLC地址");
                                    JToken plcAddressJToken = null;
                                    ServerClient.CreateRequest("/Config/PLC/Mitsubishi/CheckPLCAddress", data).Success(plcAddressObject =>
                                    {
                                        log.Debug("配置模块成功获取三菱PLC地址");
                                        plcAddressJToken = plcAddressObject as JToken;
                                    }).Error(ex =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取三菱PLC地址");
                                    }).Request();

                                    if (plcAddressJToken != null)
                                    {
                                        // The IO type list depends only on the storage area of the
                                        // resolved address.
                                        var storageArea = plcAddressJToken.Value<string>("StorageArea");

                                        //3.2.获取三菱PLC读写类型列表
                                        log.Debug("调用配置模块获取三菱PLC读写类型列表");

                                        JArray ioTypeJArray = null;
                                        ServerClient.CreateRequest("/Config/PLC/Mitsubishi/GetIOTypeList", storageArea).Success(ioTypeListObject =>
                                        {
                                            log.Debug("配置模块成功获取三菱PLC读写类型列表");
                                            ioTypeJArray = ioTypeListObject as JArray;
                                        }).Error(ex =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取三菱PLC读写类型列表");
                                        }).Request();

                                        if (ioTypeJArray != null && ioTypeJArray.Count > 0)
                                        {
                                            // A two-column table lets the cell show each item's
                                            // Name while its value is the item's Value.
                                            var ioTypeDataTable = new DataTable();
                                            ioTypeDataTable.Columns.Add("Name");
                                            ioTypeDataTable.Columns.Add("Value");
                                            foreach (var ioTypeJToken in ioTypeJArray)
                                            {
                                                var nameValue = ioTypeJToken.Value<string>("Name");
                                                var valueValue = ioTypeJToken.Value<string>("Value");

                                                var row2 = ioTypeDataTable.NewRow();
                                                row2["Name"] = nameValue;
                                                row2["Value"] = valueValue;
                                                ioTypeDataTable.Rows.Add(row2);
                                            }

                                            // DisplayMember and ValueMember are set before
                                            // DataSource so the new binding uses them at once.
                                            ioTypeComboBoxCell.DisplayMember = "Name";
                                            ioTypeComboBoxCell.ValueMember = "Value";
                                            ioTypeComboBoxCell.DataSource = ioTypeDataTable;
                                        }
                                    }
                                }
                            }

                            ioTypeComboBoxCell.Value = ioTypeValue;
                        }
                    }
                }
                else
                {
                    //其余单元格不处理
                }

                // Cleared on every path through the handler, including the columns it ignores.
                ShieldEvent = false;
            }
        }

        /// <summary>
        ///     dataGridView_CellEndEdit事件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                var rowIndex = e.RowIndex;
                var columnIndex = e.ColumnIndex;

                // When the address cell (column 1) ends with a value different from row.Tag, the
                // data type and IO type are cleared because their allowed lists depend on the
                // address, and row.Tag then records the new address. Changing address A to B
                // clears both; ending an edit with A unchanged keeps them.
                if (columnIndex == 1)
                {
                    var row = dataGridView.Rows[rowIndex];
                    if (row != null)
                    {
                        // row.Tag holds the address seen at the last end of edit; it starts null,
                        // so the first non-empty address clears the type cells.
                        var temp = row.Tag as string;
                        if (row.Cells[1] is DataGridViewVariableAddressBoxCell variableAddressBoxCell)
                        {
                            var value = variableAddressBoxCell.Value as string;
                            if (value != temp)
                            {
                                if (row.Cells[2] is DataGridViewComboBoxCell dataTypeComboBoxCell)
                                {
                                    dataTypeComboBoxCell.Value = null;
                                }

                                if (row.Cells[3] is DataGridViewComboBoxCell ioTypeComboBoxCell)
                                {
                                    ioTypeComboBoxCell.Value = null;
                                }

                                row.Tag = value;
                            }
                        }
                    }
                }

                ShieldEvent = false;
            }
        }

        #region 界面事件

        /// <summary>
        ///     AddMitsubishiPLCVariableListPageForm_Load事件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void AddMitsubishiPLCVariableListPageForm_Load(object sender, EventArgs e)
        {
            // Registers this form on the shared GUI stack; FormClosing pops it.
            GUIStack.Push(this);
        }

        /// <summary>
        ///     AddMitsubishiPLCVariableListPageForm_FormClosing事件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void AddMitsubishiPLCVariableListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Nulling the injected references afterwards lets the worker thread's callback in
            // okBtn_Click see GUIStack as null and skip a closed form.
            GUIStack.Pop();
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }

        /// <summary>
        ///     cancelBtn按钮事件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closing runs FormClosing, which pops the stack and releases the references.
            Close();
        }

        /// <summary>
        ///     okBtn按钮事件
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加三菱PLC变量列表的按钮点击事件...");

            // Both texts are translated before the busy check; the title is also captured by the
            // worker-thread callback.
            var messageBoxTitle = LanguageHelper.Translate("${PLC.MessageType.Warning}");
            var messageBoxString = LanguageHelper.Translate("${PLC.GUI.Variable.Add.CountError}");
            // ShieldEvent doubles as a busy flag: a click while an edit handler or a submission
            // holds it does nothing.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                if (Tag is JToken parentItem)
                {
                    var addVariableListParam = Check();
                    if (addVariableListParam != null)
                    {
                        log.Debug("调用业务模块检查是否能够添加三菱PLC变量列表");
                        // This starts as false, so when the business check request fails the
                        // batch is not submitted.
                        var check = false;
                        // The validated batch goes to the business module first; only a true reply
                        // lets it be added.
                        ServerClient.CreateRequest("/Business/PLC/Mitsubishi/CheckAddVariableList", addVariableListParam).Success(checkObject =>
                        {
                            log.Debug("业务模块成功检查是否能够添加三菱PLC变量列表");
                            check = (bool)checkObject;
                        }).Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功检查是否能够添加三菱PLC变量列表");
                        }).Request();

                        if (check)
                        {
                            log.Debug("调用异步任务模块添加三菱PLC变量列表");
                            // The add request runs on a separate thread. ShieldEvent stays set
                            // until the request ends, so a second OK click cannot submit the
                            // batch again.
                            var serverClient = ServerClient;
                            // Both references are copied to locals so the worker thread still has
                            // them if FormClosing nulls the fields meanwhile.
                            var guiStack = GUIStack;
                            new Thread(() =>
                            {
                                JArray variableIdJArray = null;
                                string addError = null;
                                serverClient.CreateRequest("/Actuator/PLC/Mitsubishi/AddVariableList", addVariableListParam).Success(variableIdListObject =>
                                {
                                    log.Debug("异步任务模块成功添加三菱PLC变量列表");
                                    variableIdJArray = variableIdListObject as JArray;
                                }).Error(ex =>
                                {
                                    log.Error(ex, "异步任务模块未能成功添加三菱PLC变量列表");
                                    addError = ex.Message;
                                }).Request();

                                // NewVariableIdList is set on the worker thread before control
                                // returns to the UI; it keeps its earlier value when the reply is
                                // empty or not an array.
                                if (variableIdJArray != null && variableIdJArray.Count > 0)
                                {
                                    NewVariableIdList = variableIdJArray.ToObject<List<string>>();
                                }

                                // Result handling runs on the root GUI's thread through Invoke,
                                // since it shows a message box or closes this form.
                                guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    // GUIStack is null once FormClosing has run, meaning the form
                                    // was closed while the request was pending.
                                    if (GUIStack == null)
                                    {
                                        return;
                                    }

                                    // On error ShieldEvent is released so the user can correct and
                                    // retry; on success it stays set and the form closes.
                                    if (addError != null)
                                    {
                                        ShieldEvent = false;
                                        MessageBox.Show(this, addError, messageBoxTitle, MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                                        return;
                                    }

                                    Close();
                                }));
                            }).Start();
                            // Returns before the reset below, so ShieldEvent stays set while the
                            // thread works.
                            return;
                        }
                        else
                        {
                            // This message is shown when the business module answers false or the
                            // check fails.
                            // Row validation errors were already shown inside CheckVariableList.
                            MessageBox.Show(this, messageBoxString, messageBoxTitle, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                    }
                }

                // Reached on every path except a started submission.
                ShieldEvent = false;
            }

            log.Debug("事件完成");
        }

        /// <summary>
        ///     dataGridView_RowPostPaint事件，调整行号的显示
        /// </summary>
        /// <param name="sender">事件触发器</param>
        /// <param name="e">事件参数</param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws the 1-based row number centered in each row's header; row index 0 shows 1.
            var gridView = sender as DataGridView;
            var rowIndex = (e.RowIndex + 1).ToString();//获得行号
            var centerFormat = new StringFormat
            {
                //指定文本在绘图平面上垂直和水平对齐
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // The header area starts at the row's left edge and spans RowHeadersWidth pixels and
            // the full row height.
            var headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, gridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIndex, Font, SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        #endregion
    }
}
