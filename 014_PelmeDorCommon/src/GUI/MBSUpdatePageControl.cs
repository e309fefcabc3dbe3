/*
 * Edits the Modbus settings of one MBS record, which is held as a JToken in the control's Tag, and
 * returns the edited values as a new JObject. RenderUI fills the position, protocol, baud rate,
 * data bit, check bit and stop bit lists through a chain of config requests. It then loads the
 * serial port list for the record's parent, selects the record's stored values, and enables either
 * the TCP port box or the serial fields depending on the protocol. Check reads the controls back,
 * stops at the first missing required value with a warning box, and otherwise builds the result.
 * RenderUI and the protocol handler share the ShieldEvent flag so that loading the lists does not
 * trigger the handler. Tag must hold a JToken before RenderUI or Check runs; otherwise RenderUI
 * returns early and Check returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Mimevan.Tools.CSS.Local;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(
    Name = "MBSUpdatePageControl",
    Type = typeof(PelmeDor.Common.GUI.MBSUpdatePageControl)
    )]
    public partial class MBSUpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Sends every list request in RenderUI. Each call reads its result right after Request()
        /// returns, so a result is only seen if the Success callback has run by then.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Supplies the translated warning texts that Check shows.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Check uses GUIStack.Peek() as the owner window of its warning boxes.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// True while RenderUI or protocolCBB_SelectedIndexChanged is changing controls, so the
        /// handler skips selection changes made by code, such as the first row being selected when
        /// protocolCBB.DataSource is set. Every early return in RenderUI clears it again before
        /// leaving.
        /// </summary>
        private bool ShieldEvent = false;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public MBSUpdatePageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            ShieldEvent = true;

            // Tag carries the record being edited. Without a JToken there are no values to show,
            // so not even the lists are loaded.
            JToken instanceJToken = Tag as JToken;

            if (instanceJToken == null)
            {
                ShieldEvent = false;
                return;
            }

            log.Debug("调用配置模块获取MBS位置列表");

            JArray positionJArray = null;

            // The callbacks only store the array. A failed request leaves positionJArray null, and
            // the check below then ends rendering. Each later list request follows the same
            // pattern, so one failed or empty list leaves every later list and all the stored
            // values unset.
            ServerClient.CreateRequest("/Config/MBS/GetPositionList", null)
                .Success((object positionListObject) =>
                {
                    log.Debug("配置模块成功获取MBS位置列表");
                    positionJArray = positionListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MBS位置列表");
                })
                .Request();

            if (positionJArray == null)
            {
                ShieldEvent = false;
                return;
            }

            // An empty array is handled the same way as a failed request.
            if (positionJArray.Count < 1)
            {
                ShieldEvent = false;
                return;
            }

            // Each element is converted to a string so that SelectedItem can later match it
            // against the record's Position string.
            List<string> positionList = positionJArray.ToObject<List<string>>();

            if (positionList == null)
            {
                ShieldEvent = false;
                return;
            }

            if (positionList.Count < 1)
            {
                ShieldEvent = false;
                return;
            }

            foreach (string position in positionList)
            {
                positionCBB.Items.Add(position);
            }

            // No position is selected until the record's value is applied further down.
            positionCBB.SelectedIndex = -1;


            log.Debug("调用配置模块获取MBS协议列表");

            JArray protocolJArray = null;

            ServerClient.CreateRequest("/Config/MBS/GetProtocolList", null)
                .Success((object protocolListObject) =>
                {
                    log.Debug("配置模块成功获取MBS协议列表");
                    protocolJArray = protocolListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MBS协议列表");
                })
                .Request();

            if (protocolJArray == null)
            {
                ShieldEvent = false;
                return;
            }

            if (protocolJArray.Count < 1)
            {
                ShieldEvent = false;
                return;
            }

            // Protocols are bound through a table so that the combo shows the Name column while
            // SelectedValue yields the Value column, which is compared with MODBUS_TCP and
            // MODBUS_RTU. Columns added without a type hold strings, which is why SelectedValue
            // can be read with 'as string'.
            DataTable protocolDT = new DataTable();
            protocolDT.Columns.Add("Name");
            protocolDT.Columns.Add("Value");
            protocolDT.Columns.Add("OrderNumber");

            foreach (JToken protocolJToken in protocolJArray)
            {
                string protocolName = protocolJToken.Value<string>("Name");
                string protocolValue = protocolJToken.Value<string>("Value");
                int protocolOrderNumber = protocolJToken.Value<int>("OrderNumber");

                DataRow protocol = protocolDT.NewRow();
                protocol["Name"] = protocolName;
                protocol["Value"] = protocolValue;
                protocol["OrderNumber"] = protocolOrderNumber;

                protocolDT.Rows.Add(protocol);
            }

            protocolCBB.DisplayMember = "Name";
            protocolCBB.ValueMember = "Value";
            // Setting DataSource selects the first row and raises SelectedIndexChanged.
            // ShieldEvent is still true here, so the handler ignores it.
            protocolCBB.DataSource = protocolDT;
            // Cleared so that no protocol appears chosen until the stored one is applied.
            protocolCBB.SelectedIndex = -1;


            log.Debug("调用配置模块获取MBS波特率列表");

            JArray baudRateJArray = null;

            ServerClient.CreateRequest("/Config/MBS/GetBaudRateList", null)
                .Success((object baudRateListObject) =>
                {
                    log.Debug("配置模块成功获取MBS波特率列表");
                    baudRateJArray = baudRateListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MBS波特率列表");
                })
                .Request();

            if (baudRateJArray == null)
            {
                ShieldEvent = false;
                return;
            }

            if (baudRateJArray.Count < 1)
            {
                ShieldEvent = false;
                return;
            }

            // Baud rates are added as strings, and the stored BaudRate string is matched against
            // them later through SelectedItem, so both must be written the same way to be
            // selected.
            List<string> baudRateList = baudRateJArray.ToObject<List<string>>();

            foreach (string baudRate in baudRateList)
            {
                baudrateCBB.Items.Add(baudRate);
            }

            baudrateCBB.SelectedIndex = -1;



            log.Debug("调用配置模块获取MBS数据位列表");

            JArray dataBitJArray = null;

            ServerClient.CreateRequest("/Config/MBS/GetDataBitList", null)
                .Success((object dataBitListObject) =>
                {
                    log.Debug("配置模块成功获取MBS数据位列表");
                    dataBitJArray = dataBitListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MBS数据位列表");
                })
                .Request();

            if (dataBitJArray == null)
            {
                ShieldEvent = false;
                return;
            }

            if (dataBitJArray.Count < 1)
            {
                ShieldEvent = false;
                return;
            }

            List<string> dataBitList = dataBitJArray.ToObject<List<string>>();

            foreach (string dataBit in dataBitList)
            {
                databitCBB.Items.Add(dataBit);
            }

            databitCBB.SelectedIndex = -1;



            log.Debug("调用配置模块获取MBS校验位列表");

            JArray checkBitJArray = null;

            ServerClient.CreateRequest("/Config/MBS/GetCheckBitList", null)
                .Success((object checkBitListObject) =>
                {
                    log.Debug("配置模块成功获取MBS校验位列表");
                    checkBitJArray = checkBitListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MBS校验位列表");
                })
                .Request();

            if (checkBitJArray == null)
            {
                ShieldEvent = false;
                return;
            }

            if (checkBitJArray.Count < 1)
            {
                ShieldEvent = false;
                return;
            }

            List<string> checkBitList = checkBitJArray.ToObject<List<string>>();

            foreach (string checkBit in checkBitList)
            {
                checkbitCBB.Items.Add(checkBit);
            }

            checkbitCBB.SelectedIndex = -1;




            log.Debug("调用配置模块获取MBS停止位列表");

            JArray stopBitJArray = null;

            ServerClient.CreateRequest("/Config/MBS/GetStopBitList", null)
                .Success((object stopBitListObject) =>
                {
                    log.Debug("配置模块成功获取MBS停止位列表");
                    stopBitJArray = stopBitListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取MBS停止位列表");
                })
                .Request();

            if (stopBitJArray == null)
            {
                ShieldEvent = false;
                return;
            }

            if (stopBitJArray.Count < 1)
            {
                ShieldEvent = false;
                return;
            }

            List<string> stopBitList = stopBitJArray.ToObject<List<string>>();

            foreach (string stopBit in stopBitList)
            {
                stopbitCBB.Items.Add(stopBit);
            }

            stopbitCBB.SelectedIndex = -1;




            // ParentId is kept for the port list request. DataId holds the stored serial port id,
            // which is matched against the port table's Id column.
            string mbsId = instanceJToken.Value<string>("ParentId");
            string mbsPosition = instanceJToken.Value<string>("Position");
            int mbsDelayTime = instanceJToken.Value<int>("DelayTime");
            int mbsTimeout = instanceJToken.Value<int>("Timeout");
            string mbsProtocol = instanceJToken.Value<string>("Protocol");
            string mbsPort = instanceJToken.Value<string>("Port");
            string mbsCOM = instanceJToken.Value<string>("DataId");
            string mbsBaudRate = instanceJToken.Value<string>("BaudRate");
            string mbsDataBit = instanceJToken.Value<string>("DataBit");
            string mbsCheckBit = instanceJToken.Value<string>("CheckBit");
            string mbsStopBit = instanceJToken.Value<string>("StopBit");



            // SelectedItem only changes the selection when the string is found in Items. A stored
            // position that is missing from the list leaves the combo at -1, and Check then
            // reports it as empty.
            positionCBB.SelectedItem = mbsPosition;
            delayTimeTB.Text = mbsDelayTime.ToString();
            timeoutTB.Text = mbsTimeout.ToString();
            // SelectedValue is matched against the Value column. This selection change is also
            // shielded, so the enabled states are set explicitly at the end.
            protocolCBB.SelectedValue = mbsProtocol;
            // The port box receives the raw string, while delay time and timeout are written as
            // the text of their int values.
            portTB.Text = mbsPort;




            log.Debug("调用配置模块获取串行端口列表");

            JArray portJArray = null;

            // The port list depends on the record, so the record's ParentId is sent with this
            // request, unlike the earlier requests, which send null.
            ServerClient.CreateRequest("/Config/MBS/COM/GetPortList", mbsId)
                .Success((object portListObject) =>
                {
                    log.Debug("配置模块成功获取串行端口列表");
                    portJArray = portListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取串行端口列表");
                })
                .Request();

            if (portJArray == null)
            {
                ShieldEvent = false;
                return;
            }

            if (portJArray.Count < 1)
            {
                ShieldEvent = false;
                return;
            }

            // Ports are bound like protocols: Name is shown and Id is the value, so a record's
            // DataId selects its port.
            DataTable portDT = new DataTable();
            portDT.Columns.Add("Name");
            portDT.Columns.Add("Id");

            foreach (JToken portJToken in portJArray)
            {
                string portName = portJToken.Value<string>("Name");
                string portId = portJToken.Value<string>("Id");

                DataRow port = portDT.NewRow();
                port["Name"] = portName;
                port["Id"] = portId;

                portDT.Rows.Add(port);
            }

            comPortCBB.DisplayMember = "Name";
            comPortCBB.ValueMember = "Id";
            comPortCBB.DataSource = portDT;



            // If the port list request fails or returns nothing, rendering stops before this
            // point. The baud rate, data bit, check bit and stop bit combos then stay unselected
            // even though their lists were filled.
            comPortCBB.SelectedValue = mbsCOM;
            baudrateCBB.SelectedItem = mbsBaudRate;
            databitCBB.SelectedItem = mbsDataBit;
            checkbitCBB.SelectedItem = mbsCheckBit;
            stopbitCBB.SelectedItem = mbsStopBit;





            // Mirrors protocolCBB_SelectedIndexChanged, which is shielded during rendering.
            // MODBUS_TCP enables only the port box and MODBUS_RTU only the serial fields. Any
            // other protocol string leaves the enabled states as they were.
            if (mbsProtocol == "MODBUS_TCP")
            {
                portTB.Enabled = true;
                comPortCBB.Enabled = false;
                baudrateCBB.Enabled = false;
                databitCBB.Enabled = false;
                checkbitCBB.Enabled = false;
                stopbitCBB.Enabled = false;
            }
            else if (mbsProtocol == "MODBUS_RTU")
            {
                portTB.Enabled = false;
                comPortCBB.Enabled = true;
                baudrateCBB.Enabled = true;
                databitCBB.Enabled = true;
                checkbitCBB.Enabled = true;
                stopbitCBB.Enabled = true;
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// Drops the references to the server client, language helper and GUI stack. RenderUI and
        /// Check dereference these, so neither must run after CloseUI.
        /// </summary>
        public void CloseUI()
        {
            this.GUIStack = null;
            this.LanguageHelper = null;
            this.ServerClient = null;
        }

        /// <summary>
        /// Returns null when Tag holds no record or a required value is missing. Only the first
        /// missing value gets a warning, in this order: position, delay time, timeout, protocol,
        /// port, serial port, baud rate, data bit, check bit, stop bit. On success it returns a new
        /// JObject holding MBSId and the ten edited fields.
        /// </summary>
        public JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");

            JToken checkJToken = null;

            JToken instanceJToken = Tag as JToken;

            if (instanceJToken == null)
            {
                log.Debug("检查完成");
                return checkJToken;
            }

            // The result's MBSId comes from the record's Id field, while RenderUI used ParentId
            // for the port list.
            string mbsId = instanceJToken.Value<string>("Id");

            // All texts are translated up front, even though at most one is shown per call.
            string messageTypeWarning = LanguageHelper.Translate("${MBS.MessageType.Warning}");
            string positionNULL = LanguageHelper.Translate("${MBS.GUI.PositionNULL}");
            string delayTimeNULL = LanguageHelper.Translate("${MBS.GUI.DelayTimeNULL}");
            string timeoutNULL = LanguageHelper.Translate("${MBS.GUI.TimeoutNULL}");
            string protocolNULL = LanguageHelper.Translate("${MBS.GUI.ProtocolNULL}");
            string portNULL = LanguageHelper.Translate("${MBS.GUI.PortNULL}");
            string dataIdNULL = LanguageHelper.Translate("${MBS.GUI.DataIdNULL}");
            string baudRateNULL = LanguageHelper.Translate("${MBS.GUI.BaudRateNULL}");
            string dataBitNULL = LanguageHelper.Translate("${MBS.GUI.DataBitNULL}");
            string checkBitNULL = LanguageHelper.Translate("${MBS.GUI.CheckBitNULL}");
            string stopBitNULL = LanguageHelper.Translate("${MBS.GUI.StopBitNULL}");

            // 'as string' yields null for an unselected combo. Disabled fields are still read, so
            // their current selection or text goes into the result.
            string position = positionCBB.SelectedItem as string;
            string delayTime_Str = delayTimeTB.Text.Trim();
            string timeout_Str = timeoutTB.Text.Trim();              
            string protocol = protocolCBB.SelectedValue as string;
            string port = portTB.Text.Trim();
            string com = comPortCBB.SelectedValue as string;
            string baudRate = baudrateCBB.SelectedItem as string;
            string dataBit = databitCBB.SelectedItem as string;
            string checkBit = checkbitCBB.SelectedItem as string;
            string stopBit = stopbitCBB.SelectedItem as string;


            if (string.IsNullOrEmpty(position))
            {
                MessageBox.Show(GUIStack.Peek(), positionNULL, messageTypeWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                log.Debug("检查完成");
                return checkJToken;
            }

            int delayTime = 0;

            if (string.IsNullOrEmpty(delayTime_Str))
            {
                MessageBox.Show(GUIStack.Peek(), delayTimeNULL, messageTypeWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                log.Debug("检查完成");
                return checkJToken;
            }
            else
            {
                delayTime = int.Parse(delayTime_Str);
            }


            int timeout = 1000;

            if (string.IsNullOrEmpty(timeout_Str))
            {
                MessageBox.Show(GUIStack.Peek(), timeoutNULL, messageTypeWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                log.Debug("检查完成");
                return checkJToken;
            }
            else
            {
                timeout = int.Parse(timeout_Str);
            }

            if (string.IsNullOrEmpty(protocol))
            {
                MessageBox.Show(GUIStack.Peek(), protocolNULL, messageTypeWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                log.Debug("检查完成");
                return checkJToken;
            }

            // Port is required unless the protocol is MODBUS_RTU, and serial port and line settings
            // are required unless it is MODBUS_TCP, since those fields are disabled for it.
            if (protocol != "MODBUS_RTU" && string.IsNullOrEmpty(port))
            {
                MessageBox.Show(GUIStack.Peek(), portNULL, messageTypeWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                log.Debug("检查完成");
                return checkJToken;
            }

            // Example: with MODBUS_TCP, a filled port and no serial field selected, every check
            // passes, and DataId, BaudRate, DataBit, CheckBit and StopBit are stored as null. With
            // MODBUS_RTU an empty port passes, and Port is stored as an empty string.
            if (protocol != "MODBUS_TCP" && string.IsNullOrEmpty(com))
            {
                MessageBox.Show(GUIStack.Peek(), dataIdNULL, messageTypeWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                log.Debug("检查完成");
                return checkJToken;
            }

            if (protocol != "MODBUS_TCP" && string.IsNullOrEmpty(baudRate))
            {
                MessageBox.Show(GUIStack.Peek(), baudRateNULL, messageTypeWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                log.Debug("检查完成");
                return checkJToken;
            }

            if (protocol != "MODBUS_TCP" && string.IsNullOrEmpty(dataBit))
            {
                MessageBox.Show(GUIStack.Peek(), dataBitNULL, messageTypeWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                log.Debug("检查完成");
                return checkJToken;
            }

            if (protocol != "MODBUS_TCP" && string.IsNullOrEmpty(checkBit))
            {
                MessageBox.Show(GUIStack.Peek(), checkBitNULL, messageTypeWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                log.Debug("检查完成");
                return checkJToken;
            }

            if (protocol != "MODBUS_TCP" && string.IsNullOrEmpty(stopBit))
            {
                MessageBox.Show(GUIStack.Peek(), stopBitNULL, messageTypeWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                log.Debug("检查完成");
                return checkJToken;
            }


            // Delay time and timeout are stored as numbers; the other fields are stored as strings
            // or null.
            checkJToken = new JObject();

            checkJToken["MBSId"] = mbsId;
            checkJToken["Position"] = position;
            checkJToken["DelayTime"] = delayTime;
            checkJToken["Timeout"] = timeout;
            checkJToken["Protocol"] = protocol;
            checkJToken["Port"] = port;
            checkJToken["DataId"] = com;
            checkJToken["BaudRate"] = baudRate;
            checkJToken["DataBit"] = dataBit;
            checkJToken["CheckBit"] = checkBit;
            checkJToken["StopBit"] = stopBit;


            log.Debug("检查完成");
            return checkJToken;
        }

        /// <summary>
        /// Acts only on selections made by the user. When ShieldEvent is already true, during
        /// RenderUI or a change caused here, it returns at once. Setting the flag first stops a
        /// nested SelectedIndexChanged from re-entering.
        /// </summary>
        private void protocolCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                string protocol = protocolCBB.SelectedValue as string;

                // A cleared selection yields null and keeps the current enabled states. A protocol
                // other than the two named ones also changes nothing.
                if (protocol != null && protocol.Length > 0)
                {
                    if (protocol == "MODBUS_TCP")
                    {
                        portTB.Enabled = true;
                        comPortCBB.Enabled = false;
                        baudrateCBB.Enabled = false;
                        databitCBB.Enabled = false;
                        checkbitCBB.Enabled = false;
                        stopbitCBB.Enabled = false;
                    }
                    else if (protocol == "MODBUS_RTU")
                    {
                        portTB.Enabled = false;
                        comPortCBB.Enabled = true;
                        baudrateCBB.Enabled = true;
                        databitCBB.Enabled = true;
                        checkbitCBB.Enabled = true;
                        stopbitCBB.Enabled = true;
                    }
                }

                ShieldEvent = false;
            }
        }
    }
}
