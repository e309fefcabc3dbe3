/*
 * Edits the variable list and protocol properties of one Modbus slave device, whose JSON token
 * sits in the form's Tag. RenderUI runs on Load. It fetches register types, the device's variables
 * and its property lists through ServerClient requests, and it builds each grid row cell by cell.
 * CellValueChanged and UserAddedRow carry a register or IO type pick on into the IO type, data
 * type and address cells through further lookups. Saving validates every row with CheckVariable. A
 * worker thread then asks for an analysis and, when no clash comes back, posts the list and
 * reloads the grid on the UI thread. ShieldEvent is the shared flag that keeps these handlers from
 * running inside each other while they rewrite cells.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PelmeDor.Common.GUI;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "ModBusSlaveVariableListPageForm", Type = typeof(ModBusSlaveVariableListPageForm))]
    public partial class ModBusSlaveVariableListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        #region 全局变量

        /// <summary>
        /// One logger for the class. The debug and error lines around each request record which
        /// lookup was made and whether it returned, because most failure callbacks here only log
        /// and leave their result variable null.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 应用会话对象
        /// </summary>
        [AppResource]
        public IAppSession AppSession;
        /// <summary>
        /// 配置Hub客户端对象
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
        /// 是否屏蔽事件
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 编辑前的单元格值
        /// </summary>
        private object ValueBeforeEdit = null;

        /// <summary>
        /// 变量名检查列表
        /// </summary>
        private List<string> VariableNameCheckBuffer = null;

        /// <summary>
        /// Id of the device token taken from Tag on each RenderUI. It is passed to GetVariableList
        /// and GetPropertyByParentId. The save, import, export and property handlers read the Id
        /// from Tag again rather than from this field.
        /// </summary>
        private string ParentId = null;

        /// <summary>
        /// Read from the device token's "AddrType" on each RenderUI and sent with every GetRange
        /// and Check request, so the address minimum and any address correction depend on it. It
        /// stays null until RenderUI finds a token in Tag.
        /// </summary>
        private string AddrType = null;

        /// <summary>
        /// Maps each register type's "Value" string from GetRegisterList to that register's
        /// "IOTypes" array, whose entries carry Name and Value. Every IO type list in the grid is
        /// built by indexing it with a register cell's value, so that value must be one of the keys
        /// loaded here. RenderUI rebuilds it, and UserAddedRow does nothing while it is still null.
        /// </summary>
        private Dictionary<string, JArray> register_IOTypeDict = null;

        /// <summary>
        /// 保存变量列表的执行器 (null: the device's own, by its brand)
        /// </summary>
        protected string UpdateVariableListUri = null;

        #endregion 全局变量

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            // Raised for the whole render so that the cell values set below do not start the
            // CellValueChanged and UserAddedRow cascades. It is cleared only at the very end of
            // this method.
            this.ShieldEvent = true;

            // One register list, with Name shown and Value stored, that the column and every
            // loaded row's register cell bind to.
            DataTable tmpRegisterDT = new DataTable();
            tmpRegisterDT.Columns.Add("Name");
            tmpRegisterDT.Columns.Add("Value");

            register_IOTypeDict = new Dictionary<string, JArray>();

            #region 加载所有寄存器类型

            log.Debug("调用配置模块获取寄存器类型列表");
            JArray registerJArray = null;
            // Each request in this class stores its result in a local from the Success callback,
            // and the code reads that local right after Request(). When a request fails, the local
            // stays null and the block that needs it is skipped.
            ServerClient.CreateRequest("/FunctionCodeNew/GetRegisterList", null)
                .Success((registerListObject) =>
                {
                    log.Debug("配置模块成功获取寄存器类型列表");
                    registerJArray = registerListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取寄存器类型列表");
                })
                .Request();

            // With no register types, the column gets no data source and the dictionary stays
            // empty.
            if ((registerJArray != null) && (registerJArray.Count > 0))
            {
                foreach (JToken registerJToken in registerJArray)
                {
                    // Value is the key the rest of the form uses for a register type; Name is only
                    // shown in the combo.
                    string registerValue = registerJToken.Value<string>("Value");
                    string registerName = registerJToken.Value<string>("Name");
                    JArray registerIOTypeJArray = registerJToken.Value<JArray>("IOTypes");

                    DataRow newDR = tmpRegisterDT.NewRow();
                    newDR["Name"] = registerName;
                    newDR["Value"] = registerValue;
                    tmpRegisterDT.Rows.Add(newDR);

                    // Add throws on a second entry with the same Value, so register Values from
                    // the server must be distinct.
                    register_IOTypeDict.Add(registerValue, registerIOTypeJArray);
                }

                // Binding the column as well gives the grid's new-row placeholder the same
                // register list as the loaded rows.
                this.functionCodeColumn.ValueMember = "Value";
                this.functionCodeColumn.DisplayMember = "Name";
                this.functionCodeColumn.DataSource = tmpRegisterDT;
            }

            #endregion 加载所有寄存器类型

            #region 显示变量列表

            // Clearing first makes RenderUI a full reload, so the save path can call it again
            // after an update without doubling rows. Any edits not yet saved are lost.
            this.dataGridView.Rows.Clear();

            // The Tag token is the device this page edits, and its "Id" keys every variable and
            // property call.
            JToken jToken = this.Tag as JToken;

            if (jToken != null)
            {
                this.ParentId = jToken.Value<string>("Id");

                // 更新AddrType
                AddrType = jToken.Value<string>("AddrType");

                log.Debug("调用业务模块获取变量列表");
                JArray variableJArray = null;
                // Variables are requested by the parent Id; a failed or empty answer leaves the
                // grid with only its new-row placeholder.
                ServerClient.CreateRequest("/Business/ModBus/GetVariableList", this.ParentId)
                    .Success((variableListObject) =>
                    {
                        log.Debug("业务模块成功获取变量列表");
                        variableJArray = variableListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功获取变量列表");
                    })
                    .Request();

                if ((variableJArray != null) && (variableJArray.Count > 0))
                {
                    foreach (JToken variableJToken in variableJArray)
                    {
                        // Each row is built by hand, not data-bound, so every cell type and value
                        // is set below in column order.
                        DataGridViewRow row = new DataGridViewRow();
                        // The server's variable token stays on the row as its Tag. CheckVariable
                        // writes the edited fields back into this same token, and the address
                        // cascades read its stored "AddrOffset".
                        row.Tag = variableJToken;
                        // funcCode holds the stored storage area code. It picks the register type
                        // below and is also the key for this row's data type list.
                        string funcCode = variableJToken.Value<string>("ModBusStorageArea"); // 存储区类型
                        string ioType = variableJToken.Value<string>("IOType"); // IO类型

                        // 名称
                        DataGridViewVariableNameBoxCell2 nameCell = new DataGridViewVariableNameBoxCell2();
                        nameCell.Value = variableJToken.Value<string>("Name");
                        // Cells are inserted at indexes 0 to 6 in the designer's column order,
                        // because every later step reads cells by these indexes.
                        row.Cells.Insert(0, nameCell);

                        // 寄存器类型
                        DataGridViewComboBoxCell functionCodeCell = new DataGridViewComboBoxCell();

                        functionCodeCell.ValueMember = "Value";
                        functionCodeCell.DisplayMember = "Name";
                        functionCodeCell.DataSource = tmpRegisterDT;

                        // The stored storage area code becomes a register type value for the
                        // combo: "1" or "5/15" give "0", "2" gives "1", "3" or "6/16" give "4",
                        // and "4" gives "3". The MCGSPro import writes the same pairs the other
                        // way round.
                        if ((funcCode == "1") || (funcCode == "5/15"))
                        {
                            functionCodeCell.Value = "0";
                        }
                        else if (funcCode == "2")
                        {
                            functionCodeCell.Value = "1";
                        }
                        else if ((funcCode == "3") || (funcCode == "6/16"))
                        {
                            functionCodeCell.Value = "4";
                        }
                        else if (funcCode == "4")
                        {
                            functionCodeCell.Value = "3";
                        }

                        row.Cells.Insert(1, functionCodeCell);

                        // IO类型
                        DataGridViewComboBoxCell IOTypeCell = new DataGridViewComboBoxCell();

                        DataTable tmpIOTypeDT = new DataTable();
                        tmpIOTypeDT.Columns.Add("Name");
                        tmpIOTypeDT.Columns.Add("Value");

                        // The IO type choices come from the dictionary entry for the register
                        // value picked above, so each row lists only the IO types of its own
                        // register.
                        JArray register_IOType_valueJArray = register_IOTypeDict[functionCodeCell.Value.ToString()];
                        if (register_IOType_valueJArray != null && register_IOType_valueJArray.Count > 0)
                        {
                            foreach (JToken dictJToken in register_IOType_valueJArray)
                            {
                                string name = dictJToken.Value<string>("Name");
                                string value = dictJToken.Value<string>("Value");

                                DataRow newIOTypeDR = tmpIOTypeDT.NewRow();
                                newIOTypeDR["Name"] = name;
                                newIOTypeDR["Value"] = value;
                                tmpIOTypeDT.Rows.Add(newIOTypeDR);
                            }
                        }

                        IOTypeCell.ValueMember = "Value";
                        IOTypeCell.DisplayMember = "Name";
                        IOTypeCell.DataSource = tmpIOTypeDT;
                        // The stored IO type Value is set directly, so the choice shown is the
                        // stored one and no cascade runs while ShieldEvent is up.
                        IOTypeCell.Value = ioType;

                        row.Cells.Insert(2, IOTypeCell);

                        // 数据类型
                        DataGridViewComboBoxCell dataTypeCell = new DataGridViewComboBoxCell();

                        log.Debug("调用配置模块获取数据类型列表");
                        JArray dataTypeJArray = null;
                        // Data types are requested per row with the stored storage area code. A
                        // list of N variables makes N such calls here, plus N range calls below.
                        ServerClient.CreateRequest("/ModBus/DataType/GetDataTypeList", funcCode)
                            .Success((dataTypeListObject) =>
                            {
                                log.Debug("配置模块成功获取数据类型列表");
                                dataTypeJArray = dataTypeListObject as JArray;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "配置模块未能成功获取数据类型列表");
                            })
                            .Request();

                        if ((dataTypeJArray != null) && (dataTypeJArray.Count > 0))
                        {
                            foreach (JToken dataTypeJToken in dataTypeJArray)
                            {
                                string dataType = dataTypeJToken.Value<string>("Name");

                                // Items are plain name strings with no value member, so a data
                                // type cell's value is the name itself, and that name is what gets
                                // saved.
                                dataTypeCell.Items.Add(dataType);
                            }
                        }

                        string dataTypeValue = variableJToken.Value<string>("DataType");
                        dataTypeCell.Value = dataTypeValue;

                        row.Cells.Insert(3, dataTypeCell);

                        // 地址偏移
                        DataGridViewUnsignedIntegerBoxCell addrOffsetCell = new DataGridViewUnsignedIntegerBoxCell();
                        // The stored offset is parsed as an int; an absent or empty "AddrOffset"
                        // counts as 0.
                        string addrOffsetValue = variableJToken.Value<string>("AddrOffset");
                        // Example: a stored "AddrOffset" of "5" with a range whose "MinValue" is
                        // 100 shows "105". The grid shows the offset shifted by the range minimum,
                        // and the save path sends that shown address to the Check request.
                        int addrOffsetInt = 0;
                        if ((addrOffsetValue != null) && (addrOffsetValue.Length > 0))
                        {
                            addrOffsetInt = int.Parse(addrOffsetValue);
                        }

                        log.Debug("调用配置模块获取地址范围");
                        JToken addressRangeJToken = null;
                        // The range depends on three things: the device's address type, the row's
                        // data type and its storage area code.
                        JToken rangeParam = new JObject();
                        rangeParam["AddrType"] = this.AddrType;
                        rangeParam["DataType"] = dataTypeValue;
                        rangeParam["FuncCode"] = funcCode;
                        ServerClient.CreateRequest("/ModBus/AddressCheck/GetRange", rangeParam)
                            .Success((addressRangeObject) =>
                            {
                                log.Debug("配置模块成功获取地址范围");
                                addressRangeJToken = addressRangeObject as JToken;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "配置模块未能成功获取地址范围");
                            })
                            .Request();

                        // If the range request fails, the address cell stays empty, and saving
                        // this row then stops at the empty-address message.
                        if (addressRangeJToken != null)
                        {
                            int minValue = addressRangeJToken.Value<int>("MinValue");
                            addrOffsetInt = addrOffsetInt + minValue;
                            addrOffsetCell.Value = addrOffsetInt.ToString();
                        }

                        row.Cells.Insert(4, addrOffsetCell);

                        // OPC
                        DataGridViewCheckBoxCell OPCCell = new DataGridViewCheckBoxCell();
                        // The OPC flag is read as a bool from the variable token and shown in the
                        // check box cell.
                        OPCCell.Value = variableJToken.Value<bool>("OPC");

                        row.Cells.Insert(5, OPCCell);

                        // 描述
                        DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                        // The description is shown as stored; CheckVariable sends an empty one
                        // back as "".
                        descriptionCell.Value = variableJToken.Value<string>("Description");

                        row.Cells.Insert(6, descriptionCell);

                        // The row goes in above the new-row placeholder, which keeps its place as
                        // the last row.
                        this.dataGridView.Rows.Add(row);
                    }
                }

                #endregion 显示变量列表

                #region 显示ModBus属性

                {
                    log.Debug("调用配置模块获取ModBus属性");
                    JArray propertyJArray = null;
                    // Property definitions come from one list that is not tied to the device. The
                    // device's own choices are fetched afterwards by ParentId.
                    ServerClient.CreateRequest("/Config/ModBus/GetPropertyList", null)
                        .Success((PropertiesObject) =>
                        {
                            log.Debug("配置模块成功获取ModBus属性");
                            propertyJArray = PropertiesObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取ModBus属性");
                        })
                        .Request();

                    // When this list is empty or the request fails, the old property rows stay in
                    // place.
                    if ((propertyJArray != null) && (propertyJArray.Count > 0))
                    {
                        // 清空
                        this.dataGridViewProperty.Rows.Clear();

                        foreach (JToken propertyJToken in propertyJArray)
                        {
                            string name = propertyJToken.Value<string>("Name");

                            // A property whose "Value" is missing or empty gets no row, so the row
                            // count depends on how many definitions carry choices.
                            JArray valueJArray = propertyJToken.Value<JArray>("Value");
                            if (valueJArray != null)
                            {
                                DataGridViewRow row = new DataGridViewRow();
                                // The definition token stays on the row as its Tag; the save
                                // handler does not read it.
                                row.Tag = propertyJToken;

                                DataGridViewTextBoxCell NameCell = new DataGridViewTextBoxCell();
                                NameCell.Value = name;
                                row.Cells.Insert(0, NameCell);//添加属性名称

                                if ((valueJArray != null) && (valueJArray.Count > 0))
                                {
                                    DataGridViewComboBoxCell ValueCell = new DataGridViewComboBoxCell();
                                    // Each choice keeps Name for display and Code as the stored
                                    // value. The "Value" column is loaded into the table but is
                                    // not bound.
                                    DataTable dt = new DataTable();
                                    dt.Columns.Add("Name");
                                    dt.Columns.Add("Code");
                                    dt.Columns.Add("Value");

                                    foreach (JToken valueToken in valueJArray)
                                    {
                                        string _name = valueToken.Value<string>("Name");
                                        string _code = valueToken.Value<string>("Code");
                                        string _value = valueToken.Value<string>("Value");

                                        DataRow newValueDR = dt.NewRow();
                                        newValueDR["Name"] = _name;
                                        newValueDR["Code"] = _code;
                                        newValueDR["Value"] = _value;
                                        dt.Rows.Add(newValueDR);
                                    }
                                    ValueCell.DisplayMember = "Name";
                                    // The combo's value member is the "Code" column, which the save
                                    // writes back (not names or "Value" entries).
                                    ValueCell.ValueMember = "Code";
                                    ValueCell.DataSource = dt;
                                    row.Cells.Insert(1, ValueCell);//添加属性列表

                                    // A row is added only after its combo is built, so each
                                    // property row has a combo as its second cell.
                                    this.dataGridViewProperty.Rows.Add(row);
                                }
                            }
                        }
                    }

                    // 显示值
                    log.Debug("调用数据库模块获取ModBus属性");
                    JToken modBusPropertyJToken = null;
                    // The device's stored property codes come by ParentId. On failure, the combos
                    // keep no value, and saving them then fails on ToString.
                    ServerClient.CreateRequest("/ModBus/GetPropertyByParentId", ParentId)
                        .Success((propertyObject) =>
                        {
                            log.Debug("数据库模块成功获取ModBus属性");
                            modBusPropertyJToken = propertyObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取ModBus属性");
                        })
                        .Request();

                    if (modBusPropertyJToken != null)
                    {
                        // Seven stored codes are read: three byte orders, the string order and
                        // encoding, and the two write codes.
                        string byte16Order = modBusPropertyJToken.Value<string>("Byte16Order");
                        string byte32Order = modBusPropertyJToken.Value<string>("Byte32Order");
                        string byte64Order = modBusPropertyJToken.Value<string>("Byte64Order");

                        string stringOrder = modBusPropertyJToken.Value<string>("StringOrder");
                        string stringEncode = modBusPropertyJToken.Value<string>("StringEncode");

                        string WriteSingleCoilCode = modBusPropertyJToken.Value<string>("WriteSingleCoilCode");
                        string WriteSingleHoldCode = modBusPropertyJToken.Value<string>("WriteSingleHoldCode");

                        // The list order is the order in which the save handler writes the rows
                        // back by index.
                        List<string> valueCodeList = new List<string>()
                        {
                            byte16Order,
                            byte32Order,
                            byte64Order,
                            stringOrder,
                            stringEncode,
                            WriteSingleCoilCode,
                            WriteSingleHoldCode
                        };

                        foreach (DataGridViewRow row in this.dataGridViewProperty.Rows)
                        {
                            // The value is the second cell; a row whose second cell is not a combo
                            // keeps no value.
                            DataGridViewComboBoxCell cell = row.Cells[1] as DataGridViewComboBoxCell;
                            if (cell != null)
                            {
                                // Property rows are matched to values by position only. Row 0
                                // takes Byte16Order and row 6 takes WriteSingleHoldCode, so
                                // GetPropertyList must return the properties in this same order.
                                // The cell holds what its list gives for the stored code (its name
                                // under Mono, read back through ChosenValue).
                                cell.Value = cell.ValueFor(valueCodeList[row.Index]);
                            }
                        }
                    }
                }

                #endregion 显示ModBus属性
            }

            // 添加新行
            this.dataGridView.SuspendLayout();

            // After loading, the last row is the grid's new-row placeholder, because the variables
            // grid keeps AllowUserToAddRows at its default. These steps pre-fill it so that the
            // user starts from the first register type, its third IO type, BOOL and address 0.
            DataGridViewRow newRow = this.dataGridView.Rows[this.dataGridView.RowCount - 1];
            DataGridViewComboBoxCell cell1 = newRow.Cells[1] as DataGridViewComboBoxCell;
            if (cell1 != null)
            {
                if (registerJArray != null && registerJArray.Count > 0)
                {
                    JToken firstRegisterToken = registerJArray[0];
                    string firstRegisterValue = firstRegisterToken.Value<string>("Value");
                    // The default register is the first entry of the list the server returned.
                    cell1.Value = firstRegisterValue;
                }
            }

            DataGridViewComboBoxCell cell2 = newRow.Cells[2] as DataGridViewComboBoxCell;
            // Under Mono the new-row placeholder keeps no value set on it here.
            if (cell2 != null && cell1?.Value != null)
            {
                // The key is the register value just set, so the IO type list matches the first
                // register type.
                JArray register_IOType_valueJArray = register_IOTypeDict[cell1.Value.ToString()];

                DataTable tempIOTypeDT = new DataTable();
                tempIOTypeDT.Columns.Add("Name");
                tempIOTypeDT.Columns.Add("Value");
                if (register_IOType_valueJArray != null && register_IOType_valueJArray.Count > 0)
                {
                    foreach (JToken dictJToken in register_IOType_valueJArray)
                    {
                        string name = dictJToken.Value<string>("Name");
                        string value = dictJToken.Value<string>("Value");

                        DataRow newIOTypeDR = tempIOTypeDT.NewRow();
                        newIOTypeDR["Name"] = name;
                        newIOTypeDR["Value"] = value;
                        tempIOTypeDT.Rows.Add(newIOTypeDR);
                    }

                    cell2.ValueMember = "Value";
                    cell2.DisplayMember = "Name";
                    cell2.DataSource = tempIOTypeDT;
                    // The default IO type is the entry at index 2 of this register's IO types, so
                    // the first register type needs at least three of them. UserAddedRow and the
                    // register cascade take the last entry instead.
                    JToken jToken_Input = register_IOType_valueJArray[2];
                    string strValue_Input = jToken_Input.Value<string>("Value");
                    cell2.Value = strValue_Input;
                }
            }

            DataGridViewComboBoxCell cell3 = newRow.Cells[3] as DataGridViewComboBoxCell;
            if (cell3 != null)
            {
                // Only "BOOL" is added, as a plain item, so the placeholder offers no other data
                // type until a register or IO type change reloads the list.
                cell3.Items.Add("BOOL");
                cell3.Value = "BOOL";
            }

            DataGridViewCell cell4 = newRow.Cells[4];
            if (cell4 != null)
            {
                // The placeholder starts at address "0" instead of a fetched range minimum;
                // UserAddedRow sets the minimum once the row is used.
                cell4.Value = "0";
            }

            // Layout resumes before the flag drops, so the pre-filled values above raise no
            // cascade.
            this.dataGridView.ResumeLayout(true);
            this.ShieldEvent = false;
        }

        public void CloseUI()
        {
            // The save worker checks ServerClient before reloading, so releasing it here keeps a
            // form that closed during a save from rendering again. Any handler that uses the
            // client or the language helper after this point has neither.
            this.ServerClient = null;
            this.LanguageHelper = null;

            // The name buffer is emptied and dropped along with them.
            if (this.VariableNameCheckBuffer != null)
            {
                if (this.VariableNameCheckBuffer.Count > 0)
                {
                    this.VariableNameCheckBuffer.Clear();
                }
                this.VariableNameCheckBuffer = null;
            }
        }

        #region ——构造函数——

        public ModBusSlaveVariableListPageForm()
        {
            // Set around InitializeComponent so that events the designer code raises while it
            // builds the grids reach the handlers with the guard on and are ignored.
            this.ShieldEvent = true;

            InitializeComponent();
            // The form's own binding context, made before any edit: under Mono the first combo cell
            // edited would otherwise make it on binding its list and commit "System.Data.DataRowView".
            BindingContext = new BindingContext();
            // The value a cell holds when editing starts is kept, so that CellValueChanged can
            // tell a combo closed without a new pick apart from a real change.
            dataGridView.CellBeginEdit += (sender, e) => ValueBeforeEdit = dataGridView[e.ColumnIndex, e.RowIndex].Value;

            this.ShieldEvent = false;

            // Created after the components; CheckVariableList clears it and refills it on each
            // save.
            this.VariableNameCheckBuffer = new List<string>();
        }

        #endregion

        #region ——定义——

        /// <summary>
        /// 检查变量列表
        /// </summary>
        /// <param name="param"></param>
        /// <param name="variableJArray"></param>
        /// <returns></returns>
        private bool CheckVariableList(string param, out JArray variableJArray)
        {
            // Cleared first so that duplicate names are judged only within this save.
            // CheckVariable adds each name it accepts.
            this.VariableNameCheckBuffer.Clear();

            variableJArray = null;

            bool result = true;

            // Count includes the new-row placeholder, so one row means nothing to save. In that
            // case variableJArray stays null, the result is true, and saveBtn_Click sends ParentId
            // without a VariableList.
            if (this.dataGridView.Rows.Count > 1)
            {
                variableJArray = new JArray();

                foreach (DataGridViewRow row in this.dataGridView.Rows)
                {
                    // The placeholder is skipped; it is still in Rows even when the user has not
                    // typed into it.
                    if (!row.IsNewRow)
                    {
                        // Rows are checked from top to bottom, and the first failing row stops the
                        // loop with false. Only that row's warning is shown and nothing is sent.
                        JToken variableJToken = this.CheckVariable(param, row);
                        if (variableJToken != null)
                        {
                            variableJArray.Add(variableJToken);
                        }
                        else
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }

            // On false, variableJArray holds the rows that passed before the failure, but the
            // caller does not use it.
            return result;
        }

        /// <summary>
        /// 检查变量
        /// </summary>
        /// <param name="param"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private JToken CheckVariable(string param, DataGridViewRow row)
        {
            #region ——提示消息——

            // All messages are translated up front, even though at most one is shown for a row.
            string nameNULL = this.LanguageHelper.Translate("${P500.GUI.Slave.ModBus.Variable.NameNULL}");
            string nameRepeat = this.LanguageHelper.Translate("${P500.GUI.Slave.ModBus.Variable.NameRepeat}");
            string nameTooLong = this.LanguageHelper.Translate("${P500.GUI.Slave.ModBus.Variable.NameIsTooLong}");
            string codeNULL = this.LanguageHelper.Translate("${P500.GUI.Slave.ModBus.Variable.CodeNULL}");
            string dataTypeNULL = this.LanguageHelper.Translate("${P500.GUI.Slave.ModBus.Variable.DataTypeNULL}");
            string addrOffsetNULL = this.LanguageHelper.Translate("${P500.GUI.Slave.ModBus.Variable.AddrOffsetNULL}");

            string warning = this.LanguageHelper.Translate("${P500.MessageType.Warning}");

            #endregion 提示消息

            // Stays null on every failure path. The method returns a token only from inside the
            // last else branch.
            JToken variableJToken = null;

            string messageStr = null; // 返回值

            #region 获取值

            // 名称
            string name = null;
            // Cells are read by index, so a row whose columns are reordered or missing yields
            // nulls that fail the checks below.
            DataGridViewCell nameCell = row.Cells[0]; // the name and address columns hold filtered text cells, no text box cells
            if (nameCell != null)
            {
                name = nameCell.Value as string;
            }

            JToken codeJToken = null;
            JToken addressJToken = null;

            // 寄存器类型
            string registerValue = null;
            DataGridViewComboBoxCell registerCell = row.Cells[1] as DataGridViewComboBoxCell;
            if (registerCell != null)
            {
                // Values are read with as string, so a cell whose value is not a string counts as
                // empty here.
                registerValue = registerCell.Value as string;
            }

            // IO类型
            string ioTypeValue = null;
            DataGridViewComboBoxCell ioTypeCell = row.Cells[2] as DataGridViewComboBoxCell;
            if (ioTypeCell != null)
            {
                ioTypeValue = ioTypeCell.Value as string;
            }

            // Filled only by the function code lookup below, never from a cell.
            string funcCodeValue = null;

            // 数据类型
            string dataTypeValue = null;
            DataGridViewComboBoxCell dataTypeCell = row.Cells[3] as DataGridViewComboBoxCell;
            if (dataTypeCell != null)
            {
                dataTypeValue = dataTypeCell.Value as string;
            }

            // 地址
            string addressValue = null;
            DataGridViewCell addressCell = row.Cells[4];
            if (addressCell != null)
            {
                addressValue = addressCell.Value as string;
            }

            // OPC
            bool OPCValue = false;
            // A check box cell that has never been set has a null value, which counts as false.
            DataGridViewCheckBoxCell OPCCell = row.Cells[5] as DataGridViewCheckBoxCell;
            if (OPCCell != null)
            {
                if (OPCCell.Value != null)
                {
                    OPCValue = (bool)OPCCell.Value;
                }
            }

            // 描述
            string descriptionValue = null;
            DataGridViewTextBoxCell descriptionCell = row.Cells[6] as DataGridViewTextBoxCell;
            if (descriptionCell != null)
            {
                descriptionValue = descriptionCell.Value as string;
            }

            #endregion 获取值

            #region 是否为空检查

            // Checks run in this order: empty name, a name already accepted earlier in this save,
            // a name over 26 characters, then function code, data type and address. The first one
            // that fails picks the message. Example: two rows named "Pump" pass on the first and
            // fail on the second as repeated.
            if (string.IsNullOrEmpty(name))
            {
                messageStr = nameNULL;
            }
            else if (this.VariableNameCheckBuffer.Contains(name))
            {
                messageStr = nameRepeat;
            }
            else if (name.Length > 26)
            {
                // The nameTooLong text takes the name as {0} and the limit 26 as {1}.
                messageStr = string.Format(nameTooLong, name, 26);
            }
            else
            {
                log.Debug("调用配置模块获取功能码");
                JToken jToken = new JObject();
                jToken["RegisterType"] = registerValue;
                jToken["IOType"] = ioTypeValue;
                // The function code comes from the server for the register type and IO type pair.
                // An empty or failed answer stops the row with codeNULL.
                ServerClient.CreateRequest("/FunctionCodeNew/GetCodeByRegisterTypeAndIOType", jToken)
                    .Success((codeObject) =>
                    {
                        log.Debug("配置模块成功获取功能码");
                        codeJToken = codeObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取功能码");
                    })
                    .Request();

                if (codeJToken != null)
                {
                    funcCodeValue = codeJToken.Value<string>("Value");
                }

                // The data type and address checks run only after a function code is found, so a
                // missing code hides any other empty field.
                if (string.IsNullOrEmpty(funcCodeValue))
                {
                    messageStr = codeNULL;
                }
                else if (string.IsNullOrEmpty(dataTypeValue))
                {
                    messageStr = dataTypeNULL;
                }
                else if (string.IsNullOrEmpty(addressValue))
                {
                    messageStr = addrOffsetNULL;
                }
                else
                {
                    // 获取合法的地址
                    log.Debug("调用配置模块获取合法的地址");
                    // Check gets the same address type, data type and function code that GetRange
                    // uses, plus the address as shown in the cell.
                    JToken checkParam = new JObject();
                    checkParam["AddrType"] = AddrType;
                    checkParam["DataType"] = dataTypeValue;
                    checkParam["FuncCode"] = funcCodeValue;
                    checkParam["Address"] = addressValue;
                    ServerClient.CreateRequest("/ModBus/AddressCheck/Check", checkParam)
                        .Success((addressObject) =>
                        {
                            log.Debug("配置模块成功获取合法的地址");
                            addressJToken = addressObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取合法的地址");
                        })
                        .Request();

                    // 构建JToken
                    variableJToken = row.Tag as JToken;
                    if (variableJToken == null)
                    {
                        variableJToken = new JObject();
                        variableJToken["ParentId"] = param;
                    }

                    variableJToken["Name"] = name;
                    variableJToken["DataType"] = dataTypeValue;
                    // The storage area stores the function code found above, which RenderUI maps
                    // back to a register type on the next load.
                    variableJToken["ModBusStorageArea"] = funcCodeValue; // 存储区
                    // The IO type is taken from the function code answer, not from the IO type
                    // cell.
                    variableJToken["IOType"] = codeJToken.Value<string>("IOType");
                    // Only a Check answer with Result true writes AddrOffset, and it writes the
                    // returned "Address". Otherwise an existing row keeps its earlier offset and a
                    // new row sends none.
                    if (addressJToken != null)
                    {
                        bool result = addressJToken.Value<bool>("Result");
                        if (result)
                        {
                            variableJToken["AddrOffset"] = addressJToken.Value<int>("Address");
                        }
                    }
                    variableJToken["OPC"] = OPCValue;
                    // An empty description goes as "" (its column is NOT NULL); the service gives the variable its parent's text.
                    variableJToken["Description"] = descriptionValue ?? "";

                    // Recorded only once the row has passed, so a later row with the same name
                    // fails as repeated.
                    VariableNameCheckBuffer.Add(name);

                    return variableJToken;
                }
            }

            #endregion 是否为空检查

            // Each failure branch sets messageStr, so every null return comes with a warning box
            // owned by this form.
            if (!string.IsNullOrEmpty(messageStr))
            {
                MessageBox.Show(this, messageStr, warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return null;
        }

        /// <summary>
        /// 执行加载界面事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModBusVariableListPageForm_Load(object sender, EventArgs e)
        {
            // Rendering on Load means Tag must already hold the device token before the form is
            // shown. Without it, only the register types and the placeholder defaults load.
            RenderUI();
        }

        /// <summary>
        /// 窗体关闭时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModBusSlaveVariableListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on any close, including the cancel button and the window's own close; the
            // handler does not cancel it.
            CloseUI();
        }

        /// <summary>
        /// 执行RowPostPaint事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Both grids are wired to this handler, and sender picks the grid whose row header
            // width bounds the number.
            DataGridView dataGridView = sender as DataGridView;

            // Row indexes start at 0, so the first row is numbered "1".
            string rowIdx = (e.RowIndex + 1).ToString();

            //按照格式绘制序号，这里要主要符合格式 已是准备好的格式
            StringFormat centerFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            //获取行头的高度
            Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);

            // The number is drawn centred in the row header area with the form's font, after the
            // row itself has been painted.
            e.Graphics.DrawString(
                rowIdx
                , this.Font
                , SystemBrushes.ControlText
                , headerBounds
                , centerFormat);
        }

        /// <summary>
        /// 执行CellValueChanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The flag keeps this handler out while RenderUI, UserAddedRow, the button handlers or
            // its own writes below change cells, each of which raises CellValueChanged again.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                // The handler reads cells only from the variables grid; the property grid is not
                // wired to it.
                DataGridViewRow row = this.dataGridView.Rows[e.RowIndex];
                // Under Mono a combo box cell keeps the name it shows rather than its value member: store the value.
                DataGridViewCell changedCell = row.Cells[e.ColumnIndex];
                object chosenValue = changedCell.ChosenValue();
                // The cell is rewritten only when the chosen value is a different object. That
                // write raises CellValueChanged again, which the raised flag ignores.
                if (!ReferenceEquals(chosenValue, changedCell.Value)) changedCell.Value = chosenValue;
                // A list left without a pick (Escape, a click elsewhere) commits the item it shows: the value the cell held
                // before its edit leaves a row that has its IO type as it is (a new row's first pick still fills it).
                if (dataGridView.IsCurrentCellInEditMode && Equals(chosenValue, ValueBeforeEdit) && !string.IsNullOrEmpty(row.Cells[2].Value as string)) goto endPoint;

                // The register cell drives every lookup below, so a row with no register value
                // gets no update.
                DataGridViewComboBoxCell functionCodeCell = row.Cells[1] as DataGridViewComboBoxCell;
                if (functionCodeCell == null)
                {
                    goto endPoint;
                }

                string registerType = functionCodeCell.Value as string;
                if (string.IsNullOrEmpty(registerType))
                {
                    goto endPoint;
                }

                // A register change (column 1) rebuilds the IO type, data type and address cells.
                // An IO type change (column 2) rebuilds the data type and address. An address edit
                // (column 4) is checked. Edits to other columns make only the function code
                // request and change nothing.
                if (e.ColumnIndex == 1)
                {
                    #region 更新IO类型

                    DataTable tmpIOTypeDT = new DataTable();
                    tmpIOTypeDT.Columns.Add("Name");
                    tmpIOTypeDT.Columns.Add("Value");

                    // The register value from the combo must be a key loaded by RenderUI.
                    JArray register_IOType_valueJArray = register_IOTypeDict[functionCodeCell.Value.ToString()];
                    if (register_IOType_valueJArray != null && register_IOType_valueJArray.Count > 0)
                    {
                        foreach (JToken dictJToken in register_IOType_valueJArray)
                        {
                            string name = dictJToken.Value<string>("Name");
                            string value = dictJToken.Value<string>("Value");

                            DataRow newIOTypeDR = tmpIOTypeDT.NewRow();
                            newIOTypeDR["Name"] = name;
                            newIOTypeDR["Value"] = value;
                            tmpIOTypeDT.Rows.Add(newIOTypeDR);
                        }
                    }

                    // The IO type list is built before the cell is checked, so a row without a
                    // combo here stops after that work.
                    DataGridViewComboBoxCell ioTypeCell = row.Cells[2] as DataGridViewComboBoxCell;
                    if (ioTypeCell == null)
                    {
                        goto endPoint;
                    }

                    ioTypeCell.ValueMember = "Value";
                    ioTypeCell.DisplayMember = "Name";
                    ioTypeCell.DataSource = tmpIOTypeDT;
                    // After a register change, the IO type becomes the last entry of the new
                    // register's list.
                    ioTypeCell.Value = register_IOType_valueJArray[register_IOType_valueJArray.Count - 1].Value<string>("Value");

                    // funcCode here holds the IO type value just set, which the next request sends
                    // as "IOType".
                    string funcCode = ioTypeCell.Value as string;
                    if (string.IsNullOrEmpty(funcCode))
                    {
                        goto endPoint;
                    }

                    #endregion 更新IO类型

                    #region 更新数据类型

                    log.Debug("调用配置模块获取功能码");
                    JToken codeJToken = null;
                    JToken funcCodeParam = new JObject();
                    funcCodeParam["RegisterType"] = registerType;
                    funcCodeParam["IOType"] = funcCode;
                    ServerClient.CreateRequest("/FunctionCodeNew/GetCodeByRegisterTypeAndIOType", funcCodeParam)
                        .Success((codeObject) =>
                        {
                            log.Debug("配置模块成功获取功能码");
                            codeJToken = codeObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取功能码");
                        })
                        .Request();

                    // Without a function code the data type list and address stay as they were,
                    // even though the IO type list has changed.
                    if (codeJToken == null)
                    {
                        goto endPoint;
                    }

                    // The function code, not the register type, selects the data type list.
                    string funcCodeValue = codeJToken.Value<string>("Value");
                    if (string.IsNullOrEmpty(funcCodeValue))
                    {
                        goto endPoint;
                    }

                    // 查询数据类型列表
                    log.Debug("调用配置模块获取数据类型列表");
                    JArray dataTypeJArray = null;
                    ServerClient.CreateRequest("/ModBus/DataType/GetDataTypeList", funcCodeValue)
                        .Success((dataTypeListObject) =>
                        {
                            log.Debug("配置模块成功获取数据类型列表");
                            dataTypeJArray = dataTypeListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取数据类型列表");
                        })
                        .Request();

                    if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                    {
                        DataGridViewComboBoxCell dataTypeCell = row.Cells[3] as DataGridViewComboBoxCell;
                        if (dataTypeCell != null)
                        {
                            // Old items are cleared before the new names are added, then the first
                            // data type is chosen.
                            dataTypeCell.Items.Clear();

                            foreach (JToken dataTypeJToken in dataTypeJArray)
                            {
                                string strValue = dataTypeJToken.Value<string>("Name");

                                dataTypeCell.Items.Add(strValue);
                            }

                            dataTypeCell.Value = dataTypeJArray[0].Value<string>("Name");
                        }
                    }

                    #endregion 更新数据类型

                    #region 更新地址
                    // The data type read back here is the one just chosen, or the old one if the
                    // data type list request failed.
                    string dataTypeValue = null;
                    DataGridViewComboBoxCell dataTypeCell2 = row.Cells[3] as DataGridViewComboBoxCell;
                    if (dataTypeCell2 == null)
                    {
                        goto endPoint;
                    }
                    dataTypeValue = dataTypeCell2.Value as string;

                    // A row from the server keeps its stored offset: address = stored AddrOffset +
                    // MinValue, so offset "5" with minimum 100 gives "105". A new or imported row
                    // has no Tag and gets MinValue alone.
                    var variableJToken2 = row.Tag as JToken;

                    int minValue = 0;

                    log.Debug("调用配置模块获取地址范围");
                    JToken addressRangeJToken = null;
                    JToken funcCode2Param = new JObject();
                    funcCode2Param["AddrType"] = this.AddrType;
                    funcCode2Param["DataType"] = dataTypeValue;
                    funcCode2Param["FuncCode"] = funcCodeValue;
                    ServerClient.CreateRequest("/ModBus/AddressCheck/GetRange", funcCode2Param)
                        .Success((addressObject) =>
                        {
                            log.Debug("配置模块成功获取地址范围");
                            addressRangeJToken = addressObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取地址范围");
                        })
                        .Request();

                    // A failed range request leaves the minimum at 0.
                    if (addressRangeJToken != null)
                    {
                        minValue = addressRangeJToken.Value<int>("MinValue");
                    }

                    // The offset used is the one the row was loaded with, not the one shown, so an
                    // address typed earlier in this session is replaced.
                    if (variableJToken2 != null)
                    {
                        string addrOffsetValue = variableJToken2.Value<string>("AddrOffset");
                        int addrOffsetInt = 0;
                        if ((addrOffsetValue != null) && (addrOffsetValue.Length > 0))
                        {
                            addrOffsetInt = int.Parse(addrOffsetValue);
                        }

                        addrOffsetInt = addrOffsetInt + minValue;

                        DataGridViewCell addressCell = row.Cells[4];
                        if (addressCell != null)
                        {
                            addressCell.Value = addrOffsetInt.ToString();
                        }
                    }
                    else
                    {
                        DataGridViewCell addressCell = row.Cells[4];
                        if (addressCell != null)
                        {
                            addressCell.Value = minValue.ToString();
                        }
                    }
                    #endregion 更新地址
                }
                else
                {
                    #region 获取配置模块所需的参数

                    DataGridViewComboBoxCell ioTypeCell2 = row.Cells[2] as DataGridViewComboBoxCell;
                    if (ioTypeCell2 == null)
                    {
                        goto endPoint;
                    }

                    // An IO type edit and an address edit both need the current IO type; without
                    // one, nothing else happens.
                    string ioTypeValue = ioTypeCell2.Value as string;
                    if (string.IsNullOrEmpty(ioTypeValue))
                    {
                        goto endPoint;
                    }

                    log.Debug("调用配置模块获取功能码");
                    JToken codeJToken = null;
                    JToken funcCodeParam = new JObject();
                    funcCodeParam["RegisterType"] = registerType;
                    funcCodeParam["IOType"] = ioTypeValue;
                    ServerClient.CreateRequest("/FunctionCodeNew/GetCodeByRegisterTypeAndIOType", funcCodeParam)
                        .Success((codeObject) =>
                        {
                            log.Debug("配置模块成功获取功能码");
                            codeJToken = codeObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取功能码");
                        })
                        .Request();

                    // The function code lookup here serves both the data type list for column 2
                    // and the address check for column 4.
                    if (codeJToken == null)
                    {
                        goto endPoint;
                    }

                    string funcCodeValue = codeJToken.Value<string>("Value");
                    if (string.IsNullOrEmpty(funcCodeValue))
                    {
                        goto endPoint;
                    }

                    #endregion 获取配置模块所需的参数

                    if (e.ColumnIndex == 2)
                    {
                        #region 获取数据类型并显示

                        log.Debug("调用配置模块获取数据类型列表");
                        JArray dataTypeJArray = null;
                        ServerClient.CreateRequest("/ModBus/DataType/GetDataTypeList", funcCodeValue)
                            .Success((dataTypeListObject) =>
                            {
                                log.Debug("配置模块成功获取数据类型列表");
                                dataTypeJArray = dataTypeListObject as JArray;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "配置模块未能成功获取数据类型列表");
                            })
                            .Request();

                        // As in the register branch, the list is replaced and its first entry is
                        // chosen, so an IO type change resets the data type.
                        if ((dataTypeJArray != null) && (dataTypeJArray.Count > 0))
                        {
                            DataGridViewComboBoxCell dataTypeCell = row.Cells[3] as DataGridViewComboBoxCell;
                            if (dataTypeCell != null)
                            {
                                dataTypeCell.Items.Clear();

                                foreach (JToken dataTypeJToken in dataTypeJArray)
                                {
                                    string strValue = dataTypeJToken.Value<string>("Name");

                                    dataTypeCell.Items.Add(strValue);
                                }

                                dataTypeCell.Value = dataTypeJArray[0].Value<string>("Name");
                            }
                        }

                        #endregion 获取数据类型并显示

                        #region 更新地址
                        // This branch tolerates a missing data type cell and sends a null data
                        // type to GetRange.
                        string dataTypeValue = null;
                        DataGridViewComboBoxCell dataTypeCell2 = row.Cells[3] as DataGridViewComboBoxCell;
                        if (dataTypeCell2 != null)
                        {
                            dataTypeValue = dataTypeCell2.Value as string;
                        }

                        // Same address rule as the register branch: the stored offset plus the
                        // minimum for server rows, and the minimum alone otherwise.
                        var variableJToken = row.Tag as JToken;

                        int minValue = 0;

                        log.Debug("调用配置模块获取地址范围");
                        JToken addressRangeJToken = null;
                        JToken funcCodeParam2 = new JObject();
                        funcCodeParam2["AddrType"] = this.AddrType;
                        funcCodeParam2["DataType"] = dataTypeValue;
                        funcCodeParam2["FuncCode"] = funcCodeValue;
                        ServerClient.CreateRequest("/ModBus/AddressCheck/GetRange", funcCodeParam2)
                            .Success((addressObject) =>
                            {
                                log.Debug("配置模块成功获取地址范围");
                                addressRangeJToken = addressObject as JToken;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "配置模块未能成功获取地址范围");
                            })
                            .Request();

                        if (addressRangeJToken != null)
                        {
                            minValue = addressRangeJToken.Value<int>("MinValue");
                        }

                        if (variableJToken != null)
                        {
                            string addrOffsetValue = variableJToken.Value<string>("AddrOffset");
                            int addrOffsetInt = 0;
                            if ((addrOffsetValue != null) && (addrOffsetValue.Length > 0))
                            {
                                addrOffsetInt = int.Parse(addrOffsetValue);
                            }

                            addrOffsetInt = addrOffsetInt + minValue;

                            DataGridViewCell addressCell = row.Cells[4];
                            if (addressCell != null)
                            {
                                addressCell.Value = addrOffsetInt.ToString();
                            }
                        }
                        else
                        {
                            DataGridViewCell addressCell = row.Cells[4];
                            if (addressCell != null)
                            {
                                addressCell.Value = minValue.ToString();
                            }
                        }
                        #endregion 更新地址
                    }
                    else if (e.ColumnIndex == 4)
                    {
                        #region 获取合法的地址并显示

                        DataGridViewCell addressCell = row.Cells[4];

                        if (addressCell != null)
                        {
                            string dataTypeValue = null;

                            // The data type is read from the cell as it stands; an address edit
                            // does not reload it.
                            DataGridViewComboBoxCell dataTypeCell = row.Cells[3] as DataGridViewComboBoxCell;
                            if (dataTypeCell != null)
                            {
                                dataTypeValue = dataTypeCell.Value as string;
                            }

                            // The address is sent as typed, together with the data type and
                            // function code, to Check.
                            string addressValue = addressCell.Value as string;

                            // 获取合法的地址
                            log.Debug("调用配置模块获取合法的地址");
                            JToken addressJToken = null;
                            JToken addressParam = new JObject();
                            addressParam["AddrType"] = this.AddrType;
                            addressParam["DataType"] = dataTypeValue;
                            addressParam["FuncCode"] = funcCodeValue;
                            addressParam["Address"] = addressValue;
                            ServerClient.CreateRequest("/ModBus/AddressCheck/Check", addressParam)
                                .Success((addressObject) =>
                                {
                                    log.Debug("配置模块成功获取合法的地址");
                                    addressJToken = addressObject as JToken;
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "配置模块未能成功获取合法的地址");
                                })
                                .Request();

                            if (addressJToken != null)
                            {
                                // 检查是否合法
                                bool result = addressJToken.Value<bool>("Result");
                                // When Result is true and the returned DisplayAddress differs, the
                                // cell is overwritten with it. An address with Result false is
                                // left as typed, and on save it writes no offset.
                                if (result)
                                {
                                    string displayAddress = addressJToken.Value<string>("DisplayAddress");
                                    if (addressValue != displayAddress)
                                    {
                                        // 如果不相同，则表示自动修正了地址，则显示
                                        addressCell.Value = displayAddress;
                                    }
                                }
                            }
                        }
                        #endregion 获取合法的地址并显示
                    }
                }
            // Every exit after the flag is raised comes here through goto, so each of those paths
            // clears the flag.
            endPoint:

                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// 执行确认按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            // Without a device token in Tag the button does nothing.
            JToken jToken = this.Tag as JToken;
            if (jToken != null)
            {
                string param = jToken.Value<string>("Id");

                JArray variableJArray;
                // Nothing is sent when any row fails its check; the user sees the warning for the
                // first bad row.
                if (this.CheckVariableList(param, out variableJArray))
                {
                    JToken updateVariableParam = new JObject();
                    updateVariableParam["ParentId"] = param;
                    // With no saved rows, no VariableList key is sent, only ParentId.
                    if (variableJArray != null && variableJArray.Count > 0)
                    {
                        updateVariableParam["VariableList"] = variableJArray;
                    }

                    // The analysis and update requests run on a worker thread. Only RenderUI is
                    // marshalled back to the UI thread. The client and helper are read here, as
                    // closing the form lets go of them.
                    IEventServerClient serverClient = ServerClient;
                    ILanguageHelper languageHelper = LanguageHelper;
                    // The request work runs off the UI thread. The token, parameters and copied
                    // references are captured by the lambda.
                    Thread thread = new Thread(() =>
                    {
                        #region 分析添加的ModBus变量

                        JToken _analysisResultJToken = null;
                        log.Debug("调用业务模块分析将要添加的ModBus变量");
                        serverClient.CreateRequest("/Actuator/ModBus/AnalyseAddVariable", updateVariableParam)
                            .Success((analysisResultObject) =>
                            {
                                log.Debug("业务模块成功分析将要添加的ModBus变量");
                                _analysisResultJToken = analysisResultObject as JToken;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "业务模块未能成功分析将要添加的ModBus变量");
                            })
                            .Request();

                        // If the analysis request fails, nothing is updated and the grid is not
                        // reloaded.
                        if (_analysisResultJToken != null)
                        {
                            bool hasVariable = _analysisResultJToken.Value<bool>("HasVariable");
                            // HasVariable true stops the save: the update request is not made, and
                            // a message appears only when the analysis lists clashing names.
                            if (hasVariable)
                            {
                                string warning = languageHelper.Translate("${P500.MessageType.Warning}");
                                string tips = languageHelper.Translate("${P500.GUI.ModBus.AnalyseAddModBusVariableListWarning}");

                                Dictionary<string, string> sameNameDict = new Dictionary<string, string>();
                                // SameName entries are dictionary keys, so they must be distinct
                                // within one analysis answer.
                                JArray sameJArray = _analysisResultJToken.Value<JArray>("SameVariableList");
                                if ((sameJArray != null) && (sameJArray.Count > 0))
                                {
                                    foreach (JToken sameJToken in sameJArray)
                                    {
                                        string sameName = sameJToken.Value<string>("SameName");
                                        string originalName = sameJToken.Value<string>("OriginalName");
                                        sameNameDict.Add(sameName, originalName);
                                    }
                                }

                                // Example: clashes A→a and B→b give "A,B" and "a,b" as {0} and
                                // {1}, with the trailing comma of each list removed. The box is
                                // shown from the worker thread without an owner form.
                                if (sameNameDict.Count > 0)
                                {
                                    StringBuilder sb = new StringBuilder();
                                    StringBuilder sb2 = new StringBuilder();
                                    foreach (KeyValuePair<string, string> kvp in sameNameDict)
                                    {
                                        sb.Append(kvp.Key);
                                        sb2.Append(kvp.Value);
                                        sb.Append(",");
                                        sb2.Append(",");
                                    }
                                    sb.Remove(sb.Length - 1, 1);
                                    sb2.Remove(sb2.Length - 1, 1);

                                    string messageStr = string.Format(tips, sb.ToString(), sb2.ToString());

                                    MessageBox.Show(messageStr, warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            else
                            {
                                log.Debug("调用业务模块修改变量列表");
                                // 041 opens this form for a COM port's Modbus RTU device too (Brand "Modbus"): unless a subclass names its own route, its variables go through that device's actuator.
                                serverClient.CreateRequest(UpdateVariableListUri ?? (jToken.Value<string>("Brand") == "Modbus" ? "/Actuator/P500PLC/ModbusRTU/UpdateVariableList" : "/Actuator/Slave/Modbus/UpdateVariableList"), updateVariableParam)
                                    .Success((_) =>
                                    {
                                        log.Debug("业务模块成功修改变量列表");
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "业务模块未能成功修改变量列表");
                                    })
                                    .Request();

                                // The grid is reloaded from the server whether or not the update
                                // succeeded, unless the form has been closed meanwhile.
                                this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    // ServerClient is null only after CloseUI, so this check is
                                    // what keeps a closed form from rendering again.
                                    if (ServerClient != null)
                                    {
                                        this.RenderUI();
                                    }
                                }));
                            }
                        }
                        #endregion 分析添加的ModBus变量
                    });

                    // The thread starts and the handler returns at once; the form stays usable
                    // while the requests run.
                    thread.Start();
                }
            }
        }

        /// <summary>
        /// 执行取消按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closing leads through FormClosing to CloseUI, and unsaved grid edits are dropped.
            this.Close();
        }

        /// <summary>
        /// 执行UserAddedRow事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            // Mono raises this for the new-row placeholder when the grid's handle is made, before RenderUI has the register types.
            if (!this.ShieldEvent && register_IOTypeDict != null)
            {
                // The row's default cells are set below with the flag up, so they raise no
                // cascade.
                this.ShieldEvent = true;

                DataGridViewRow row = e.Row;
                if (row != null)
                {
                    DataTable registerDT = new DataTable();
                    registerDT.Columns.Add("Name");
                    registerDT.Columns.Add("Value");

                    string registerName = null;
                    string registerValue = null;

                    // 查询寄存器类型列表
                    log.Debug("调用配置模块获取寄存器类型列表");
                    JArray registerJArray = null;
                    // The register list is fetched again here rather than reused from RenderUI.
                    ServerClient.CreateRequest("/FunctionCodeNew/GetRegisterList", null)
                        .Success((registerListObject) =>
                        {
                            log.Debug("配置模块成功获取寄存器类型列表");
                            registerJArray = registerListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取寄存器类型列表");
                        })
                        .Request();

                    // With no register types, registerValue stays null and the register cell ends
                    // up with no value.
                    if ((registerJArray != null) && (registerJArray.Count > 0))
                    {
                        foreach (JToken registerJToken in registerJArray)
                        {
                            DataRow newDR = registerDT.NewRow();

                            string name = registerJToken.Value<string>("Name");
                            string value = registerJToken.Value<string>("Value");

                            newDR["Name"] = name;
                            newDR["Value"] = value;
                            registerDT.Rows.Add(newDR);
                        }

                        JToken firstRegisterToken = registerJArray[0];
                        registerName = firstRegisterToken.Value<string>("Name");
                        registerValue = firstRegisterToken.Value<string>("Value");
                    }

                    DataGridViewComboBoxCell functionCodeCell = row.Cells[1] as DataGridViewComboBoxCell;
                    if (functionCodeCell != null)
                    {
                        // The value is cleared before the data source is replaced, then set to the
                        // first register's Value.
                        functionCodeCell.Value = null;
                        functionCodeCell.ValueMember = "Value";
                        functionCodeCell.DisplayMember = "Name";
                        functionCodeCell.DataSource = registerDT;
                        functionCodeCell.Value = registerValue;
                    }

                    DataGridViewComboBoxCell ioTypeCell = row.Cells[2] as DataGridViewComboBoxCell;
                    // The IO type list is built only when a register value was set.
                    if (ioTypeCell != null && functionCodeCell?.Value != null)
                    {
                        JArray register_IOType_valueJArray = register_IOTypeDict[functionCodeCell.Value.ToString()];

                        DataTable tempIOTypeDT = new DataTable();
                        tempIOTypeDT.Columns.Add("Name");
                        tempIOTypeDT.Columns.Add("Value");

                        if (register_IOType_valueJArray != null && register_IOType_valueJArray.Count > 0)
                        {
                            foreach (JToken dictJToken in register_IOType_valueJArray)
                            {
                                string name = dictJToken.Value<string>("Name");
                                string value = dictJToken.Value<string>("Value");

                                DataRow newIOTypeDR = tempIOTypeDT.NewRow();
                                newIOTypeDR["Name"] = name;
                                newIOTypeDR["Value"] = value;
                                tempIOTypeDT.Rows.Add(newIOTypeDR);
                            }

                            ioTypeCell.ValueMember = "Value";
                            ioTypeCell.DisplayMember = "Name";
                            ioTypeCell.DataSource = tempIOTypeDT;

                            // The new row's IO type defaults to the last entry of the first
                            // register's list, unlike the placeholder filled by RenderUI, which
                            // takes index 2.
                            ioTypeCell.Value = register_IOType_valueJArray[register_IOType_valueJArray.Count - 1].Value<string>("Value");
                        }
                    }

                    log.Debug("调用配置模块获取功能码");
                    JToken codeJToken = null;
                    JToken funcCodeParam = new JObject();
                    funcCodeParam["RegisterType"] = registerValue;
                    // The IO type is read back from the cell, so it is null when the branch above
                    // set nothing.
                    funcCodeParam["IOType"] = ioTypeCell.Value as string;
                    ServerClient.CreateRequest("/FunctionCodeNew/GetCodeByRegisterTypeAndIOType", funcCodeParam)
                        .Success((codeObject) =>
                        {
                            log.Debug("配置模块成功获取功能码");
                            codeJToken = codeObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取功能码");
                        })
                        .Request();

                    // Without a function code the row keeps its register and IO type, but its data
                    // type and address stay unset.
                    if (codeJToken != null)
                    {
                        string funcCode = codeJToken.Value<string>("Value");
                        if (!string.IsNullOrEmpty(funcCode))
                        {
                            // 查询数据类型列表
                            string firstDataTypeName = null;
                            DataGridViewComboBoxCell dataTypeCell = row.Cells[3] as DataGridViewComboBoxCell;

                            if (dataTypeCell != null)
                            {
                                // The list is added to the cell's existing items without clearing
                                // them first, then the first name is chosen.
                                if ((funcCode != null) && (funcCode.Length > 0))
                                {
                                    log.Debug("调用配置模块获取数据类型列表");
                                    JArray dataTypeJArray = null;
                                    ServerClient.CreateRequest("/ModBus/DataType/GetDataTypeList", funcCode)
                                        .Success((dataTypeListObject) =>
                                        {
                                            log.Debug("配置模块成功获取数据类型列表");
                                            dataTypeJArray = dataTypeListObject as JArray;
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取数据类型列表");
                                        })
                                        .Request();

                                    if ((dataTypeJArray != null) && (dataTypeJArray.Count > 0))
                                    {
                                        foreach (JToken dataTypeJToken in dataTypeJArray)
                                        {
                                            string strValue = dataTypeJToken.Value<string>("Name");

                                            dataTypeCell.Items.Add(strValue);
                                        }

                                        JToken firstDataTypeToken = dataTypeJArray[0];
                                        firstDataTypeName = firstDataTypeToken.Value<string>("Name");
                                        dataTypeCell.Value = firstDataTypeName;
                                    }
                                }
                            }

                            // The address is filled only when both a function code and a first
                            // data type were found.
                            DataGridViewCell addressCell = row.Cells[4];
                            if (addressCell != null)
                            {
                                // 获取地址范围
                                if ((funcCode != null) && (funcCode.Length > 0) && (firstDataTypeName != null) && (firstDataTypeName.Length > 0))
                                {
                                    int minValue = 0;
                                    log.Debug("调用配置模块获取地址范围");
                                    JToken addressRangeJToken = null;
                                    JToken funcCodeParam2 = new JObject();
                                    funcCodeParam2["AddrType"] = this.AddrType;
                                    funcCodeParam2["DataType"] = firstDataTypeName;
                                    funcCodeParam2["FuncCode"] = funcCode;
                                    ServerClient.CreateRequest("/ModBus/AddressCheck/GetRange", funcCodeParam2)
                                        .Success((addressObject) =>
                                        {
                                            log.Debug("配置模块成功获取地址范围");
                                            addressRangeJToken = addressObject as JToken;
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取地址范围");
                                        })
                                        .Request();

                                    if (addressRangeJToken != null)
                                    {
                                        minValue = addressRangeJToken.Value<int>("MinValue");
                                    }

                                    // The new row's address is the range minimum for its first
                                    // data type, or "0" if the range request failed.
                                    addressCell.Value = minValue.ToString();
                                }
                            }
                        }
                    }
                }

                // Cleared inside the outer check, so a call blocked by the flag leaves it
                // untouched.
                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// 执行导入按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Import_Click(object sender, EventArgs e)
        {
            // The flag blocks a second import while the dialogs are open; it does not cover the
            // worker started below.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                string tag = "Import";

                // The file type form is fetched from the session, and its Tag tells it whether it
                // serves import or export.
                ModBusCSVFileTypeForm fileTypeForm = this.AppSession.GetAppBean("ModBusCSVFileTypeForm").GetValue<ModBusCSVFileTypeForm>();
                fileTypeForm.Tag = tag;
                // The dialog is owned by the top form of the GUI stack.
                var dialogResult = fileTypeForm.ShowDialog(this.GUIStack.Peek());
                if (dialogResult == DialogResult.OK)
                {
                    string fileType = fileTypeForm.FileType;
                    if (fileType != null && fileType.Length > 0)
                    {
                        // The open dialog runs only after a non-empty file type was chosen.
                        DialogResult openResult = this.openFileDialog.ShowDialog(this);
                        if (openResult == DialogResult.OK)
                        {
                            string filePath = this.openFileDialog.FileName;
                            if (filePath != null && filePath.Length > 0)
                            {
                                #region 调用异步任务，导入Modbus变量列表

                                log.Debug("调用异步任务模块导入ModBus变量列表");
                                JArray variableJArray = null;
                                JToken importVariableListParam = new JObject();
                                importVariableListParam["FileType"] = fileType;
                                importVariableListParam["FilePath"] = filePath;
                                // The import request and the lookups run off the UI thread. Only
                                // the grid changes are marshalled back with Invoke. The client is
                                // read here, as closing the form lets go of it.
                                IEventServerClient serverClient = ServerClient;
                                // The import request and the register lookup run on the worker;
                                // only the row building is sent back to the UI thread.
                                Thread thread = new Thread(() =>
                                {
                                    serverClient.CreateRequest("/Actuator/ModBus/ImportVariableList", importVariableListParam)
                                        .Success((variableListObject) =>
                                        {
                                            log.Debug("异步任务模块成功导入ModBus变量列表");
                                            variableJArray = variableListObject as JArray;
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "异步任务模块未能成功导入ModBus变量列表");
                                        })
                                        .Request();

                                    // A fresh register table is built for the imported rows'
                                    // register cells.
                                    DataTable registerDT = new DataTable();
                                    registerDT.Columns.Add("Name");
                                    registerDT.Columns.Add("Value");

                                    // 查询寄存器类型列表
                                    log.Debug("调用配置模块获取寄存器类型列表");
                                    JArray registerJArray = null;
                                    serverClient.CreateRequest("/FunctionCodeNew/GetRegisterList", null)
                                        .Success((registerListObject) =>
                                        {
                                            log.Debug("配置模块成功获取寄存器类型列表");
                                            registerJArray = registerListObject as JArray;
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "配置模块未能成功获取寄存器类型列表");
                                        })
                                        .Request();

                                    if ((registerJArray != null) && (registerJArray.Count > 0))
                                    {
                                        foreach (JToken registerJToken in registerJArray)
                                        {
                                            DataRow newDR = registerDT.NewRow();

                                            string name = registerJToken.Value<string>("Name");
                                            string value = registerJToken.Value<string>("Value");

                                            newDR["Name"] = name;
                                            newDR["Value"] = value;
                                            registerDT.Rows.Add(newDR);
                                        }
                                    }

                                    // Imported rows are added above the placeholder, after the
                                    // existing rows, and not merged with them. They carry no Tag,
                                    // so saving treats each one as a new variable of this device.
                                    if ((variableJArray != null) && (variableJArray.Count > 0))
                                    {
                                        // 更新表格需要回到UI线程
                                        this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                        {
                                            // Rows are added here with ShieldEvent already down,
                                            // which the import does not rely on, since adding a
                                            // row does not set cell values through the grid.
                                            this.dataGridView.SuspendLayout();

                                            // "MCGSPro" entries give an IO type plus byte and bit
                                            // offsets; the register type and address are worked
                                            // out here.
                                            if (fileType == "MCGSPro")
                                            {
                                                foreach (JToken jToken in variableJArray)
                                                {
                                                    string variableName = jToken.Value<string>("Name");
                                                    string variableIOType = jToken.Value<string>("IOType");
                                                    string variableDataType = jToken.Value<string>("DataType");
                                                    string variableAddrOffset = jToken.Value<string>("AddrOffset");
                                                    string variableBitOffset = jToken.Value<string>("BitOffset");
                                                    bool variableOPC = jToken.Value<bool>("OPC");
                                                    string variableDescription = jToken.Value<string>("Description");

                                                    // Entries without a name, IO type or data type are
                                                    // dropped.
                                                    if (
                                                        (!string.IsNullOrEmpty(variableName)) &&
                                                        (!string.IsNullOrEmpty(variableIOType)) &&
                                                        (!string.IsNullOrEmpty(variableDataType))
                                                        )
                                                    {
                                                        if (variableDataType == "STRING") // 字符串MODBUS暂不支持
                                                        {
                                                            continue;
                                                        }

                                                        DataGridViewRow row = new DataGridViewRow();
                                                        DataGridViewVariableNameBoxCell2 nameCell = new DataGridViewVariableNameBoxCell2();
                                                        nameCell.Value = variableName;
                                                        row.Cells.Insert(0, nameCell);

                                                        DataGridViewComboBoxCell registerCell = new DataGridViewComboBoxCell();
                                                        registerCell.ValueMember = "Value";
                                                        registerCell.DisplayMember = "Name";
                                                        registerCell.DataSource = registerDT;

                                                        string registerCellValue = null;

                                                        // BOOL rows go to register "0" and the rest to
                                                        // register "4". The IO type then picks the storage
                                                        // area for the data type request: "0" or "2" give
                                                        // "1" or "3", "1" gives "5/15" or "6/16", and any
                                                        // other IO type skips the entry.
                                                        if (variableDataType == "BOOL")
                                                        {
                                                            registerCell.Value = "0";
                                                            if (variableIOType == "0") // OUTPUT
                                                            {
                                                                registerCellValue = "1";
                                                            }
                                                            else if (variableIOType == "1") // INPUT
                                                            {
                                                                registerCellValue = "5/15";
                                                            }
                                                            else if (variableIOType == "2") // HOLD
                                                            {
                                                                registerCellValue = "1";
                                                            }
                                                            else // 输入无此变量
                                                            {
                                                                continue;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            registerCell.Value = "4";
                                                            if (variableIOType == "0") // OUTPUT
                                                            {
                                                                registerCellValue = "3";
                                                            }
                                                            else if (variableIOType == "1") // INPUT
                                                            {
                                                                registerCellValue = "6/16";
                                                            }
                                                            else if (variableIOType == "2") // HOLD
                                                            {
                                                                registerCellValue = "3";
                                                            }
                                                            else // 输入无此变量
                                                            {
                                                                continue;
                                                            }
                                                        }

                                                        row.Cells.Insert(1, registerCell);

                                                        DataGridViewComboBoxCell IOTypeCell = new DataGridViewComboBoxCell();

                                                        DataTable tmpIOTypeDT = new DataTable();
                                                        tmpIOTypeDT.Columns.Add("Name");
                                                        tmpIOTypeDT.Columns.Add("Value");

                                                        // The entry is skipped when its register has no IO
                                                        // types in the dictionary.
                                                        JArray register_IOType_valueJArray = register_IOTypeDict[registerCell.Value.ToString()];
                                                        if (register_IOType_valueJArray != null && register_IOType_valueJArray.Count > 0)
                                                        {
                                                            foreach (JToken dictJToken in register_IOType_valueJArray)
                                                            {
                                                                string name = dictJToken.Value<string>("Name");
                                                                string value = dictJToken.Value<string>("Value");

                                                                DataRow newIOTypeDR = tmpIOTypeDT.NewRow();
                                                                newIOTypeDR["Name"] = name;
                                                                newIOTypeDR["Value"] = value;
                                                                tmpIOTypeDT.Rows.Add(newIOTypeDR);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            continue;
                                                        }

                                                        IOTypeCell.ValueMember = "Value";
                                                        IOTypeCell.DisplayMember = "Name";
                                                        IOTypeCell.DataSource = tmpIOTypeDT;
                                                        // The IO type from the file is set as is, so it must
                                                        // be one of the register's IO type Values.
                                                        IOTypeCell.Value = variableIOType;

                                                        row.Cells.Insert(2, IOTypeCell);

                                                        // 数据类型
                                                        DataGridViewComboBoxCell dataTypeCell = new DataGridViewComboBoxCell();

                                                        log.Debug("调用配置模块获取MODBUS数据类型列表");
                                                        JArray dataTypeJArray = null;
                                                        serverClient.CreateRequest("/ModBus/DataType/GetDataTypeList", registerCellValue)
                                                            .Success((dataTypeListObject) =>
                                                            {
                                                                log.Debug("配置模块成功获取获取MODBUS数据类型列表");
                                                                dataTypeJArray = dataTypeListObject as JArray;
                                                            })
                                                            .Error((ex) =>
                                                            {
                                                                log.Error(ex, "配置模块未能成功获取MODBUS数据类型列表");
                                                            })
                                                            .Request();

                                                        if ((dataTypeJArray != null) && (dataTypeJArray.Count > 0))
                                                        {
                                                            foreach (JToken dataTypeJToken in dataTypeJArray)
                                                            {
                                                                string strValue = dataTypeJToken.Value<string>("Name");
                                                                dataTypeCell.Items.Add(strValue);
                                                            }

                                                            // The data type is set only when the list came back;
                                                            // otherwise the cell stays empty and saving stops at
                                                            // dataTypeNULL.
                                                            dataTypeCell.Value = variableDataType;
                                                        }

                                                        row.Cells.Insert(3, dataTypeCell);

                                                        // Unparsable offsets count as 0, since TryParse
                                                        // leaves 0 on failure.
                                                        DataGridViewUnsignedIntegerBoxCell addrOffsetCell = new DataGridViewUnsignedIntegerBoxCell();
                                                        int intByteOffset = 0;
                                                        int.TryParse(variableAddrOffset, out intByteOffset);

                                                        // For storage area "1", "2" or "5/15": byte offset
                                                        // "3" and bit offset "2" give 48000 + 3*8 + 2 =
                                                        // 48026. For other areas: 6000 + byte offset / 2
                                                        // with integer division, so "7" gives 6003.
                                                        if ((registerCellValue == "1") || (registerCellValue == "2") || (registerCellValue == "5/15"))
                                                        {
                                                            int intBitOffset = 0;
                                                            int.TryParse(variableBitOffset, out intBitOffset);

                                                            int addrOffsetValue = 48000 + (intByteOffset * 8) + intBitOffset;

                                                            addrOffsetCell.Value = addrOffsetValue.ToString();
                                                        }
                                                        else
                                                        {
                                                            int addrOffsetValue = 6000 + (intByteOffset / 2);

                                                            addrOffsetCell.Value = addrOffsetValue.ToString();
                                                        }

                                                        row.Cells.Insert(4, addrOffsetCell);

                                                        // OPC
                                                        DataGridViewCheckBoxCell OPCCell = new DataGridViewCheckBoxCell();
                                                        OPCCell.Value = variableOPC;
                                                        row.Cells.Insert(5, OPCCell);

                                                        // 描述
                                                        DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                                                        descriptionCell.Value = variableDescription;
                                                        row.Cells.Insert(6, descriptionCell);

                                                        this.dataGridView.Rows.Add(row);
                                                    }
                                                }
                                            }
                                            // "Modbus" entries carry the register type and address
                                            // themselves; only the function code is looked up, to
                                            // fill the data type list.
                                            if (fileType == "Modbus")
                                            {
                                                foreach (JToken jToken in variableJArray)
                                                {
                                                    string variableName = jToken.Value<string>("Name");
                                                    string variableRegisterType = jToken.Value<string>("RegisterType");
                                                    string variableIOType = jToken.Value<string>("IOType");
                                                    string variableDataType = jToken.Value<string>("DataType");
                                                    string variableAddrOffset = jToken.Value<string>("AddrOffset");
                                                    bool variableOPC = jToken.Value<bool>("OPC");
                                                    string variableDescription = jToken.Value<string>("Description");

                                                    if (
                                                        (!string.IsNullOrEmpty(variableName)) &&
                                                        (!string.IsNullOrEmpty(variableIOType)) &&
                                                        (!string.IsNullOrEmpty(variableDataType))
                                                        )
                                                    {
                                                        if (variableDataType == "STRING") // 字符串MODBUS暂不支持
                                                        {
                                                            continue;
                                                        }

                                                        DataGridViewRow row = new DataGridViewRow();
                                                        DataGridViewVariableNameBoxCell2 nameCell = new DataGridViewVariableNameBoxCell2();
                                                        nameCell.Value = variableName;
                                                        row.Cells.Insert(0, nameCell);

                                                        DataGridViewComboBoxCell registerCell = new DataGridViewComboBoxCell();
                                                        registerCell.ValueMember = "Value";
                                                        registerCell.DisplayMember = "Name";
                                                        registerCell.DataSource = registerDT;
                                                        // The register type comes straight from the file and
                                                        // must be a key in the dictionary.
                                                        registerCell.Value = variableRegisterType;

                                                        row.Cells.Insert(1, registerCell);

                                                        DataGridViewComboBoxCell IOTypeCell = new DataGridViewComboBoxCell();

                                                        DataTable tmpIOTypeDT = new DataTable();
                                                        tmpIOTypeDT.Columns.Add("Name");
                                                        tmpIOTypeDT.Columns.Add("Value");

                                                        JArray register_IOType_valueJArray = register_IOTypeDict[registerCell.Value.ToString()];
                                                        if (register_IOType_valueJArray != null && register_IOType_valueJArray.Count > 0)
                                                        {
                                                            foreach (JToken dictJToken in register_IOType_valueJArray)
                                                            {
                                                                string name = dictJToken.Value<string>("Name");
                                                                string value = dictJToken.Value<string>("Value");

                                                                DataRow newIOTypeDR = tmpIOTypeDT.NewRow();
                                                                newIOTypeDR["Name"] = name;
                                                                newIOTypeDR["Value"] = value;
                                                                tmpIOTypeDT.Rows.Add(newIOTypeDR);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            continue;
                                                        }

                                                        IOTypeCell.ValueMember = "Value";
                                                        IOTypeCell.DisplayMember = "Name";
                                                        IOTypeCell.DataSource = tmpIOTypeDT;
                                                        IOTypeCell.Value = variableIOType;

                                                        row.Cells.Insert(2, IOTypeCell);

                                                        log.Debug("调用配置模块获取功能码");
                                                        JToken codeJToken = null;
                                                        JToken funcCodeParam = new JObject();
                                                        funcCodeParam["RegisterType"] = registerCell.Value as string;
                                                        funcCodeParam["IOType"] = IOTypeCell.Value as string;
                                                        serverClient.CreateRequest("/FunctionCodeNew/GetCodeByRegisterTypeAndIOType", funcCodeParam)
                                                            .Success((codeObject) =>
                                                            {
                                                                log.Debug("配置模块成功获取功能码");
                                                                codeJToken = codeObject as JToken;
                                                            })
                                                            .Error((ex) =>
                                                            {
                                                                log.Error(ex, "配置模块未能成功获取功能码");
                                                            })
                                                            .Request();

                                                        // A failed lookup leaves the function code as "",
                                                        // and the data type list request is made with it.
                                                        string funcCode = "";
                                                        if (codeJToken != null)
                                                        {
                                                            funcCode = codeJToken.Value<string>("Value");
                                                        }

                                                        // 查询数据类型列表
                                                        log.Debug("调用配置模块获取MODBUS数据类型列表");
                                                        JArray dataTypeJArray = null;
                                                        serverClient.CreateRequest("/ModBus/DataType/GetDataTypeList", funcCode)
                                                            .Success((dataTypeListObject) =>
                                                            {
                                                                log.Debug("配置模块成功获取获取MODBUS数据类型列表");
                                                                dataTypeJArray = dataTypeListObject as JArray;
                                                            })
                                                            .Error((ex) =>
                                                            {
                                                                log.Error(ex, "配置模块未能成功获取MODBUS数据类型列表");
                                                            })
                                                            .Request();

                                                        DataGridViewComboBoxCell dataTypeCell = new DataGridViewComboBoxCell();

                                                        if ((dataTypeJArray != null) && (dataTypeJArray.Count > 0))
                                                        {
                                                            foreach (JToken dataTypeJToken in dataTypeJArray)
                                                            {
                                                                string strValue = dataTypeJToken.Value<string>("Name");
                                                                dataTypeCell.Items.Add(strValue);
                                                            }

                                                            dataTypeCell.Value = variableDataType;
                                                        }

                                                        row.Cells.Insert(3, dataTypeCell);

                                                        DataGridViewUnsignedIntegerBoxCell addrOffsetCell = new DataGridViewUnsignedIntegerBoxCell();
                                                        // The address is kept as given in the file and is
                                                        // not checked until save.
                                                        addrOffsetCell.Value = variableAddrOffset;
                                                        row.Cells.Insert(4, addrOffsetCell);

                                                        // OPC
                                                        DataGridViewCheckBoxCell OPCCell = new DataGridViewCheckBoxCell();
                                                        OPCCell.Value = variableOPC;
                                                        row.Cells.Insert(5, OPCCell);

                                                        // 描述
                                                        DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
                                                        descriptionCell.Value = variableDescription;
                                                        row.Cells.Insert(6, descriptionCell);

                                                        this.dataGridView.Rows.Add(row);
                                                    }
                                                }
                                            }

                                            // The file type is compared exactly, so any value
                                            // other than the two names adds no rows.
                                            this.dataGridView.ResumeLayout(true);
                                        }));
                                    }
                                });
                                thread.Start();

                                #endregion 调用异步任务，导入Modbus变量列表
                            }
                        }
                    }
                }

                // Cleared as soon as the worker starts, not when it finishes.
                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// 执行导出按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_export_Click(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                // Export needs the device token for the parent Id sent to the server.
                JToken jToken = this.Tag as JToken;
                if (jToken != null)
                {
                    string parentId = jToken.Value<string>("Id");

                    string tag = "Export";

                    ModBusCSVFileTypeForm fileTypeForm = this.AppSession.GetAppBean("ModBusCSVFileTypeForm").GetValue<ModBusCSVFileTypeForm>();
                    fileTypeForm.Tag = tag;
                    var dialogResult = fileTypeForm.ShowDialog(this.GUIStack.Peek());
                    if (dialogResult == DialogResult.OK)
                    {
                        string fileType = fileTypeForm.FileType;
                        if (fileType != null && fileType.Length > 0)
                        {
                            DialogResult saveResult = this.saveFileDialog.ShowDialog(this);
                            if (saveResult == DialogResult.OK)
                            {
                                string filePath = this.saveFileDialog.FileName;
                                if (filePath != null && filePath.Length > 0)
                                {
                                    #region 调用异步任务，导出Modbus变量列表

                                    log.Debug("调用异步任务模块导出ModBus变量列表");
                                    JToken exportFileParam = new JObject();
                                    exportFileParam["ParentId"] = parentId;
                                    exportFileParam["FileType"] = fileType;
                                    exportFileParam["FilePath"] = filePath;
                                    // The protocol is fixed at "RTU" for this page.
                                    exportFileParam["Protocol"] = "RTU";
                                    IEventServerClient serverClient = ServerClient;
                                    // The export result is only logged; the user gets no message
                                    // either way.
                                    Thread thread = new Thread(() =>
                                    {
                                        serverClient.CreateRequest("/Actuator/ModBus/ExportVariableList", exportFileParam)
                                            .Success((_) =>
                                            {
                                                log.Debug("异步任务模块成功导出ModBus变量列表");
                                            })
                                            .Error((ex) =>
                                            {
                                                log.Error(ex, "异步任务模块未能成功导出ModBus变量列表");
                                            })
                                            .Request();
                                    });
                                    thread.Start();

                                    #endregion 调用异步任务，导出Modbus变量列表
                                }
                            }
                        }
                    }
                }

                // As with import, the flag drops while the export may still be running.
                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// 执行删除按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_delete_Click(object sender, EventArgs e)
        {
            // The log lines bracket the handler whether or not the flag let it run.
            log.Debug("删除按钮点击事件...");
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                DataGridViewSelectedRowCollection selectedRows = this.dataGridView.SelectedRows;
                List<DataGridViewRow> list = new List<DataGridViewRow>();
                if (selectedRows == null)
                {
                    goto endPoint;
                }

                if (selectedRows.Count < 1)
                {
                    goto endPoint;
                }

                foreach (DataGridViewRow row in selectedRows)
                {
                    // The placeholder can be selected but is never removed.
                    if (!row.IsNewRow)
                    {
                        list.Add(row);
                    }
                }

                if (list == null || list.Count < 1)
                {
                    goto endPoint;
                }

                #region 弹出选择界面

                // Example: seven selected rows list the first five names, each on its own line,
                // then "..."; the text goes into the translated question as {0}.
                StringBuilder sb = new StringBuilder("\r\n");

                // At most five names are listed, with "..." after them; a row without a name
                // lists an empty line.
                if (list.Count <= 5)
                {
                    foreach (DataGridViewRow row in list)
                    {
                        string strName = row.Cells[0].Value?.ToString();
                        sb.Append(strName);
                        sb.Append("\r\n");
                    }
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        DataGridViewRow row = list[i];

                        string strName = row.Cells[0].Value?.ToString();
                        sb.Append(strName);
                        sb.Append("\r\n");
                    }
                    sb.Append("...");
                    sb.Append("\r\n");
                }

                string warning = this.LanguageHelper.Translate("${P500.MessageType.Question}");
                string tips = this.LanguageHelper.Translate("${P500.GUI.Slave.ModBus.Variable.Question.DeleteList}");
                string listStr = sb.ToString();

                string messageStr = string.Format(tips, listStr);

                // The question box has no owner form.
                DialogResult dialogResult = MessageBox.Show(messageStr, warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                #endregion 弹出选择界面

                // Rows leave the grid only; the change reaches the server only through a later
                // save.
                if (dialogResult == DialogResult.Yes)
                {
                    this.dataGridView.SuspendLayout();

                    foreach (DataGridViewRow row in list)
                    {
                        this.dataGridView.Rows.Remove(row);
                    }

                    this.dataGridView.ResumeLayout(true);
                }
            endPoint:
                this.ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 执行EditingControlShowing事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only register type edits get the key shortcuts. Leave detaches both handlers, so a
            // later edit attaches them afresh.
            if ((dataGridView.CurrentCell != null) && (this.dataGridView.CurrentCell.ColumnIndex == 1))
            {
                if (e.Control.GetType() == typeof(DataGridViewComboBoxEditingControl))
                {
                    (e.Control as ComboBox).KeyDown += new KeyEventHandler(ComboBox_KeyDown);
                    (e.Control as ComboBox).Leave += new EventHandler(ComboBox_Leave);
                }
            }
        }

        /// <summary>
        /// 执行下拉框KeyDown事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            var keyCode = e.KeyCode;
            ComboBox cb = sender as ComboBox;
            if (cb != null)
            {
                // Digit keys 0, 1, 3 and 4, on the top row or the keypad, select items 0 to 3. Up
                // moves one item back and wraps from the first to the last. Every other key, Down
                // included, moves one item forward, wraps from the last to the first and is marked
                // handled. Example with four items at index 3: any other key goes to 0.
                if ((keyCode == Keys.D0) || (keyCode == Keys.NumPad0))
                {
                    cb.SelectedIndex = 0;
                }
                else if ((keyCode == Keys.D1) || (keyCode == Keys.NumPad1))
                {
                    cb.SelectedIndex = 1;
                }
                else if ((keyCode == Keys.D3) || (keyCode == Keys.NumPad3))
                {
                    cb.SelectedIndex = 2;
                }
                else if ((keyCode == Keys.D4) || (keyCode == Keys.NumPad4))
                {
                    cb.SelectedIndex = 3;
                }
                else if (keyCode == Keys.Up)
                {
                    int intValue = cb.SelectedIndex - 1;
                    if (intValue < 0)
                    {
                        intValue = cb.Items.Count - 1;
                    }
                    cb.SelectedIndex = intValue;
                    e.Handled = true;
                }
                else
                {
                    int intValue = cb.SelectedIndex + 1;
                    if (intValue > cb.Items.Count - 1)
                    {
                        intValue = 0;
                    }
                    cb.SelectedIndex = intValue;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// 执行下拉框Leave事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Leave(object sender, EventArgs e)
        {
            (sender as ComboBox).KeyDown -= ComboBox_KeyDown;
            (sender as ComboBox).Leave -= ComboBox_Leave;
        }
        /// <summary>
        /// Saves the property grid as seven codes for the device Id, on the UI thread.
        /// </summary>
        private void btnPropSave_Click(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                JToken jToken = this.Tag as JToken;
                if (jToken != null)
                {
                    string parentId = jToken.Value<string>("Id");//获取父级ID

                    DataGridViewRowCollection rowCollection = this.dataGridViewProperty.Rows;
                    // Exactly seven rows are required, one per field below, in the order RenderUI
                    // filled them; any other count returns with no message.
                    if (rowCollection != null && rowCollection.Count != 7)
                    {
                        this.ShieldEvent = false;
                        return;
                    }
                    //提示内容
                    string infoStr = LanguageHelper.Translate("${P500.MessageType.Info}");
                    string errorStr = LanguageHelper.Translate("${P500.MessageType.Error}");
                    string updateSuccessful = LanguageHelper.Translate("${P500.GUI.ModBus.Property.UpdateSuccess}");
                    string updateFailed = LanguageHelper.Translate("${P500.GUI.ModBus.Property.UpdateFailed}");

                    // Fields are written by row index, in the same order as the code list RenderUI
                    // matched to the rows.
                    JToken newJToken = new JObject();
                    newJToken["ParentId"] = parentId;
                    // ChosenValue gives the selected "Code". An empty selection makes it null,
                    // and ToString then throws.
                    newJToken["Byte16Order"] = rowCollection[0].Cells[1].ChosenValue().ToString();
                    newJToken["Byte32Order"] = rowCollection[1].Cells[1].ChosenValue().ToString();
                    newJToken["Byte64Order"] = rowCollection[2].Cells[1].ChosenValue().ToString();
                    newJToken["StringOrder"] = rowCollection[3].Cells[1].ChosenValue().ToString();
                    newJToken["StringEncode"] = rowCollection[4].Cells[1].ChosenValue().ToString();
                    newJToken["WriteSingleCoilCode"] = rowCollection[5].Cells[1].ChosenValue().ToString();
                    newJToken["WriteSingleHoldCode"] = rowCollection[6].Cells[1].ChosenValue().ToString();

                    log.Debug("调用数据库模块修改ModBus属性");
                    //调修改属性的接口
                    ServerClient.CreateRequest("/ModBus/UpdatePropertyByParentId", newJToken)
                        .Success((_) =>
                        {
                            log.Debug("数据库模块成功修改ModBus属性");
                            // Success and failure each show a box owned by this form; failure also
                            // logs the error.
                            MessageBox.Show(this, updateSuccessful, infoStr, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        })
                        .Error((ex) =>
                        {
                            MessageBox.Show(this, updateFailed, errorStr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            log.Error(ex, "数据库模块未能成功修改ModBus属性");
                        })
                        .Request();
                    // Logged once the request returns, whatever its outcome.
                    log.Debug("修改完成");
                }
                this.ShieldEvent = false;
            }
        }

        #endregion
    }
}
