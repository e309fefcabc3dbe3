/*
 * Shows one existing MBS variable for editing and turns the edited fields back into an update
 * request body. RenderUI fills the data type and read/write type drop-downs from two configuration
 * requests, then copies the variable token stored in Tag into the controls. CheckVariable later
 * validates the controls, builds a modified deep copy of the same Tag token and returns it, or
 * returns null on any failure. ShieldEvent is set while controls are changed in code so the data
 * type handler does not react. RenderUI and the handler share the rule that bit offset is editable
 * only for BOOL. ServerClient must be set before RenderUI; all three resources, plus a form on top
 * of GUIStack, must be set before CheckVariable.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// MBS变量更新页面控制器
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "MBSVariableUpdatePageControl", Type = typeof(MBSVariableUpdatePageControl))]
    public partial class MBSVariableUpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 事件服务端客户端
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
        /// 日志
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 是否屏蔽事件
        /// </summary>
        private Boolean ShieldEvent;

        /// <summary>
        /// 构造方法
        /// </summary>
        public MBSVariableUpdatePageControl()
        {
            // Set before InitializeComponent because that call subscribes
            // dataTypeCBB_SelectedIndexChanged; any selection change raised while the designer
            // code runs is ignored by the handler's guard.
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false;
        }

        /// <summary>
        /// 将UI关闭
        /// </summary>
        public void CloseUI()
        {
            // Releases the injected resources. RenderUI and CheckVariable dereference these fields
            // without null checks, so the control must not be rendered or checked after this call.
            GUIStack = null;
            ServerClient = null;
            LanguageHelper = null;
        }

        /// <summary>
        /// 将UI渲染
        /// </summary>
        public void RenderUI()
        {
            // Held true for the whole render so that setting SelectedIndex and SelectedItem on
            // dataTypeCBB below does not run the data type handler. Every return path below resets
            // it to false.
            ShieldEvent = true;

            // Without a JToken in Tag nothing is loaded and the controls stay empty.
            if (this.Tag is JToken varibleUpdateBeanJToken)
            {
                #region 渲染下拉选项

                {
                    #region 数据类型

                    log.Debug("调用配置模块获取MBS数据类型列表");

                    // Stays null unless the Success callback has run with a JArray payload. An
                    // Error, or a payload of another type, leaves it null, and the check below
                    // then stops rendering.
                    JArray dataTypeJArray = null;
                    ServerClient.CreateRequest("/Config/MBS/GetDataTypeList")
                        .Success((Object dataTypeListObject) =>
                        {
                            log.Debug("配置模块成功获取MBS数据类型列表");

                            //将获取的数据类型转为JArray类型，以供后续处理
                            dataTypeJArray = dataTypeListObject as JArray;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取MBS数据类型列表");
                        })
                        .Request();

                    //若数据类型列表为空
                    if (dataTypeJArray == null)
                    {
                        // Rendering stops here with the drop-downs and fields left empty. The flag
                        // must still be cleared, or the data type handler would stay disabled.
                        ShieldEvent = false;
                        return;
                    }

                    //若数据类型列表为空
                    if (dataTypeJArray.Count < 1)
                    {
                        // An empty list also ends rendering here; otherwise setting SelectedIndex
                        // to 0 on an empty combo would throw.
                        ShieldEvent = false;
                        return;
                    }

                    //遍历数据类型
                    foreach (JToken dataTypeJToken in dataTypeJArray)
                    {
                        //获取数据类型属性
                        String dtName = dataTypeJToken.Value<String>("Name");

                        //将类型选项追加到类型下拉框
                        dataTypeCBB.Items.Add(dtName);
                    }

                    //将选择序号修改为首个类型
                    dataTypeCBB.SelectedIndex = 0;

                    #endregion

                    #region 读写类型

                    log.Debug("调用配置模块获取MBS读写类型");

                    // Filled the same way as the data type list; it stays null on an Error or on a
                    // payload that is not a JArray.
                    JArray ioTypeJArray = null;
                    ServerClient.CreateRequest("/Config/MBS/GetIOTypeList")
                        .Success((Object ioTypeListObject) =>
                        {
                            log.Debug("配置模块成功获取MBS读写类型");

                            //将获取的读写类型转为JArray类型，以供后续处理
                            ioTypeJArray = ioTypeListObject as JArray;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取MBS读写类型");
                        })
                        .Request();

                    //若读写类型列表为空
                    if (ioTypeJArray == null)
                    {
                        ShieldEvent = false;
                        return;
                    }

                    //若读写类型列表为空
                    if (ioTypeJArray.Count < 1)
                    {
                        // Same guard as for data types: setting SelectedIndex to 0 on a combo
                        // bound to an empty table would fail.
                        ShieldEvent = false;
                        return;
                    }

                    //建立列表数据
                    DataTable ioTypeData = new DataTable();
                    // A DataTable is used so that the combo shows the Name column while
                    // SelectedValue yields and accepts the Value column. OrderNumber is stored in
                    // each row alongside them.
                    ioTypeData.Columns.Add("Name");//读写类型名
                    ioTypeData.Columns.Add("Value");//读写类型值
                    ioTypeData.Columns.Add("OrderNumber");//排序序号

                    //遍历读写类型
                    foreach (JToken ioTypeJToken in ioTypeJArray)
                    {
                        //获取读写类型属性
                        String iotName = ioTypeJToken.Value<String>("Name");
                        String iotValue = ioTypeJToken.Value<String>("Value");
                        Int32 iotOrderNumber = ioTypeJToken.Value<Int32>("OrderNumber");

                        //创建数据行
                        DataRow ioTypeRow = ioTypeData.NewRow();
                        ioTypeRow["Name"] = iotName;
                        ioTypeRow["Value"] = iotValue;
                        ioTypeRow["OrderNumber"] = iotOrderNumber;

                        //添加数据行
                        ioTypeData.Rows.Add(ioTypeRow);
                    }

                    //绑定列表数据
                    ioTypeCBB.DisplayMember = "Name";
                    // ValueMember lets the stored IOType code be selected through SelectedValue
                    // below, and read back the same way in CheckVariable.
                    ioTypeCBB.ValueMember = "Value";
                    ioTypeCBB.DataSource = ioTypeData;

                    //将选择序号修改为首个类型
                    ioTypeCBB.SelectedIndex = 0;

                    #endregion
                }

                #endregion

                #region 渲染变量参数

                //获取MBS变量的各个参数
                String updateVariableBean_Name = varibleUpdateBeanJToken.Value<String>("Name");//名称
                // DataType is matched against the Name strings added to dataTypeCBB, and IOType
                // against the Value column, so the stored variable must use those same forms to be
                // preselected.
                String updateVariableBean_DataType = varibleUpdateBeanJToken.Value<String>("DataType");//数据类型
                String updateVariableBean_IOType = varibleUpdateBeanJToken.Value<String>("IOType");//读写类型
                String updateVariableBean_AddrOffset = varibleUpdateBeanJToken.Value<String>("AddrOffset");//地址偏移
                String updateVariableBean_BitOffset = varibleUpdateBeanJToken.Value<String>("BitOffset");//位偏移
                Boolean updateVariableBean_OPC = varibleUpdateBeanJToken.Value<Boolean>("OPC");//是否开启OPC
                String updateVariableBean_Desc = varibleUpdateBeanJToken.Value<String>("Description");//描述

                //将各个参数渲染到各个UI控件上
                nameTB.Text = updateVariableBean_Name;
                // These assignments raise change events that the shielding flag suppresses, so the
                // bit offset state is set explicitly below rather than by the handler.
                dataTypeCBB.SelectedItem = updateVariableBean_DataType;
                ioTypeCBB.SelectedValue = updateVariableBean_IOType;
                addrOffsetTB.Text = updateVariableBean_AddrOffset;
                bitOffsetCBB.SelectedItem = updateVariableBean_BitOffset;
                opcCB.Checked = updateVariableBean_OPC;
                descRTB.Text = updateVariableBean_Desc;

                //若该变量数据类型为BOOL，则开启位偏移，否则将位偏移置“0”并禁用
                if (updateVariableBean_DataType == "BOOL")
                    bitOffsetCBB.Enabled = true;
                else
                {
                    // Repeats the handler's rule. For example, a variable stored with DataType INT
                    // and BitOffset 3 is shown with bit offset 0 and a disabled combo.
                    bitOffsetCBB.SelectedItem = "0";
                    bitOffsetCBB.Enabled = false;
                }

                #endregion
            }

            // Reached after a full render, or directly when Tag held no JToken.
            ShieldEvent = false;
        }

        /// <summary>
        /// 检查变量输入是否正确
        /// </summary>
        /// <returns>更新变量参数</returns>
        public JToken CheckVariable()
        {
            log.Debug("检查用户输入的数据是否正确...");

            // Stays null when Tag holds no JToken, so the caller then gets null just as for a
            // validation failure.
            JToken updateVariableParam = null;

            if (this.Tag is JToken varibleUpdateBeanJToken)
            {
                #region 获取UI属性

                //获取变量ID
                String mbsVariableBean_DataId = varibleUpdateBeanJToken.Value<String>("Id");

                //获取多语言文本
                String messageType_Error = LanguageHelper.Translate("${MBS.MessageType.Error}");
                // All message texts are translated up front; each check below shows at most one
                // message and then returns null.
                String nameNull = LanguageHelper.Translate("${MBS.GUI.Variable.NameNULL}");
                String nameRepeat = LanguageHelper.Translate("${MBS.GUI.Variable.NameRepeat}");
                String variableTooLong = LanguageHelper.Translate("${MBS.GUI.Variable.NameIsTooLong}");
                String dataTypeNull = LanguageHelper.Translate("${MBS.GUI.Variable.DataTypeNULL}");
                String iOTypeNull = LanguageHelper.Translate("${MBS.GUI.Variable.IOTypeNULL}");
                String addrOffsetNull = LanguageHelper.Translate("${MBS.GUI.Variable.AddrOffsetNULL}");
                String bitOffsetNull = LanguageHelper.Translate("${MBS.GUI.Variable.BitOffsetNULL}");

                //获取输入框属性
                String varibleUpdateBean_Name_Text = nameTB.Text.Trim();
                // The data type is the selected plain string item. The read/write type is the
                // bound Value column, not the name shown in the combo.
                String varibleUpdateBean_Data_Type_SelectedText = dataTypeCBB.SelectedItem as String;
                String varibleUpdateBean_IO_Type_Text = ioTypeCBB.SelectedValue as String;
                String varibleUpdateBean_Addr_Offset_Text = addrOffsetTB.Text.Trim();
                String varibleUpdateBean_Bit_Offset_SelectedText = bitOffsetCBB.SelectedItem as String;
                Boolean varibleUpdateBean_OPC_Checked = opcCB.Checked;
                String varibleUpdateBean_Desc_Text = descRTB.Text.Trim();

                #endregion

                #region 检查输入数据

                //变量名为空
                if (String.IsNullOrEmpty(varibleUpdateBean_Name_Text))
                {
                    // GUIStack.Peek supplies the owner window, so the message box belongs to the
                    // form currently on top of the stack.
                    MessageBox.Show(GUIStack.Peek(), nameNull, messageType_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    log.Debug("检查完成");
                    return null;
                }

                //变量名过长
                if (varibleUpdateBean_Name_Text.Length > 30)
                {
                    // The name and the limit 30 are the format arguments for the translated text.
                    // For example, a 31-character name is rejected here, while a 30-character name
                    // passes.
                    String variableTooLogStr = String.Format(variableTooLong, varibleUpdateBean_Name_Text, 30);
                    MessageBox.Show(GUIStack.Peek(), variableTooLogStr, messageType_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    log.Debug("检查完成");
                    return null;
                }

                log.Debug("调用全局变量模块检查变量名称是否重复");

                //检查变量名称是否已存在
                Boolean repeat = false;
                // The request body carries the trimmed name and this variable's Id taken from Tag.
                JToken nameRepeatBean = new JObject();
                nameRepeatBean["Name"] = varibleUpdateBean_Name_Text;
                nameRepeatBean["DataId"] = mbsVariableBean_DataId;
                ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", nameRepeatBean)
                    .Success((Object repeatObject) =>
                    {
                        log.Debug("全局变量模块成功检查变量名称是否重复");

                        // If the request raises an error, repeat keeps its initial false and
                        // validation continues as if the name were free.
                        repeat = (Boolean)repeatObject;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "全局变量模块未能成功检查变量名称是否重复");
                    })
                    .Request();

                //变量名已存在
                if (repeat)
                {
                    String nameRepeatStr = String.Format(nameRepeat, varibleUpdateBean_Name_Text);
                    MessageBox.Show(GUIStack.Peek(), nameRepeatStr, messageType_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    log.Debug("检查完成");
                    return null;
                }

                //数据类型为空
                if (String.IsNullOrEmpty(varibleUpdateBean_Data_Type_SelectedText))
                {
                    MessageBox.Show(GUIStack.Peek(), dataTypeNull, messageType_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    log.Debug("检查完成");
                    return null;
                }

                //读写类型为空
                if (String.IsNullOrEmpty(varibleUpdateBean_IO_Type_Text))
                {
                    // SelectedValue is the Value text of the selected row, and is null when
                    // nothing is selected.
                    MessageBox.Show(GUIStack.Peek(), iOTypeNull, messageType_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    log.Debug("检查完成");
                    return null;
                }

                //地址偏移为空
                if (String.IsNullOrEmpty(varibleUpdateBean_Addr_Offset_Text))
                {
                    MessageBox.Show(GUIStack.Peek(), addrOffsetNull, messageType_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    log.Debug("检查完成");
                    return null;
                }

                //位偏移为空
                if (String.IsNullOrEmpty(varibleUpdateBean_Bit_Offset_SelectedText))
                {
                    MessageBox.Show(GUIStack.Peek(), bitOffsetNull, messageType_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    log.Debug("检查完成");
                    return null;
                }

                #endregion

                #region 构建参数

                //克隆原始的更新变量参数
                updateVariableParam = varibleUpdateBeanJToken.DeepClone();

                //获取地址偏移和位偏移的整型值
                if (!Int32.TryParse(varibleUpdateBean_Addr_Offset_Text, out Int32 addrOffsetValue))
                {
                    // Text that is not numeric, or that is out of range (for example 3000000000
                    // exceeds Int32), fails TryParse and is reported with the same message as an
                    // empty field.
                    MessageBox.Show(GUIStack.Peek(), addrOffsetNull, messageType_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    log.Debug("检查完成");
                    return null;
                }
                // Parse has no fallback here, so every bit offset item must be integer text; the
                // empty case was already rejected above.
                Int32 bitOffsetValue = Int32.Parse(varibleUpdateBean_Bit_Offset_SelectedText);

                //将各个参数覆盖至更新变量参数上 优先使用变量参数
                updateVariableParam["Name"] = varibleUpdateBean_Name_Text;
                // The result is a deep copy of Tag, so Tag itself stays untouched. Fields not
                // overwritten here, such as Id, pass through to the update request unchanged.
                updateVariableParam["DataType"] = varibleUpdateBean_Data_Type_SelectedText;
                updateVariableParam["IOType"] = varibleUpdateBean_IO_Type_Text;
                // Both offsets are written as integers, although RenderUI read them as strings;
                // for example, the text "12" becomes the number 12.
                updateVariableParam["AddrOffset"] = addrOffsetValue;
                updateVariableParam["BitOffset"] = bitOffsetValue;
                updateVariableParam["OPC"] = varibleUpdateBean_OPC_Checked;
                updateVariableParam["Description"] = varibleUpdateBean_Desc_Text;

                #endregion
            }

            log.Debug("检查完成");

            // Null means the input was rejected or there was no Tag; otherwise the caller sends
            // this token as the update body.
            return updateVariableParam;
        }

        /// <summary>
        /// 特殊变量类型下拉框选中项变化
        /// 当用户输入的变量数据类型为BOOL时，
        /// 开启位偏移checkbox输入框
        /// </summary>
        /// <param name="sender">控件</param>
        /// <param name="e">事件参数</param>
        private void dataTypeCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the selection changes made by InitializeComponent and RenderUI, both of
            // which set the flag while filling the combos.
            if (ShieldEvent == true)
                return;

            ShieldEvent = true;

            //获取数据类型；若为BOOL则要启用位偏移
            String dataTypeSelectedItemText = dataTypeCBB.SelectedItem as String;

            //若数据类型为BOOL类型
            if (dataTypeSelectedItemText == "BOOL")
                bitOffsetCBB.Enabled = true;
            //若数据类型非BOOL类型
            else
            {
                // Selecting "0" before disabling makes CheckVariable read 0 for a non-BOOL type,
                // provided "0" is one of the combo's items.
                bitOffsetCBB.SelectedItem = "0";
                bitOffsetCBB.Enabled = false;
            }

            ShieldEvent = false;
        }
    }
}
