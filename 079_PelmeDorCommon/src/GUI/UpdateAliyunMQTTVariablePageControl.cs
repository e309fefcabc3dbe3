/*
 * Builds the page for editing an existing variable whose JToken, with Id, Name, DataType, IOType,
 * OPC and Description, is placed in Tag. RenderUI loads the same two lookup lists as the add page,
 * binds them, caches translated messages and then fills the controls from Tag. CheckVariable runs
 * the same ordered checks, but the duplicate-name request also carries the variable's Id. On
 * success it returns a deep copy of the Tag token with the edited fields replaced, or null after
 * one error box. CloseUI releases the tables and injected services, which must be set again before
 * another RenderUI.
 */
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 修改变量界面控件
    /// </summary>
    [AppUI(Name = "UpdateAliyunMQTTVariablePageControl", Type = typeof(UpdateAliyunMQTTVariablePageControl))]
    public partial class UpdateAliyunMQTTVariablePageControl : UserControl, IAppUI
    {
        /// <summary>
        /// One logger is shared by every instance of this page.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端代理
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 多语言助手
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// Bound to dataTypeCBB. RenderUI creates or clears it, and CloseUI disposes it and sets it
        /// to null.
        /// </summary>
        DataTable DataTypeDataTable = null;
        /// <summary>
        /// Bound to ioTypeCBB, with the same lifecycle as DataTypeDataTable.
        /// </summary>
        DataTable IOTypeDataTable = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdateAliyunMQTTVariablePageControl()
        {
            // Controls only; lists and values from Tag are filled in by RenderUI.
            InitializeComponent();
        }

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            // 检查并获取界面参数
            if (!(this.Tag is JToken variableJToken)) return;

            // 加载枚举数据
            if (DataTypeDataTable == null)
            {
                // Columns are added only when the table is first created, so a repeated RenderUI
                // reuses them.
                DataTypeDataTable = new DataTable();
                DataTypeDataTable.Columns.Add("Name");
                DataTypeDataTable.Columns.Add("Value");
            }
            if (DataTypeDataTable.Rows.Count > 0)
            {
                // Emptied first so that reloading does not duplicate rows.
                DataTypeDataTable.Rows.Clear();
            }
            if (IOTypeDataTable == null)
            {
                IOTypeDataTable = new DataTable();
                IOTypeDataTable.Columns.Add("Name");
                IOTypeDataTable.Columns.Add("Value");
            }
            if (IOTypeDataTable.Rows.Count > 0)
            {
                IOTypeDataTable.Rows.Clear();
            }
            // Both loaders append to the emptied tables, so the tables must exist first.
            LoadDataTypeList();
            LoadIOTypeList();

            // CBB
            this.dataTypeCBB.DisplayMember = "Name";
            this.dataTypeCBB.ValueMember = "Value";
            this.dataTypeCBB.DataSource = DataTypeDataTable;
            // Picks row 0 as a default, or -1 when the list is empty; the stored value from Tag
            // replaces it further down.
            this.dataTypeCBB.SelectedIndex = this.dataTypeCBB.Items.Count > 0 ? 0 : -1;
            this.ioTypeCBB.DisplayMember = "Name";
            this.ioTypeCBB.ValueMember = "Value";
            this.ioTypeCBB.DataSource = IOTypeDataTable;
            this.ioTypeCBB.SelectedIndex = this.ioTypeCBB.Items.Count > 0 ? 0 : -1;

            // 获取多语言文本
            ErrorText = LanguageHelper.Translate("${MQTT.Aliyun.MessageType.Error}");
            // Until this runs these fields are null, so CheckVariable needs RenderUI to have run
            // first.
            NameNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.NameNULL}");
            NameRepeatText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.NameRepeat}");
            NameTooLongText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.NameIsTooLong}");
            DataTypeNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.DataTypeNULL}");
            IOTypeNULLText = LanguageHelper.Translate("${MQTT.Aliyun.GUI.Variable.IOTypeNULL}");

            // 渲染其他信息
            string name = variableJToken.Value<string>("Name");
            string dataType = variableJToken.Value<string>("DataType");
            string ioType = variableJToken.Value<string>("IOType");
            bool opc = variableJToken.Value<bool>("OPC");
            string description = variableJToken.Value<string>("Description");
            this.nameTB.Text = name;
            // The selection is matched against the Value column, which for data types holds the
            // same name that is displayed.
            this.dataTypeCBB.SelectedValue = dataType;
            // The I/O type is matched against the stored Value column, not the displayed Name.
            ioTypeCBB.SelectedValue = ioType;
            this.opcCB.Checked = opc;
            this.descriptionRTB.Text = description;
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            if (DataTypeDataTable != null)
            {
                // Set to null after disposal so the next RenderUI builds new tables.
                DataTypeDataTable.Dispose();
                DataTypeDataTable = null;
            }
            if (IOTypeDataTable != null)
            {
                IOTypeDataTable.Dispose();
                IOTypeDataTable = null;
            }
            // Until these are injected again, RenderUI, CheckVariable and ShowMessageBox cannot
            // work.
            GUIStack = null;
            ServerClient = null;
            LanguageHelper = null;
        }

        /// <summary>
        /// 检查界面上的变量配置是否合法
        /// </summary>
        /// <returns>界面上的变量配置</returns>
        public JToken CheckVariable()
        {
            log.Debug("检查用户输入的数据是否正确...");
            // Stays null for every rejected input, each time after a message box.
            JToken variableJToken = null;
            // 获取界面参数
            if (!(this.Tag is JToken oldVariableJToken)) return variableJToken;
            // The variable's own Id, sent as DataId in the duplicate check.
            string id = oldVariableJToken.Value<string>("Id");
            // After trimming, a blank name becomes empty and is rejected, and the 30-character
            // limit applies to the trimmed text.
            string name = this.nameTB.Text.Trim();
            string dataType = this.dataTypeCBB.SelectedValue as string;
            string ioType = this.ioTypeCBB.SelectedValue as string;
            bool opc = opcCB.Checked;
            string description = this.descriptionRTB.Text;

            // 检查变量名称是否为空
            if (string.IsNullOrEmpty(name))
            {
                // 提示用户
                ShowMessageBox(NameNULLText);
                // The checks stop at the first failure: empty name, then length, duplicate, data
                // type, I/O type.
                return variableJToken;
            }
            // 检查变量名称
            if (name.Length > 30)
            {
                //提示用户
                string param = string.Format(NameTooLongText, name, 30);
                // {0} is the name and {1} is 30 in the translated template.
                ShowMessageBox(param);
                return variableJToken;
            }

            log.Debug("调用全局变量模块检查变量名称是否重复");
            JToken repeatJToken = new JObject();
            repeatJToken["Name"] = name;
            // Unlike the add page, the request also identifies the variable being edited by its
            // Id.
            repeatJToken["DataId"] = id;
            bool repeat = false;
            ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", repeatJToken).Success((repeatObject) =>
            {
                log.Debug("全局变量模块成功检查变量名称是否重复");
                // On the Error path this never runs, repeat stays false, and the name passes.
                repeat = (bool)repeatObject;
            }).Error((ex) =>
            {
                log.Error(ex, "全局变量模块未能成功检查变量名称是否重复");
            }).Request();
            // Read as soon as Request() returns, so this depends on the Success callback having
            // run by then.
            if (repeat)
            {
                //提示用户
                string param = string.Format(NameRepeatText, name);
                ShowMessageBox(param);
                return variableJToken;
            }

            // Null when the list is empty or nothing is selected.
            if (string.IsNullOrEmpty(dataType))
            {
                ShowMessageBox(DataTypeNULLText);
                return variableJToken;
            }
            if (string.IsNullOrEmpty(ioType))
            {
                ShowMessageBox(IOTypeNULLText);
                return variableJToken;
            }

            // DeepClone leaves the Tag token unchanged, and properties not edited here, such as Id
            // and ParentId, carry over to the result.
            variableJToken = oldVariableJToken.DeepClone();
            variableJToken["Name"] = name;
            variableJToken["DataType"] = dataType;
            variableJToken["IOType"] = ioType;
            variableJToken["OPC"] = opc;
            variableJToken["Description"] = description;
            log.Debug("检查完成");
            return variableJToken;
        }

        /// <summary>
        /// 错误
        /// </summary>
        private string ErrorText;

        /// <summary>
        /// 名称为空
        /// </summary>
        private string NameNULLText;

        /// <summary>
        /// 名称重复
        /// </summary>
        private string NameRepeatText;

        /// <summary>
        /// 名称过长
        /// </summary>
        private string NameTooLongText;

        /// <summary>
        /// 数据类型为空
        /// </summary>
        private string DataTypeNULLText;

        /// <summary>
        /// 读写类型为空
        /// </summary>
        private string IOTypeNULLText;

        /// <summary>
        /// 弹出消息框
        /// </summary>
        /// <param name="param">参数</param>
        private void ShowMessageBox(string param)
        {
            // The dialog is owned by the top of the GUI stack and uses the translated ErrorText as
            // its caption.
            MessageBox.Show(GUIStack.Peek(), param, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 加载数据类型列表
        /// </summary>
        private void LoadDataTypeList()
        {
            log.Debug("调用配置模块获取阿里云MQTT数据类型列表");
            JArray dataTypeJArray = null;
            ServerClient.CreateRequest("/Config/MQTT/Aliyun/GetDataTypeList", null).Success((dataTypeListObject) =>
            {
                log.Debug("配置模块成功获取阿里云MQTT数据类型列表");
                // A null or non-array response gives null here, which leaves the data type list
                // empty.
                dataTypeJArray = dataTypeListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "配置模块未能成功获取阿里云MQTT数据类型列表");
            }).Request();

            // 检查阿里云数据类型
            if (dataTypeJArray is null) return;
            if (dataTypeJArray.Count < 1) return;

            foreach (JToken dataTypeJToken in dataTypeJArray)
            {
                string dataTypeName = dataTypeJToken.Value<string>("Name");
                DataRow dataRow = DataTypeDataTable.NewRow();
                dataRow["Name"] = dataTypeName;
                // Data type entries have only Name, so it fills both columns.
                dataRow["Value"] = dataTypeName;
                DataTypeDataTable.Rows.Add(dataRow);
            }
        }

        /// <summary>
        /// 加载读写类型列表
        /// </summary>
        private void LoadIOTypeList()
        {
            log.Debug("调用配置模块获取MQTT读写类型列表");
            JArray ioTypeJArray = null;
            ServerClient.CreateRequest("/Config/MQTT/GetIOTypeList", null).Success((ioTypeListObject) =>
            {
                log.Debug("配置模块成功获取MQTT读写类型列表");
                // A null or non-array response leaves the I/O type list empty.
                ioTypeJArray = ioTypeListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "配置模块未能成功获取MQTT读写类型列表");
            }).Request();

            // 检查MQTT读写类型
            if (ioTypeJArray is null) return;
            if (ioTypeJArray.Count < 1) return;

            foreach (JToken ioTypeJToken in ioTypeJArray)
            {
                string ioTypeName = ioTypeJToken.Value<string>("Name");
                string ioTypeValue = ioTypeJToken.Value<string>("Value");

                DataRow dataRow = IOTypeDataTable.NewRow();
                dataRow["Name"] = ioTypeName;
                // The stored Value can differ from the displayed Name, and this column is what
                // SelectedValue matches in RenderUI.
                dataRow["Value"] = ioTypeValue;
                IOTypeDataTable.Rows.Add(dataRow);
            }
        }
    }
}
