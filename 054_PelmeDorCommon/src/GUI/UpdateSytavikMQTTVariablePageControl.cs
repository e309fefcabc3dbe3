/*
 * Supplies the edit fields for one Sytavik MQTT variable and turns them back into a JSON object.
 * RenderUI runs from the Load handler. It fills the data type, IO type and QoS boxes through three
 * ServerClient requests, reading each result as soon as Request() returns. It then copies values
 * from the JToken in Tag, or applies defaults when Tag holds none. CheckVariable reads the fields
 * and validates them in a fixed order, making one request to check the name for duplicates. It
 * either shows the first failure in a warning box and returns null, or returns the filled JToken.
 * CloseUI drops the injected resources, after which neither method can run.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 修改创恒MQTT变量界面控件类
    /// </summary>
    [AppUI(Name = "UpdateSytavikMQTTVariablePageControl", Type = typeof(UpdateSytavikMQTTVariablePageControl))]
    public partial class UpdateSytavikMQTTVariablePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 创建修改创恒MQTT变量界面控件类对象
        /// </summary>
        public UpdateSytavikMQTTVariablePageControl()
        {
            // Wires the Load event to the handler that calls RenderUI, so the lists are fetched
            // when the control loads, not when it is constructed.
            InitializeComponent();
        }

        /// <summary>
        /// 事件通道客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言辅助对象
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 图形界面栈对象
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 渲染图形界面控件触发函数
        /// </summary>
        public void RenderUI()
        {
            // 初始化数据类型下拉框
            log.Debug("调用公共模块获取MQTT数据类型列表");
            // Assigned only inside the Success callback; it stays null when the request fails or
            // returns something other than a JArray, since the as cast below yields null then.
            JArray dataTypeJArray = null;
            ServerClient.CreateRequest("/TRSM/GetDataTypeList", null)
            .Success((dataTypeListObject) =>
            {
                log.Debug("公共模块成功获取MQTT数据类型列表");
                dataTypeJArray = dataTypeListObject as JArray;
            })
            .Error((ex) =>
            {
                log.Error(ex, "公共模块未能成功获取MQTT数据类型列表");
            })
            .Request();
            // An empty or failed result leaves dataTypeCBB with no items, and the new-variable
            // branch then leaves it without a selection.
            if (dataTypeJArray != null && dataTypeJArray.Count > 0)
            {
                // Items are appended without clearing the list first, whereas the IO type and QoS
                // boxes replace their DataSource each time.
                foreach (JToken dataTypeJToken in dataTypeJArray)
                {
                    // Only each entry's Name is kept, as a plain string item, which is why
                    // CheckVariable reads this box through SelectedItem as string.
                    string name = dataTypeJToken.Value<string>("Name");
                    this.dataTypeCBB.Items.Add(name);
                }
            }

            // 初始化创恒MQTT物联网数据读写类型下拉框
            log.Debug("调用配置模块获取创恒MQTT读写类型列表");
            JArray ioTypeJArray = null;
            ServerClient.CreateRequest("/Config/MQTT/Sytavik/GetIOTypeList", null)
            .Success((ioTypeListObject) =>
            {
                log.Debug("配置模块成功获取创恒MQTT读写类型列表");
                ioTypeJArray = ioTypeListObject as JArray;
            })
            .Error((ex) =>
            {
                log.Error(ex, "配置模块未能成功获取创恒MQTT读写类型列表");
            })
            .Request();
            if (ioTypeJArray != null && ioTypeJArray.Count > 0)
            {
                // Columns added by name alone hold strings, so SelectedValue comes back as a
                // string and the as string casts in CheckVariable succeed.
                DataTable ioTypeDataTable = new DataTable();
                ioTypeDataTable.Columns.Add("Name");
                ioTypeDataTable.Columns.Add("Value");
                foreach (JToken ioTypeJToken in ioTypeJArray)
                {
                    string name = ioTypeJToken.Value<string>("Name");
                    string value = ioTypeJToken.Value<string>("Value");
                    DataRow ioTypeDataRow = ioTypeDataTable.NewRow();
                    ioTypeDataRow["Name"] = name;
                    ioTypeDataRow["Value"] = value;
                    ioTypeDataTable.Rows.Add(ioTypeDataRow);
                }
                this.ioTypeCBB.DisplayMember = "Name";
                this.ioTypeCBB.ValueMember = "Value";
                // The box shows each row's Name while SelectedValue reports its Value; a row with
                // Name "A" and Value "1" displays A and yields "1".
                this.ioTypeCBB.DataSource = ioTypeDataTable;
            }

            // 初始化服务质量下拉框
            log.Debug("调用配置模块获取MQTT服务质量");
            // Fetched and bound the same way as the IO types, into a Name/Value table.
            JArray qosJArray = null;
            ServerClient.CreateRequest("/Config/MQTT/GetAllQosList", null)
            .Success((qosListObject) =>
            {
                log.Debug("配置模块成功获取MQTT服务质量");
                qosJArray = qosListObject as JArray;
            })
            .Error((ex) =>
            {
                log.Error(ex, "配置模块未能成功获取MQTT服务质量");
            })
            .Request();
            // Failure is handled as for the IO types: no DataSource is set, and the combo box is
            // left without a selection further down.
            if (qosJArray != null && qosJArray.Count > 0)
            {
                DataTable qosDataTable = new DataTable();
                qosDataTable.Columns.Add("Name");
                qosDataTable.Columns.Add("Value");
                foreach (JToken qosJToken in qosJArray)
                {
                    string name = qosJToken.Value<string>("Name");
                    string value = qosJToken.Value<string>("Value");
                    DataRow qosDataRow = qosDataTable.NewRow();
                    qosDataRow["Name"] = name;
                    qosDataRow["Value"] = value;
                    qosDataTable.Rows.Add(qosDataRow);
                }
                this.qosCBB.DisplayMember = "Name";
                this.qosCBB.ValueMember = "Value";
                this.qosCBB.DataSource = qosDataTable;
            }

            // 初始化用户输入数据组件（修改的数据可能有默认填充，新增的数据没有默认填充）
            JToken variableJToken = this.Tag as JToken;
            // The form sets this Tag to the same JToken object it received, so CheckVariable later
            // writes the edited fields into that object.
            if (variableJToken != null)
            {
                string name = variableJToken.Value<string>("Name");
                string dataType = variableJToken.Value<string>("DataType");
                string ioType = variableJToken.Value<string>("IOType");
                string qos = variableJToken.Value<string>("QoS");
                // Read as a string so it can go straight into the IntegerBox text; CheckVariable
                // stores it back as a number.
                string interval = variableJToken.Value<string>("Interval");
                bool history = variableJToken.Value<bool>("History");
                bool opc = variableJToken.Value<bool>("OPC");
                string description = variableJToken.Value<string>("Description");

                this.nameTB.Text = name;
                this.dataTypeCBB.SelectedItem = dataType;
                // Matched against the Value column, not against the displayed Name.
                this.ioTypeCBB.SelectedValue = ioType;
                this.qosCBB.SelectedValue = qos;
                this.intervalTB.Text = interval;
                this.histroyCB.Checked = history;
                this.opcCB.Checked = opc;
                this.descriptionRTB.Text = description;
            }
            else
            {
                // New variable: each box that received items selects its first entry; a box left
                // empty stays unselected, and CheckVariable then reports it as missing.
                if (this.dataTypeCBB.Items.Count > 0)
                {
                    this.dataTypeCBB.SelectedIndex = 0;
                }
                if (this.ioTypeCBB.Items.Count > 0)
                {
                    this.ioTypeCBB.SelectedIndex = 0;
                }
                if (this.qosCBB.Items.Count > 0)
                {
                    this.qosCBB.SelectedIndex = 0;
                }
                // Default for a new variable; CheckVariable parses it to the integer 1000.
                this.intervalTB.Text = "1000";
            }
        }

        /// <summary>
        /// 关闭图形界面控件触发函数
        /// </summary>
        public void CloseUI()
        {
            // After these are cleared, RenderUI and CheckVariable would fail on null; the form
            // calls this from its own CloseUI while closing.
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        /// <summary>
        /// 检查数据触发函数
        /// </summary>
        public JToken CheckVariable()
        {
            log.Debug("检查用户输入的数据是否正确...");
            // 读取多语言配置条目的值
            string warningMessageType = LanguageHelper.Translate("${MQTT.MessageType.Warning}");
            // Every message is translated up front, although at most one of them is shown.
            string nullTip = LanguageHelper.Translate("${MQTT.GUI.Variable.NameNULL}");
            string repeatTip = LanguageHelper.Translate("${MQTT.GUI.Variable.NameRepeat}");
            string nameIsTooLongTip = LanguageHelper.Translate("${MQTT.GUI.Variable.NameIsTooLong}");
            string dataTypeNullTip = LanguageHelper.Translate("${MQTT.GUI.Variable.DataTypeNULL}");
            string ioTypeNullTip = LanguageHelper.Translate("${MQTT.GUI.Variable.IOTypeNULL}");
            string qosNullTip = LanguageHelper.Translate("${MQTT.GUI.Sytavik.Variable.QoSNULL}");
            string intervalNullTip = LanguageHelper.Translate("${MQTT.GUI.Sytavik.Variable.IntervalNULL}");
            JToken jToken = null;
            string tipMessage = null;
            // 读取用户输入的数据
            string name = this.nameTB.Text.Trim();
            // Null when nothing is selected; the checks below treat that as a missing value.
            string dataType = this.dataTypeCBB.SelectedItem as string;
            string ioType = this.ioTypeCBB.SelectedValue as string;
            string qos = this.qosCBB.SelectedValue as string;
            string intervalStr = this.intervalTB.Text.Trim();
            bool history = this.histroyCB.Checked;
            bool opc = this.opcCB.Checked;
            string description = this.descriptionRTB.Text;
            // 检查用户输入数据的合法性
            if (name == null || name.Length < 1)
            {
                // The checks form one else-if chain, so only the first broken rule sets
                // tipMessage: empty name, name too long, duplicate name, then data type, IO type,
                // QoS and interval.
                tipMessage = nullTip;
            }
            else if (name.Length > 30)
            {
                // Passes the trimmed name and the limit 30 as format arguments; a 31-character
                // name stops here, a 30-character one goes on to the duplicate check.
                tipMessage = string.Format(nameIsTooLongTip, name, 30);
            }
            else
            {
                // 【这里不需要用事务通道客户端对象】
                log.Debug("调用全局变量模块检查变量名称是否重复");
                // Built only after both name checks pass, so an empty or overlong name never
                // reaches the server.
                JToken repeatCheckJToken = new JObject();
                repeatCheckJToken["Name"] = name;
                JToken preVariableJToken = this.Tag as JToken;
                if (preVariableJToken != null)
                {
                    string preId = preVariableJToken.Value<string>("Id");
                    // When editing, DataId carries the edited variable's Id along with the name; a
                    // new variable sends Name only.
                    repeatCheckJToken["DataId"] = preId;
                }
                // Stays false if the request fails, so a failed duplicate check lets validation
                // continue.
                bool repeat = false;
                ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", repeatCheckJToken)
                .Success((repeatObject) =>
                {
                    log.Debug("全局变量模块成功检查变量名称是否重复");
                    repeat = (bool)repeatObject;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "全局变量模块未能成功检查变量名称是否重复");
                })
                .Request();
                if (repeat)
                {
                    tipMessage = string.Format(repeatTip, name);
                }
                else if (dataType == null || dataType.Length < 1)
                {
                    tipMessage = dataTypeNullTip;
                }
                else if (ioType == null || ioType.Length < 1)
                {
                    tipMessage = ioTypeNullTip;
                }
                else if (qos == null || qos.Length < 1)
                {
                    tipMessage = qosNullTip;
                }
                else if (intervalStr == null || intervalStr.Length < 1)
                {
                    tipMessage = intervalNullTip;
                }
                else
                {
                    // Reached only with non-empty interval text; "1000" becomes 1000.
                    int interval = int.Parse(intervalStr);
                    // An existing Tag JToken is changed in place, so the caller's object already
                    // holds the new values when it is returned.
                    jToken = this.Tag as JToken;
                    if (jToken == null)
                    {
                        jToken = new JObject();
                    }
                    jToken["Name"] = name;
                    jToken["DataType"] = dataType;
                    jToken["IOType"] = ioType;
                    jToken["QoS"] = qos;
                    // Stored as a JSON number, while RenderUI reads it back as a string.
                    jToken["Interval"] = interval;
                    jToken["History"] = history;
                    jToken["OPC"] = opc;
                    jToken["Description"] = description;
                }
            }
            log.Debug("检查完成");
            // A non-empty message means some rule failed, so jToken is discarded and null is
            // returned.
            if (tipMessage != null && tipMessage.Length > 0)
            {
                // The top of GUIStack, which the hosting form pushed in its RenderUI, owns the
                // warning box.
                MessageBox.Show(GUIStack.Peek(), tipMessage, warningMessageType, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // Non-null only when every check passed and the fields were written.
            return jToken;
        }

        /// <summary>
        /// 初始化图形界面
        /// </summary>
        private void UpdateSytavikMQTTVariablePageControl_Load(object sender, EventArgs e)
        {
            // RenderUI runs again on every Load of the control.
            RenderUI();
        }
    }
}
