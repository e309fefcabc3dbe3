/*
 * Fills a variable-entry panel from two configuration requests and turns the entered values into a
 * JObject for the caller. RenderUI runs only when Tag is a JToken: it loads data type names into
 * dataTypeCBB, then binds the IO type list to ioTypeCBB, and stops early if either request yields
 * no items. CheckVariable validates the fields in a fixed order, including a server check for a
 * repeated name. On the first failure it shows an error owned by the top of the GUI stack and
 * returns null; otherwise it returns the new variable object. The ShieldEvent flag keeps the data
 * type handler from reacting to selections made by code.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "MBSVariableAddPageControl", Type = typeof(MBSVariableAddPageControl))]
    public partial class MBSVariableAddPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region ===== AppUI ============

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        public void CloseUI()
        {
            GUIStack = null;
            ServerClient = null;
            LanguageHelper = null;
        }

        public void RenderUI()
        {
            // While the flag is set, dataTypeCBB_SelectedIndexChanged returns at once, so the
            // index 0 selections below leave bitOffsetCBB untouched.
            ShieldEvent = true;

            if (Tag is JToken MBSVariableAddParamJToken)
            {
                //获取数据类型列表
                {
                    log.Debug("调用配置模块获取MBS数据类型列表");
                    JArray dataTypeJArray = null;
                    // The array is read right after Request returns, so this relies on Success
                    // having run by then; on error it stays null.
                    ServerClient.CreateRequest("/Config/MBS/GetDataTypeList", null)
                        .Success((dataTypeListObject) =>
                        {
                            log.Debug("配置模块成功获取MBS数据类型列表");
                            dataTypeJArray = dataTypeListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取MBS数据类型列表");
                        }).Request();

                    // A missing or empty data type list also skips the IO type request and jumps
                    // straight to clearing the flag.
                    if (dataTypeJArray == null) goto label;
                    if (dataTypeJArray.Count < 1) goto label;

                    foreach (JToken dataTypeJToken in dataTypeJArray)
                    {
                        string nameString = dataTypeJToken.Value<string>("Name");

                        dataTypeCBB.Items.Add(nameString);
                    }

                    dataTypeCBB.SelectedIndex = 0;
                }

                //读写类型
                {
                    log.Debug("调用配置模块获取MBS读写类型");
                    JArray ioTypeJArray = null;
                    ServerClient.CreateRequest("/Config/MBS/GetIOTypeList", null)
                        .Success((ioTypeListObject) =>
                        {
                            log.Debug("配置模块成功获取MBS读写类型");
                            ioTypeJArray = ioTypeListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取MBS读写类型");
                        }).Request();

                    if (ioTypeJArray == null) goto label;
                    if (ioTypeJArray.Count < 1) goto label;

                    // Columns added by name alone are string columns, so SelectedValue later
                    // returns the Value text and OrderNumber is stored as text. Rows keep the
                    // order of the server array rather than being sorted by OrderNumber.
                    DataTable ioTypeDataTable = new DataTable();
                    ioTypeDataTable.Columns.Add("Name");
                    ioTypeDataTable.Columns.Add("Value");
                    ioTypeDataTable.Columns.Add("OrderNumber");

                    foreach (JToken dataTypeJToken in ioTypeJArray)
                    {
                        string nameString = dataTypeJToken.Value<string>("Name");
                        string valueString = dataTypeJToken.Value<string>("Value");
                        int orderNumber = dataTypeJToken.Value<int>("OrderNumber");

                        DataRow dataRow = ioTypeDataTable.NewRow();
                        dataRow["Name"] = nameString;
                        dataRow["Value"] = valueString;
                        dataRow["OrderNumber"] = orderNumber;
                        ioTypeDataTable.Rows.Add(dataRow);

                    }

                    // Items show the Name column, while SelectedValue, read in CheckVariable,
                    // yields the Value column.
                    ioTypeCBB.DisplayMember = "Name";
                    ioTypeCBB.ValueMember = "Value";
                    ioTypeCBB.DataSource = ioTypeDataTable;
                    ioTypeCBB.SelectedIndex = 0;
                }
            }
        label: ShieldEvent = false;
        }
        #endregion

        private bool ShieldEvent;

        public MBSVariableAddPageControl()
        {
            // Any SelectedIndexChanged raised while the designer code runs is ignored.
            ShieldEvent = true;

            InitializeComponent();

            ShieldEvent = false;
        }

        public JToken CheckVariable()
        {
            log.Debug("检查用户输入的数据是否正确...");

            JToken variableJToken = null;

            if (Tag is JToken MBSVariableAddParamJToken)
            {
                // The Id carried in Tag becomes ParentId of the new variable.
                string idString = MBSVariableAddParamJToken.Value<string>("Id");
                string messageTypeErrorString = LanguageHelper.Translate("${MBS.MessageType.Error}");
                string nameNULLString = LanguageHelper.Translate("${MBS.GUI.Variable.NameNULL}");
                string nameRepeatString = LanguageHelper.Translate("${MBS.GUI.Variable.NameRepeat}");
                string nameTooLongString = LanguageHelper.Translate("${MBS.GUI.Variable.NameIsTooLong}");
                string dataTypeNULLString = LanguageHelper.Translate("${MBS.GUI.Variable.DataTypeNULL}");
                string ioTypeNULLString = LanguageHelper.Translate("${MBS.GUI.Variable.IOTypeNULL}");
                string addrOffsetNULLString = LanguageHelper.Translate("${MBS.GUI.Variable.AddrOffsetNULL}");
                string bitOffsetNULLString = LanguageHelper.Translate("${MBS.GUI.Variable.BitOffsetNULL}");
                // Text fields are trimmed first, so a name of only spaces counts as empty, and "
                // Pump1  " is checked and stored as "Pump1".
                string nameString = nameTB.Text.Trim();
                // This yields the name string added in RenderUI, or null when nothing is selected.
                string dataTypeString = dataTypeCBB.SelectedItem as string;
                string ioTypeString = ioTypeCBB.SelectedValue as string;
                string addrOffsetString = addrOffsetTB.Text.Trim();
                string bitOffsetString = bitOffsetCBB.SelectedItem as string;
                bool opcBool = opcCB.Checked;
                string descriptionString = descRTB.Text.Trim();

                if (string.IsNullOrEmpty(nameString))
                {
                    MessageBox.Show(GUIStack.Peek(), nameNULLString, messageTypeErrorString, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    goto label;
                }

                // The length is counted after trimming: a 30-character name passes and a
                // 31-character one is rejected. The message receives the name as {0} and the limit
                // 30 as {1}.
                if (nameString.Length > 30)
                {
                    string info = string.Format(nameTooLongString, nameString, 30);
                    MessageBox.Show(GUIStack.Peek(), info, messageTypeErrorString, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    goto label;
                }

                //检查全局变量名是否重复
                {
                    bool repeat = false;

                    log.Debug("调用全局变量模块检查变量名称是否重复");
                    var param = new JObject();
                    param["Name"] = nameString;
                    // If this request fails, repeat stays false, and checking continues as if the
                    // name were free.
                    ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", param)
                        .Success((repeatObject) =>
                        {
                            log.Debug("全局变量模块成功检查变量名称是否重复");
                            repeat = (bool)repeatObject;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "全局变量模块未能成功检查变量名称是否重复");
                        }).Request();

                    if (repeat)
                    {
                        string info = string.Format(nameRepeatString, nameString);
                        MessageBox.Show(GUIStack.Peek(), info, messageTypeErrorString, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        goto label;
                    }
                }
                // Each remaining check stops at the first empty selection or field, so the user
                // sees one message per attempt.
                if (string.IsNullOrEmpty(dataTypeString))
                {
                    MessageBox.Show(GUIStack.Peek(), dataTypeNULLString, messageTypeErrorString, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    goto label;
                }

                if (string.IsNullOrEmpty(ioTypeString))
                {
                    MessageBox.Show(GUIStack.Peek(), ioTypeNULLString, messageTypeErrorString, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    goto label;
                }

                if (string.IsNullOrEmpty(addrOffsetString))
                {
                    MessageBox.Show(GUIStack.Peek(), addrOffsetNULLString, messageTypeErrorString, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    goto label;
                }

                if (string.IsNullOrEmpty(bitOffsetString))
                {
                    MessageBox.Show(GUIStack.Peek(), bitOffsetNULLString, messageTypeErrorString, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    goto label;
                }

                // The object is built only after every emptiness check has passed; its fields are
                // filled once both offsets are parsed.
                variableJToken = new JObject();
                variableJToken["ParentId"] = idString;
                // Address offset text that is not a whole number or does not fit in an int is
                // rejected with a message. The code relies on the bit offset items holding such
                // text, and the empty case was rejected above.
                int addrOffsetInt;
                if (!int.TryParse(addrOffsetString, out addrOffsetInt))
                {
                    // The object was already created above, so it is cleared here to make the
                    // caller get null for this failure, as for the others.
                    variableJToken = null;
                    MessageBox.Show(GUIStack.Peek(), addrOffsetNULLString, messageTypeErrorString, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    goto label;
                }
                int bitOffsetInt = int.Parse(bitOffsetString);
                variableJToken["Name"] = nameString;
                variableJToken["DataType"] = dataTypeString;
                variableJToken["IOType"] = ioTypeString;
                variableJToken["AddrOffset"] = addrOffsetInt;
                variableJToken["BitOffset"] = bitOffsetInt;
                variableJToken["OPC"] = opcBool;
                // New variables always get order number 0 here.
                variableJToken["OrderNumber"] = 0;
                variableJToken["Description"] = descriptionString;
            }

        label: log.Debug("检查完成");
            return variableJToken;
        }

        private void dataTypeCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                // Setting the flag first keeps the selection change made below from re-entering
                // this handler.
                ShieldEvent = true;

                string dataTypeString = dataTypeCBB.SelectedItem as string;

                // Only "BOOL" enables choosing a bit offset; any other type selects the "0" item
                // and locks the list.
                if (dataTypeString == "BOOL")
                {
                    bitOffsetCBB.Enabled = true;
                }
                else
                {
                    bitOffsetCBB.SelectedItem = "0";
                    bitOffsetCBB.Enabled = false;
                }

                ShieldEvent = false;
            }
        }

    }
}
