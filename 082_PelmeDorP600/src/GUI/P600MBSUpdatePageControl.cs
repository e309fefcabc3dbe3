/*
 * Edit page for one MBS record's connection settings: position, protocol, port, delay, timeout and
 * serial port. RenderUI takes the record from Tag, fills the three combo boxes from config-service
 * lists and the number boxes from the record. It then sets which inputs are usable for the
 * protocol and loads the translated error texts. Check reads the inputs back and stops on the
 * first missing value with a message box and null. Otherwise it returns a parameter object that
 * also carries the record's serial settings unchanged. RenderUI must run before Check, because
 * Check's messages use the texts RenderUI loads.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using System.Collections.Generic;

namespace PelmeDor.P600.GUI
{
    /// <summary>
    /// P600MBS更新页面
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "P600MBSUpdatePageControl", Type = typeof(P600MBSUpdatePageControl))]
    public partial class P600MBSUpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 记錄器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言翻译器
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 错误
        /// </summary>
        string ErrorText;

        /// <summary>
        /// 位置为空
        /// </summary>
        string PositionNULLText;

        /// <summary>
        /// 延迟时间为空
        /// </summary>
        string DelayTimeNULLText;

        /// <summary>
        /// 超时时间为空
        /// </summary>
        string TimeoutNULLText;

        /// <summary>
        /// 协议为空
        /// </summary>
        string ProtocolNULLText;

        /// <summary>
        /// 端口为空
        /// </summary>
        string PortNULLText;

        /// <summary>
        /// COM端口为空
        /// </summary>
        string DataIdNULL;

        /// <summary>
        /// 是否屏蔽事件
        /// </summary>
        bool ShieldEvent;

        /// <summary>
        /// 渲染事件
        /// </summary>
        public void RenderUI()
        {
            // The flag is set because assigning DataSource and SelectedValue below raises
            // SelectedIndexChanged, and the handler must ignore those events. Every exit path
            // clears the flag.
            ShieldEvent = true;

            var mbsJToken = this.Tag as JToken;
            if (mbsJToken == null)
            {
                ShieldEvent = false;
                return;
            }

            var enable = mbsJToken.Value<Boolean>("Enable");
            // For a disabled record every control stays empty, and Check also returns null for it.
            if (!enable)
            {
                ShieldEvent = false;
                return;
            }

            var parentId = mbsJToken.Value<string>("ParentId");
            var protocol = mbsJToken.Value<string>("Protocol");

            // 展示位置
            var position = mbsJToken.Value<string>("Position");
            // The record's own position is added first, and the service list is appended after it.
            // With record "A" and list ["A","B"], the items are A, A, B.
            this.positionCBB.Items.Add(position);

            log.Debug("调用配置模块获取MBS位置列表");
            JArray positionJArray = null;  
            ServerClient.CreateRequest("/Config/MBS/GetPositionList", null).
                Success((positionListObject) =>
                {
                    log.Debug("配置模块成功获取MBS位置列表");
                    positionJArray = positionListObject as JArray;
                }).
                Error((ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MBS位置列表");
                }).
                Request();

            // If the list is empty or the request failed, no SelectedIndex is set and nothing is
            // selected. Check then stops with PositionNULLText.
            if (positionJArray != null && positionJArray.Count >= 1)
            {
                var positionList = positionJArray.ToObject<List<String>>();
                foreach (var p in positionList)
                {
                    this.positionCBB.Items.Add(p);
                }

                // Index 0 is the record's own position added above, so that value is preselected.
                this.positionCBB.SelectedIndex = 0;
            }

            log.Debug("调用配置模块获取MBS协议列表");
            JArray protocolJArray = null;
            ServerClient.CreateRequest("/Config/MBS/GetProtocolList", null).
                Success((protocolListObject) =>
                {
                    log.Debug("配置模块成功获取MBS协议列表");
                    protocolJArray = protocolListObject as JArray;
                }).
                Error((ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MBS协议列表");
                }).
                Request();

            if (protocolJArray != null && protocolJArray.Count >= 1)
            {
                // 展示协议
                var table = new DataTable();
                table.Columns.Add("Name");
                table.Columns.Add("Value");
                table.Columns.Add("OrderNumber");
                foreach (var p in protocolJArray)
                {
                    var name = p.Value<string>("Name");
                    var value = p.Value<string>("Value");
                    var orderNumber = p.Value<int>("OrderNumber");

                    var row = table.NewRow();
                    row["Name"] = name;
                    row["Value"] = value;
                    row["OrderNumber"] = orderNumber;
                    table.Rows.Add(row);
                }

                this.protocolCBB.DisplayMember = "Name";
                this.protocolCBB.ValueMember = "Value";
                this.protocolCBB.DataSource = table;
                // The row whose Value equals the record's Protocol string becomes the selection.
                this.protocolCBB.SelectedValue = protocol;
            }

            // 展示端口
            var port = mbsJToken.Value<string>("Port");
            // Port is copied as text, while DelayTime and Timeout are read as integers and written
            // back as text.
            this.portTB.Text = port;

            // 展示延迟时间
            var delayTime = mbsJToken.Value<Int32>("DelayTime");
            this.delayTimeTB.Text = delayTime.ToString();

            // 展示超时
            var timeout = mbsJToken.Value<Int32>("Timeout");
            this.timeoutTB.Text = timeout.ToString();

            // 展示COM端口
            var dataId = mbsJToken.Value<string>("DataId");
            log.Debug("调用配置模块获取串行端口列表");
            JArray portJArray = null;
            // The serial port list is requested with the record's ParentId.
            ServerClient.CreateRequest("/Config/MBS/COM/GetPortList", parentId).
                Success((portListObject) =>
                {
                    log.Debug("配置模块成功获取串行端口列表");
                    portJArray = portListObject as JArray;
                }).
                Error((ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取串行端口列表");
                }).
                Request();

            // Name is shown, and Id is returned as SelectedValue and matched against the record's
            // DataId.
            if (portJArray != null && portJArray.Count >= 1)
            {
                var dtpp = new DataTable();
                dtpp.Columns.Add("Name");
                dtpp.Columns.Add("Id");
                foreach (var p in portJArray)
                {
                    var name = p.Value<string>("Name");
                    var id = p.Value<string>("Id");

                    var row = dtpp.NewRow();
                    row["Name"] = name;
                    row["Id"] = id;
                    dtpp.Rows.Add(row);
                }

                this.comPortCBB.DisplayMember = "Name";
                this.comPortCBB.ValueMember = "Id";
                this.comPortCBB.DataSource = dtpp;
                this.comPortCBB.SelectedValue = dataId;
            }

            // 根据协议过滤控件属性
            if (protocol == "MODBUS_TCP")
            {
                // TCP
                this.portTB.Enabled = true;
                // With TCP the serial box is turned off. With RTU only the port box is turned off,
                // and the serial box keeps its current state.
                this.comPortCBB.Enabled = false;
            }
            else if (protocol == "MODBUS_RTU")
            {
                // RTU
                this.portTB.Enabled = false;
            }

            // 加载语言
            ErrorText = LanguageHelper.Translate("${MBS.MessageType.Error}");
            // These texts are loaded at the end of RenderUI. Check uses them as the text of its
            // error messages.
            PositionNULLText = LanguageHelper.Translate("${MBS.GUI.PositionNULL}");
            DelayTimeNULLText = LanguageHelper.Translate("${MBS.GUI.DelayTimeNULL}");
            TimeoutNULLText = LanguageHelper.Translate("${MBS.GUI.TimeoutNULL}");
            ProtocolNULLText = LanguageHelper.Translate("${MBS.GUI.ProtocolNULL}");
            PortNULLText = LanguageHelper.Translate("${MBS.GUI.PortNULL}");
            DataIdNULL = LanguageHelper.Translate("${MBS.GUI.DataIdNULL}");

            ShieldEvent = false;
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            // Dropping the resources means Check cannot show its messages after CloseUI.
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public P600MBSUpdatePageControl()
        {
            // InitializeComponent creates the labels, combo boxes and number boxes that RenderUI
            // and Check use.
            InitializeComponent();
        }

        /// <summary>
        /// 检查
        /// </summary>
        public JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");
            JToken paramJToken = null;

            var mbsJToken = this.Tag as JToken;
            if (mbsJToken == null)
            {
                return paramJToken;
            }

            // A missing or disabled record gives null without any message, the same result as a
            // failed check.
            var enable = mbsJToken.Value<Boolean>("Enable");
            if (!enable)
            {
                return paramJToken;
            }

            var mbsId = mbsJToken.Value<string>("Id");

            // The serial settings come from the stored record and not from the form, so Check
            // passes them through unchanged.
            var baudReate = mbsJToken.Value<string>("BaudRate");
            var dataBit = mbsJToken.Value<string>("DataBit");
            var checkBit = mbsJToken.Value<string>("CheckBit");
            var stopBit = mbsJToken.Value<string>("StopBit");

            // Position is the selected item itself. Protocol and DataId are the Value and Id
            // columns of the bound tables.
            var position = this.positionCBB.SelectedItem as string;
            var delayTime = this.delayTimeTB.Text.Trim();
            var timeout = this.timeoutTB.Text.Trim();
            var protocol = this.protocolCBB.SelectedValue as string;
            var port = this.portTB.Text.Trim();
            var dataId = this.comPortCBB.SelectedValue as string;

            // 检查数据
            if (string.IsNullOrEmpty(position))
            {
                MessageBox.Show(GUIStack.Peek(), PositionNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // The starting values, 0 here and 1000 for timeout, never reach the result. Empty text
            // returns before they are used, and any other text replaces them.
            var delayTimeNumber = 0;
            if (string.IsNullOrEmpty(delayTime))
            {
                MessageBox.Show(GUIStack.Peek(), DelayTimeNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            else
            {
                // The text is trimmed before parsing, so " 250 " becomes 250.
                delayTimeNumber = int.Parse(delayTime);
            }

            var timeoutNumber = 1000;
            if (string.IsNullOrEmpty(timeout))
            {
                MessageBox.Show(GUIStack.Peek(), TimeoutNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            else
            {
                timeoutNumber = int.Parse(timeout);
            }

            // The checks run in the order position, delay, timeout, protocol, port, serial port,
            // and only the first failure is reported.
            if (string.IsNullOrEmpty(protocol))
            {
                MessageBox.Show(GUIStack.Peek(), ProtocolNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // Port is required unless the protocol is RTU, where the box is disabled.
            if (protocol != "MODBUS_RTU" && string.IsNullOrEmpty(port))
            {
                // Under TCP an empty port fails. Under RTU the port may be empty.
                MessageBox.Show(GUIStack.Peek(), PortNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // DataId is required unless the protocol is TCP, where the serial port box is disabled.
            if (protocol != "MODBUS_TCP" && string.IsNullOrEmpty(dataId))
            {
                MessageBox.Show(GUIStack.Peek(), DataIdNULL, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // Port and DataId are always written, even for the protocol that does not require
            // them. For example, a TCP record still carries whatever serial port is selected.
            paramJToken = new JObject();
            paramJToken["MBSId"] = mbsId;
            paramJToken["Position"] = position;
            paramJToken["DelayTime"] = delayTimeNumber;
            paramJToken["Timeout"] = timeoutNumber;
            paramJToken["Protocol"] = protocol;
            paramJToken["Port"] = port;
            paramJToken["DataId"] = dataId;
            paramJToken["BaudRate"] = baudReate;
            paramJToken["DataBit"] = dataBit;
            paramJToken["CheckBit"] = checkBit;
            paramJToken["StopBit"] = stopBit;

            return paramJToken;
        }

        /// <summary>
        /// 协议选择框选择事件
        /// </summary>
        private void protocolCBB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The handler does nothing while RenderUI holds the flag. After that, only a user's
            // choice reaches the branches below.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                var protocol = this.protocolCBB.SelectedValue as string;
                if (protocol != null && protocol.Length > 0)
                {
                    // TCP turns the port box on and the serial box off, and RTU does the reverse.
                    // Any other protocol value leaves both boxes as they are.
                    if (protocol == "MODBUS_TCP")
                    {
                        // TCP
                        this.portTB.Enabled = true;
                        this.comPortCBB.Enabled = false;
                    }
                    else if (protocol == "MODBUS_RTU")
                    {
                        // RTU
                        this.portTB.Enabled = false;
                        this.comPortCBB.Enabled = true;
                    }
                }

                ShieldEvent = false;
            }
        }
    }
}
