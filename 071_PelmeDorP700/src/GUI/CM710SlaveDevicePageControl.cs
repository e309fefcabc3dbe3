using System;
using System.Data;
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using Newtonsoft.Json.Linq;

using NLog;

using TorvoLin;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "CM710SlaveDevicePageControl", Type = typeof(CM710SlaveDevicePageControl))]
    public partial class CM710SlaveDevicePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// RenderUI sends both list requests through this client, and CloseUI sets it to null, so
        /// RenderUI must not run after CloseUI.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Supplies the translated warning texts in CheckDevice and is cleared by CloseUI.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// RenderUI pushes this control and CloseUI pops it once, then nulls the field so a second
        /// CloseUI pops nothing.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        String OldName;
        /// <summary>
        /// True while code, not the user, changes the controls; positionCBB_SelectedIndexChanged
        /// ignores events while it is set.
        /// </summary>
        Boolean ShieldEvent;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public CM710SlaveDevicePageControl()
        {
            // InitializeComponent wires the position handler, so the shield covers any event
            // raised during setup.
            this.ShieldEvent = true;
            this.InitializeComponent();
            this.ShieldEvent = false;
        }

        /// <summary>
        /// Runs from the Load handler, and the device JToken must already be in Tag; without one,
        /// only the data sources are cleared and the control is still pushed.
        /// </summary>
        public void RenderUI()
        {
            this.ShieldEvent = true;

            // Unbinding first drops the lists of an earlier render, so a combo whose list is not
            // loaded this time is left empty rather than stale.
            this.positionCBB.DataSource = null;
            this.protocolCBB.DataSource = null;

            if (this.Tag is JToken DeviceJToken)
            {
                String DeviceId = DeviceJToken.Value<String>("Id");
                String DevicePID = DeviceJToken.Value<String>("ParentId");
                String PositionId = DeviceJToken.Value<String>("PositionId");
                String PositionName = DeviceJToken.Value<String>("PositionName");
                String Name = DeviceJToken.Value<String>("Name");

                // A stored position of "0" counts as no position. Example: PositionName "3" gives
                // OldName "Slave_03", and "12" gives "Slave_12".
                if(!String.IsNullOrEmpty(PositionName)&&PositionName!="0")
                {
                    this.OldName = "Slave_" + PositionName.PadLeft(2, '0');
                }

                // An empty stored name leaves the box free for the auto name set further down.
                if(!String.IsNullOrEmpty(Name))
                {
                    this.deviceNameTB.Text = Name;
                }

                DataTable PositionTable = new DataTable();
                PositionTable.Columns.Add("Name");
                PositionTable.Columns.Add("Value");

                // The device's current position goes in as the first row, so it is always listed
                // and, as row 0, is selected below.
                if (!String.IsNullOrEmpty(PositionName) && !String.IsNullOrEmpty(PositionId))
                {
                    DataRow Row = PositionTable.NewRow();
                    Row["Name"] = PositionName;
                    Row["Value"] = PositionId;
                    PositionTable.Rows.Add(Row);
                }

                log.Debug("调用配置模块获取从站设备位置列表");
                JArray PositionJArray = null;
                // PositionJArray is read right after Request() returns, so the code depends on the
                // Success callback having run by then. On error it stays null and only the current
                // position, if any, is listed.
                ServerClient.CreateRequest("/Slave/Position/GetPositionList",DevicePID)
                .Success(positionListObject =>
                {
                    log.Debug("配置模块成功获取从站设备位置列表");
                    PositionJArray = positionListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex,"配置模块未能成功获取从站设备位置列表");
                })
                .Request();

                // The position list is bound if it has any row, either the current position or
                // entries returned by the service.
                if (PositionTable.Rows.Count > 0 || (PositionJArray != null && PositionJArray.Count > 0))
                {
                    // The empty array covers the case where only the current position row exists.
                    foreach (JToken PositionJToken in PositionJArray ?? new JArray())
                    {
                        String PosotionId = PositionJToken.Value<String>("Id");
                        String PositionStr = PositionJToken.Value<String>("Name");

                        DataRow Row = PositionTable.NewRow();
                        Row["Name"] = PositionStr;
                        Row["Value"] = PosotionId;
                        PositionTable.Rows.Add(Row);
                    }

                    this.positionCBB.DisplayMember = "Name";
                    this.positionCBB.ValueMember = "Value";
                    this.positionCBB.DataSource = PositionTable;
                    // Row 0 is the current position when the device had one, otherwise the first
                    // service entry. Setting DataSource and SelectedIndex raises
                    // SelectedIndexChanged, which ShieldEvent suppresses here.
                    this.positionCBB.SelectedIndex = 0;

                    DataRowView SelectedItem = this.positionCBB.SelectedItem as DataRowView;
                    // Example: a row named "7" gives "07", so a device with no stored name gets
                    // "Slave_07".
                    String SlectedText = SelectedItem["Name"].ToString().PadLeft(2,'0');

                    // An OldName built from the stored position wins; only a device without one
                    // takes it from the selected row.
                    if (String.IsNullOrEmpty(this.OldName))
                    {
                        this.OldName = "Slave_" + SlectedText;
                    }
                    
                    if(String.IsNullOrEmpty(Name))
                    {
                        this.deviceNameTB.Text = "Slave_" + SlectedText;
                    }
                }

                log.Debug("调用配置模块获取从站设备协议列表");
                JArray ProtocolJArray = null;
                ServerClient.CreateRequest("/Slave/CM710/Protocol/GetProtocolList", null)
                .Success(protocolListObject =>
                {
                    log.Debug("配置模块成功获取从站设备协议列表");
                    ProtocolJArray = protocolListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex,"配置模块未能成功获取从站设备协议列表");
                })
                .Request();

                // With no protocols the combo stays unbound, its SelectedValue is null, and
                // CheckDevice reports the protocol warning.
                if (ProtocolJArray != null && ProtocolJArray.Count > 0)
                {
                    DataTable ProtocolTable = new DataTable();
                    ProtocolTable.Columns.Add("Name");
                    ProtocolTable.Columns.Add("Value");

                    foreach (JToken ProtocolJToken in ProtocolJArray)
                    {
                        String ProtocolName = ProtocolJToken.Value<String>("Name");
                        String ProtocolValue = ProtocolJToken.Value<String>("Value");

                        DataRow Row = ProtocolTable.NewRow();
                        Row["Name"] = ProtocolName;
                        Row["Value"] = ProtocolValue;
                        ProtocolTable.Rows.Add(Row);
                    }

                    this.protocolCBB.DisplayMember = "Name";
                    this.protocolCBB.ValueMember = "Value";
                    this.protocolCBB.DataSource = ProtocolTable;
                    // The stored protocol is matched against the Value column. With no stored
                    // protocol the selection is cleared, so the user must choose one.
                    String KeyValue = DeviceJToken.Value<String>("Protocol");
                    if (KeyValue != null)
                    {
                        this.protocolCBB.SelectedValue = KeyValue;
                    }
                    else
                    {
                        this.protocolCBB.SelectedIndex = -1;
                    }
                }

                this.rateTB.Text = DeviceJToken.Value<String>("ScanRate");
                this.timeoutTB.Text = DeviceJToken.Value<String>("TCPTimeout");

                // Selection works by matching the stored string against the items loaded from
                // resources in the designer.
                this.addrTypeCBB.SelectedItem = DeviceJToken.Value<String>("AddrType");
            }

            this.ShieldEvent = false;

            this.GUIStack.Push(this);
        }

        /// <summary>
        /// Pops and clears GUIStack at most once and drops the services; the hosting form calls
        /// this from its own CloseUI.
        /// </summary>
        public void CloseUI()
        {
            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }

            this.LanguageHelper = null;
            this.ServerClient = null;
        }

        /// <summary>
        /// On success it returns true with DeviceJToken holding Name, PositionId, PositionName,
        /// Protocol, ScanRate, TCPTimeout and AddrType. On failure it shows a warning and returns
        /// false with DeviceJToken null. Id and ParentId are not included, and the caller copies
        /// these fields onto its own token.
        /// </summary>
        public Boolean CheckDevice(out JToken DeviceJToken)
        {
            String UnCheck = LanguageHelper.Translate("${P700.GUI.Slave.DeviceNameNULL}");
            String UnPosition = LanguageHelper.Translate("${P700.GUI.Slave.PositionNULL}");
            String UnProtocol = LanguageHelper.Translate("${P700.GUI.Slave.ProtocolNULL}");
            String UnScanRate = LanguageHelper.Translate("${P700.GUI.Slave.RateNULL}");
            String UnTimeout = LanguageHelper.Translate("${P700.GUI.Slave.TimeoutNULL}");
            String UnAddrType = LanguageHelper.Translate("${P700.GUI.Slave.AddrTypeNULL}");
            String Message = LanguageHelper.Translate("${P700.MessageType.Warning}");

            DeviceJToken = null;

            String Error = null;

            String NewName = this.deviceNameTB.Text;

            DataRowView Position = this.positionCBB.SelectedItem as DataRowView;
            String Protocol = this.protocolCBB.SelectedValue as String;
            String ScanRate = this.rateTB.Text.Trim();
            String Timeout = this.timeoutTB.Text.Trim();

            String AddrTypeStr = this.addrTypeCBB.SelectedItem as String;

            // The checks run in a fixed order, and only the first missing field is reported: name,
            // position, protocol, scan rate, timeout, then address type.
            if (String.IsNullOrEmpty(NewName))
            {
                Error = UnCheck;
            }
            else
            {
                // Names over 50 characters are cut to their first 50 rather than rejected.
                if (NewName.Length > 50)
                {
                    NewName = NewName.Substring(0, 50);
                }

                // SelectedItem is null when the position combo was left unbound because no
                // position was known.
                if (Position == null)
                {
                    Error = UnPosition;
                }
                else
                {
                    String PositionId = Position["Value"] as String;
                    String PositionStr = Position["Name"] as String;

                    if (String.IsNullOrEmpty(Protocol))
                    {
                        Error = UnProtocol;
                    }
                    else if (String.IsNullOrEmpty(ScanRate))
                    {
                        Error = UnScanRate;
                    }
                    else if (String.IsNullOrEmpty(Timeout))
                    {
                        Error = UnTimeout;
                    }
                    else if (String.IsNullOrEmpty(AddrTypeStr))
                    {
                        Error = UnAddrType;
                    }
                    else
                    {
                        DeviceJToken = new JObject();
                        DeviceJToken["Name"] = NewName;
                        DeviceJToken["PositionId"] = PositionId;
                        DeviceJToken["PositionName"] = PositionStr;
                        DeviceJToken["Protocol"] = Protocol;
                        DeviceJToken["ScanRate"] = ScanRate;
                        DeviceJToken["TCPTimeout"] = Timeout;
                        DeviceJToken["AddrType"] = AddrTypeStr;
                    }
                }
            }

            log.Debug("检查完成");
            if (String.IsNullOrEmpty(Error))
            {
                return true;
            }
            else
            {
                // The dialog is owned by this control and titled with the translated warning
                // caption.
                MessageBox.Show(this, Error, Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        private void CM710SlaveDevicePageControl_Load(Object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void positionCBB_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                // Raised while the handler runs, so a change it causes does not re-enter it.
                this.ShieldEvent = true;

                DataRowView Selected = this.positionCBB.SelectedItem as DataRowView;

                if (Selected != null)
                {
                    String Position = Selected["Name"] as String;
                    String NewName = "Slave_" + Position.PadLeft(2, '0');
                    String Name = this.deviceNameTB.Text;

                    if (Name == this.OldName)
                    {
                        this.deviceNameTB.Text = NewName;
                        this.OldName = NewName;
                    }
                    else
                    {
                        this.OldName = NewName;
                    }
                }
                this.ShieldEvent = false;
            }
        }
    }
}
