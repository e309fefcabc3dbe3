/*
 * Edits one Siemens PLC variable that is held as a JToken in Tag. On Load, RenderUI fills the
 * fields from that JToken, and CheckVariable validates the input and writes it back into a JToken.
 * Every lookup goes through a ServerClient request whose Success and Error callbacks set a local
 * variable, which is read right after Request() returns. The address check request turns the typed
 * address into its storage area, size prefix and offsets. Those values choose the data type and
 * read/write type lists, which the two drop-down handlers reload. The ShieldEvent flag is shared
 * by the three event handlers, and OldPLCAddress lets the address box's Leave handler clear both
 * type selections.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Data;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "UpdateSiemensPLCVariablePageControl", Type = typeof(UpdateSiemensPLCVariablePageControl))]
    public partial class UpdateSiemensPLCVariablePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set from outside before use and cleared by CloseUI; every request in this control goes
        /// through it.
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Shared by the data type and read/write type DropDown handlers and the address Leave
        /// handler; while one of them runs with it set, a nested call of any of the three does
        /// nothing.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Address text seen at the last Leave of the address box; it starts null and RenderUI does
        /// not set it.
        /// </summary>
        private String OldPLCAddress;

        public UpdateSiemensPLCVariablePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Validates the fields in a fixed order and returns the variable as a JToken, or shows the
        /// first warning and returns null. When Tag holds an existing variable, that same object is
        /// updated in place, so fields such as Id and OrderNumber carry over; otherwise a new
        /// object with OrderNumber 0 is built.
        /// </summary>
        public JToken CheckVariable()
        {
            log.Debug("检查用户的输入是否正确...");
            // All messages are translated before any check runs, so each one is ready whichever
            // check fails.
            String messageTypeTitle = LanguageHelper.Translate("${PLC.MessageType.Warning}");
            String nameNULL = LanguageHelper.Translate("${PLC.GUI.Variable.NameNULL}");
            String nameRepeat = LanguageHelper.Translate("${PLC.GUI.Variable.NameRepeat}");
            String nameTooLong = LanguageHelper.Translate("${PLC.GUI.Variable.NameTooLong}");
            String plcAddressNULL = LanguageHelper.Translate("${PLC.GUI.Variable.AddressNULL}");
            String plcAddressError = LanguageHelper.Translate("${PLC.GUI.Variable.AddressError}");
            String dataTypeNULL = LanguageHelper.Translate("${PLC.GUI.Variable.DataTypeNULL}");
            String ioTypeNULL = LanguageHelper.Translate("${PLC.GUI.Variable.IOTypeNULL}");

            String warningMessage = null;
            JToken variableJToken = null;

            String name = nameTB.Text.Trim();
            String plcAddress = plcAddressTB.Text.Trim();
            // Data type items are plain strings, so SelectedItem is the name; the read/write type
            // list is bound to a DataTable, so SelectedValue gives the row's Value column rather
            // than its shown Name.
            String dataType = dataTypeCBB.SelectedItem as String;
            String ioType = ioTypeCBB.SelectedValue as String;
            Boolean OPC = opcCB.Checked;
            String description = descriptionRTB.Text.Trim();

            // The do/while(false) is a block that runs once; each failed check sets warningMessage
            // and breaks out, so only the first failure is reported and later checks, including
            // their server calls, are skipped.
            do
            {
                // 名称不能为空
                if (name == null || name.Length < 1)
                {
                    warningMessage = nameNULL;
                    break;
                }

                #region Length30
                // Counted after trimming: a 31-character name fails here, with 30 filling the
                // placeholder of the translated message, while a name of exactly 30 characters
                // passes.
                if (name.Length > 30)
                {
                    warningMessage = String.Format(nameTooLong, 30);
                    break;
                }
                #endregion

                // 检查名称是否重复
                log.Debug("调用全局变量管理模块检查变量名称是否重复");
                // Starts false and is only set by the Success callback, so when the repeat check
                // request fails the name is treated as not repeated.
                bool repeat = false;
                JToken nameJToken = new JObject();
                nameJToken["Name"] = name;
                // DataId is added only when editing an existing variable, and it is taken from
                // that variable's Id.
                if (Tag is JToken oldJToken)
                {
                    String dataId = oldJToken.Value<String>("Id");
                    nameJToken["DataId"] = dataId;
                }
                ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", nameJToken)
                .Success((repeatObject) =>
                {
                    log.Debug("全局变量管理模块成功检查变量名称是否重复");
                    repeat = (bool)repeatObject;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功检查变量名称是否重复");
                })
                .Request();

                // Read right after Request() returns, so this depends on the callbacks having run
                // by then.
                if (repeat)
                {
                    warningMessage = nameRepeat;
                    break;
                }
                // 西门子地址不能为空
                if (plcAddress == null || plcAddress.Length < 1)
                {
                    warningMessage = plcAddressNULL;
                    break;
                }
                #region PLCAddress        
                log.Debug("调用配置模块获取西门子PLC地址");
                JToken plcAddressJToken = null;
                // The trimmed text is sent as is; a null or non-JToken reply is reported as an
                // address error.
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
                    warningMessage = plcAddressError;
                    break;
                }
                // From here on, the stored address is the one in the server's reply rather than
                // the typed text, together with the parts the reply splits it into.
                plcAddress = null;
                plcAddress = plcAddressJToken.Value<String>("PLCAddress");
                String storageArea = plcAddressJToken.Value<String>("StorageArea");
                String sizePrefix = plcAddressJToken.Value<String>("SizePrefix");
                String addrOffset = plcAddressJToken.Value<String>("AddrOffset");
                String bitOffset = plcAddressJToken.Value<String>("BitOffset");
                #endregion
                if (dataType == null || dataType.Length < 1)
                {
                    warningMessage = dataTypeNULL;
                    break;
                }
                if (ioType == null || ioType.Length < 1)
                {
                    warningMessage = ioTypeNULL;
                    break;
                }
                variableJToken = Tag as JToken;
                if (variableJToken == null)
                {
                    variableJToken = new JObject();
                    variableJToken["OrderNumber"] = 0;
                }
                // The offsets arrive as strings and are stored as numbers, so "12" becomes 12.
                int addrOffsetInt = int.Parse(addrOffset);
                int bitOffsetInt = int.Parse(bitOffset);
                variableJToken["Name"] = name;
                variableJToken["DataType"] = dataType;
                variableJToken["IOType"] = ioType;
                variableJToken["PLCAddress"] = plcAddress;
                variableJToken["StorageArea"] = storageArea;
                variableJToken["SizePrefix"] = sizePrefix;
                variableJToken["AddrOffset"] = addrOffsetInt;
                variableJToken["BitOffset"] = bitOffsetInt;
                variableJToken["OPC"] = OPC;
                variableJToken["Description"] = description;
            } while (false);
            log.Debug("检查完成");

            // The message box is owned by the top entry of GUIStack, which the hosting form pushes
            // when it renders.
            if (warningMessage != null && warningMessage.Length > 0)
            {
                MessageBox.Show(GUIStack.Peek(), warningMessage, messageTypeTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return variableJToken;
        }

        /// <summary>
        /// Fills the controls from the variable in Tag; with no Tag nothing is filled and both
        /// lists stay empty until opened. The data type list is requested for the stored storage
        /// area and size prefix, and the read/write type list for the storage area alone.
        /// </summary>
        public void RenderUI()
        {

            JToken variableJToken = Tag as JToken;
            if (variableJToken != null)
            {
                String name = variableJToken.Value<String>("Name");
                String plcAddress = variableJToken.Value<String>("PLCAddress");
                String storageArea = variableJToken.Value<String>("StorageArea");
                String sizePrefix = variableJToken.Value<String>("SizePrefix");
                String dataType = variableJToken.Value<String>("DataType");
                String ioType = variableJToken.Value<String>("IOType");
                Boolean OPC = variableJToken.Value<Boolean>("OPC");
                String description = variableJToken.Value<String>("Description");

                nameTB.Text = name;
                plcAddressTB.Text = plcAddress;

                log.Debug("调用配置模块获取西门子PLC数据类型列表");
                JArray dataTypeJArray = null;
                JToken jToken = new JObject();
                jToken["StorageArea"] = storageArea;
                jToken["SizePrefix"] = sizePrefix;
                ServerClient.CreateRequest("/Config/PLC/Siemens/DataLink/GetDataTypeListBySizePrefix", jToken)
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
                // Items are added to whatever the list already holds; an empty or failed reply
                // leaves the list as it was.
                if (dataTypeJArray != null && dataTypeJArray.Count > 0)
                {
                    foreach (JToken dataTypeJToken in dataTypeJArray)
                    {
                        String name1 = dataTypeJToken.Value<String>("Name");
                        dataTypeCBB.Items.Add(name1);
                    }
                }
                // Reselects the stored data type by its name among the strings just added.
                dataTypeCBB.SelectedItem = dataType;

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
                    // Columns added without a type hold strings, which is why CheckVariable can
                    // read SelectedValue as String.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("Name");
                    dt.Columns.Add("Value");
                    foreach (JToken ioTypeJToken in ioTypeJArray)
                    {
                        String ioType1Name = ioTypeJToken.Value<String>("Name");
                        String ioType1Value = ioTypeJToken.Value<String>("Value");
                        DataRow dr = dt.NewRow();
                        dr["Name"] = ioType1Name;
                        dr["Value"] = ioType1Value;
                        dt.Rows.Add(dr);
                    }
                    // DisplayMember and ValueMember are set before DataSource so the binding uses
                    // them from the start: the box shows Name and SelectedValue returns Value.
                    ioTypeCBB.DisplayMember = "Name";
                    ioTypeCBB.ValueMember = "Value";
                    ioTypeCBB.DataSource = dt;
                }
                // Selects the row whose Value equals the stored read/write type.
                ioTypeCBB.SelectedValue = ioType;

                opcCB.Checked = OPC;
                descriptionRTB.Text = description;
            }
        }

        /// <summary>
        /// Drops the resource references; the hosting form calls this from its own CloseUI, after
        /// which no handler here can reach the server.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// Runs RenderUI once the control loads; the hosting form sets Tag before adding the
        /// control.
        /// </summary>
        private void UpdateSiemensPLCVariablePageControl_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Rebuilds the data type list each time it opens, from the address currently typed: the
        /// address is checked again, and its storage area and size prefix pick the list. With an
        /// empty or rejected address the list stays empty after being cleared.
        /// </summary>
        private void dataTypeCBB_DropDown(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                String selectedDataType = dataTypeCBB.SelectedItem as String;

                dataTypeCBB.Items.Clear();

                String plcAddress = plcAddressTB.Text.Trim();
                if (plcAddress != null && plcAddress.Length > 0)
                {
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
                        String storageArea = plcAddressJToken.Value<String>("StorageArea");
                        String sizePrefix = plcAddressJToken.Value<String>("SizePrefix");

                        log.Debug("调用配置模块获取西门子PLC数据类型列表");
                        JArray dataTypeJArray = null;
                        JToken jToken = new JObject();
                        jToken["StorageArea"] = storageArea;
                        jToken["SizePrefix"] = sizePrefix;
                        ServerClient.CreateRequest("/Config/PLC/Siemens/DataLink/GetDataTypeListBySizePrefix", jToken)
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
                            foreach (JToken dataTypeJToken in dataTypeJArray)
                            {
                                String name1 = dataTypeJToken.Value<String>("Name");
                                dataTypeCBB.Items.Add(name1);
                            }
                        }
                        // Reapplies the choice that was made before the list was cleared.
                        dataTypeCBB.SelectedItem = selectedDataType;
                    }
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Rebuilds the read/write type list each time it opens, from the storage area that the
        /// typed address checks out to. Unbinding the DataSource first empties the list, so an
        /// empty or rejected address leaves it empty.
        /// </summary>
        private void ioTypeCBB_DropDown(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                String selectedIOType = ioTypeCBB.SelectedValue as String;

                ioTypeCBB.DataSource = null;

                String plcAddress = plcAddressTB.Text.Trim();
                if (plcAddress != null && plcAddress.Length > 0)
                {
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
                        String storageArea = plcAddressJToken.Value<String>("StorageArea");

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
                            DataTable dt = new DataTable();
                            dt.Columns.Add("Name");
                            dt.Columns.Add("Value");
                            foreach (JToken ioTypeJToken in ioTypeJArray)
                            {
                                String ioTypeName = ioTypeJToken.Value<String>("Name");
                                String ioTypeValue = ioTypeJToken.Value<String>("Value");
                                DataRow dr = dt.NewRow();
                                dr["Name"] = ioTypeName;
                                dr["Value"] = ioTypeValue;
                                dt.Rows.Add(dr);
                            }
                            ioTypeCBB.DisplayMember = "Name";
                            ioTypeCBB.ValueMember = "Value";
                            ioTypeCBB.DataSource = dt;
                        }

                        // A value chosen before is restored; when there was none, the first row is
                        // picked so the box does not open with nothing selected.
                        if (selectedIOType != null && selectedIOType.Length > 0)
                        {
                            ioTypeCBB.SelectedValue = selectedIOType;
                        }
                        else if (ioTypeCBB.Items.Count > 0)
                        {
                            ioTypeCBB.SelectedIndex = 0;
                        }
                    }
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Clears both type selections when the address text has changed since the previous Leave,
        /// because both lists depend on the address. For example, a first Leave with "A" only
        /// records "A"; a later Leave with "B" clears both boxes and records "B"; another Leave
        /// with "B" changes nothing.
        /// </summary>
        private void plcAddressCBB_Leave(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (OldPLCAddress != null)
                {
                    String newPLCAddress = plcAddressTB.Text.Trim();
                    if (newPLCAddress != OldPLCAddress)
                    {
                        // Index -1 clears the selection; reopening each drop-down reloads its list
                        // for the new address.
                        dataTypeCBB.SelectedIndex = -1;
                        ioTypeCBB.SelectedIndex = -1;
                        OldPLCAddress = newPLCAddress;
                    }
                }
                else
                {
                    OldPLCAddress = plcAddressTB.Text.Trim();
                }
                ShieldEvent = false;
            }
        }
    }
}
