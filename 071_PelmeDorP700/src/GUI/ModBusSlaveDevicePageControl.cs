/*
 * A WinForms page for editing a ModBus slave device. RenderUI reads the device's current values
 * from the JToken in Tag, fetches the position, protocol and address-type lists through
 * ServerClient, binds each list to its combo box, and pushes the control onto GUIStack; CloseUI
 * pops it and drops the injected references. CheckDevice validates the fields in a fixed order
 * and, on success, packs them into a new JObject. ShieldEvent keeps the position handler quiet
 * while the code fills the boxes itself, and OldName tracks the generated "Slave_NN" name so that
 * a position change renames only a name the user left unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "ModBusSlaveDevicePageControl", Type = typeof(ModBusSlaveDevicePageControl))]
    public class ModBusSlaveDevicePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Injected through AppResource and used for the three list requests in RenderUI. CloseUI
        /// sets it to null, so a RenderUI call after CloseUI would throw on the first request.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Used only by CheckDevice to translate its messages. CloseUI sets it to null, so
        /// validation has to happen before the page is closed.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// RenderUI pushes this control on every call, and CloseUI pops once and then drops the
        /// reference.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;


        /// <summary>
        /// The last generated default name, for example "Slave_03" for position "3". PadLeft never
        /// shortens, so position "123" gives "Slave_123". The position handler compares the name
        /// box against this value to decide whether to regenerate the name.
        /// </summary>
        private string OldName;
        /// <summary>
        /// While true, positionCBB_SelectedIndexChanged does nothing. It is raised during the
        /// constructor, during list binding in RenderUI, and inside the handler itself.
        /// </summary>
        private bool ShieldEvent;
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        public void RenderUI()
        {
            // This is set before the data sources are cleared and rebound, so the selection
            // changes those steps cause do not rename the device.
            ShieldEvent = true;
            this.positionCBB.DataSource = null;
            this.protocolCBB.DataSource = null;
            this.addrTypeCBB.DataSource = null;

            // If Tag is not a JToken, the lists stay empty and only the shield reset and the push
            // below run.
            JToken jToken = this.Tag as JToken;
            if (jToken != null)
            {
                string parentId = jToken.Value<string>("ParentId");
                string positionIdStr = jToken.Value<string>("PositionId");
                string positionNameStr = jToken.Value<string>("PositionName");

                string deviceNameStr = jToken.Value<string>("Name");


                // A position name of "0" is treated as no position, so OldName is left unset and
                // filled from the first list row further down.
                if (!string.IsNullOrEmpty(positionNameStr) && positionNameStr != "0")
                {
                    OldName = "Slave_" + positionNameStr.PadLeft(2, '0');
                }

                if (!string.IsNullOrEmpty(deviceNameStr))
                {
                    deviceNameTB.Text = deviceNameStr;
                }

                //设置地址列表
                DataTable positionTable = new DataTable();
                positionTable.Columns.Add("Name");
                positionTable.Columns.Add("Value");
                // The device's current position is added first, so the SelectedIndex = 0 below
                // selects it ahead of the positions the service returns.
                if (!string.IsNullOrEmpty(positionNameStr) && !string.IsNullOrEmpty(positionIdStr))
                {
                    DataRow dr = positionTable.NewRow();
                    dr["Name"] = positionNameStr;
                    dr["Value"] = positionIdStr;
                    positionTable.Rows.Add(dr);
                }

                //读取可用的地址
                log.Debug("调用配置模块获取从站设备位置列表");
                JArray positionJArray = null;
                // positionJArray is read right after Request(), so this code relies on the
                // callbacks having run by the time Request() returns. On an error it stays null
                // and only the current position, if any, is bound.
                ServerClient.CreateRequest("/Slave/Position/GetPositionList", parentId).Success(positionListObject =>
                {
                    log.Debug("配置模块成功获取从站设备位置列表");
                    positionJArray = positionListObject as JArray;
                }).Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取从站设备位置列表");
                }).Request();


                // If the service returns no positions, only the current position row (when it
                // exists) is bound.
                if (positionJArray != null && positionJArray.Count > 0)
                {
                    foreach (JToken items in positionJArray)
                    {
                        string devId1 = items.Value<string>("Id");
                        string name = items.Value<string>("Name");
                        DataRow dr = positionTable.NewRow();
                        dr["Name"] = name;
                        dr["Value"] = devId1;
                        positionTable.Rows.Add(dr);
                    }
                }
                // An empty table leaves positionCBB unbound and OldName unset, and CheckDevice
                // will then report a missing position.
                if (positionTable.Rows.Count > 0)
                {
                    positionCBB.DisplayMember = "Name";
                    positionCBB.ValueMember = "Value";
                    positionCBB.DataSource = positionTable;
                    positionCBB.SelectedIndex = 0;

                    //初始化名称时，是为新建设备做的
                    DataRowView selectedItem = positionCBB.SelectedItem as System.Data.DataRowView;
                    // For a position named "7" this gives "07", so the default name becomes
                    // "Slave_07".
                    string posName = selectedItem["Name"].ToString().PadLeft(2, '0');
                    // OldName is filled here only when the token gave no usable position name,
                    // which is the case for a new device.
                    if (string.IsNullOrEmpty(OldName))
                    {
                        OldName = "Slave_" + posName;
                    }
                    //编辑设备时，名字应该已经在块中获取到了
                    if (string.IsNullOrEmpty(deviceNameStr))
                    {
                        // A new device with no stored name gets the default. An existing device
                        // keeps the name that was set from the token above.
                        deviceNameTB.Text = "Slave_" + posName;
                    }
                }

                //设置协议列表
                log.Debug("调用配置模块获取从站设备协议列表");
                JArray protocolJArray = null;
                ServerClient.CreateRequest("/Slave/ModBus/Protocol/GetProtocolList", null).Success(protocolListObject =>
                {
                    log.Debug("配置模块成功获取从站设备协议列表");
                    protocolJArray = protocolListObject as JArray;
                }).Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取从站设备协议列表");
                }).Request();
                if (protocolJArray != null && protocolJArray.Count > 0)
                {
                    DataTable protocolTable = new DataTable();
                    protocolTable.Columns.Add("Name");
                    protocolTable.Columns.Add("Value");
                    foreach (JToken items in protocolJArray)
                    {
                        string name = items.Value<string>("Name");
                        string value = items.Value<string>("Value");
                        DataRow dr = protocolTable.NewRow();
                        dr["Name"] = name;
                        dr["Value"] = value;
                        protocolTable.Rows.Add(dr);
                    }

                    protocolCBB.DisplayMember = "Name";
                    protocolCBB.ValueMember = "Value";
                    protocolCBB.DataSource = protocolTable;
                    // A missing Protocol leaves whatever selection the binding made. The
                    // address-type list below follows the same pattern.
                    string protocolValue = jToken.Value<string>("Protocol");
                    if (protocolValue != null)
                        this.protocolCBB.SelectedValue = protocolValue;
                }

                //设置其它参数
                this.rateTB.Text = jToken.Value<string>("ScanRate");
                this.timeoutTB.Text = jToken.Value<string>("TCPTimeout");
                this.itbx_port.Text = jToken.Value<string>("TCPPort");

                //设置地址类型列表
                log.Debug("调用配置模块获取MODBUS地址类型列表");
                JArray addrTypeJArray = null;
                ServerClient.CreateRequest("/ModBus/AddrType/GetAddrTypeList", null).Success(addrTypeListObject =>
                {
                    log.Debug("配置模块成功获取PLC设备地址类型列表");
                    addrTypeJArray = addrTypeListObject as JArray;
                }).Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取MODBUS地址类型列表");
                }).Request();
                if (addrTypeJArray != null && addrTypeJArray.Count > 0)
                {
                    DataTable addrTypeTable = new DataTable();
                    addrTypeTable.Columns.Add("Name");
                    addrTypeTable.Columns.Add("Value");
                    foreach (JToken items in addrTypeJArray)
                    {
                        string name = items.Value<string>("Name");
                        string value = items.Value<string>("Value");
                        DataRow dr = addrTypeTable.NewRow();
                        dr["Name"] = name;
                        dr["Value"] = value;
                        addrTypeTable.Rows.Add(dr);
                    }

                    addrTypeCBB.DisplayMember = "Name";
                    addrTypeCBB.ValueMember = "Value";
                    addrTypeCBB.DataSource = addrTypeTable;
                    string addrTypeValue = jToken.Value<string>("AddrType");
                    if (addrTypeValue != null)
                        this.addrTypeCBB.SelectedValue = addrTypeValue;
                }
            }

            // This is cleared only after all three lists are bound, so from here on only user
            // selection changes reach the position handler.
            this.ShieldEvent = false;

            // This runs on every RenderUI call, including when Tag held no JToken.
            this.GUIStack.Push(this);
        }


        /// <summary>
        /// The null check makes a second call skip Pop, so the stack is popped at most once per
        /// reference.
        /// </summary>
        public void CloseUI()
        {
            //弹出自身
            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }

            this.LanguageHelper = null;
            this.ServerClient = null;
        }

        public ModBusSlaveDevicePageControl()
        {
            // InitializeComponent attaches the SelectedIndexChanged handler and applies resources,
            // so the shield covers any events fired during setup.
            ShieldEvent = true;

            InitializeComponent();

            ShieldEvent = false;


        }

        /// <summary>
        /// Checks name, position, protocol, scan rate, timeout, port and address type in that
        /// order. The first empty one is shown in a modal warning, and the method returns false
        /// with deviceJToken null. On success it returns true with a JObject of eight properties
        /// whose keys match those RenderUI reads from Tag. Rate, timeout and port are trimmed, but
        /// the name is not, so a name made only of spaces passes.
        /// </summary>
        public bool CheckDevice(out JToken deviceJToken)
        {
            string deviceNameNullStr = LanguageHelper.Translate("${P700.GUI.Slave.DeviceNameNULL}");
            string deviceLocationNullStr = LanguageHelper.Translate("${P700.GUI.Slave.PositionNULL}");
            string deviceProtocolNullStr = LanguageHelper.Translate("${P700.GUI.Slave.ProtocolNULL}");
            string deviceRateNullStr = LanguageHelper.Translate("${P700.GUI.Slave.RateNULL}");
            string deviceTimeoutNullStr = LanguageHelper.Translate("${P700.GUI.Slave.TimeoutNULL}");
            string devicePortNullStr = LanguageHelper.Translate("${P700.GUI.Slave.PortNULL}");
            string deviceAddrTypeNullStr = LanguageHelper.Translate("${P700.GUI.Slave.AddrTypeNULL}");
            string warning = LanguageHelper.Translate("${P700.MessageType.Warning}");

            deviceJToken = null;
            string errStr = null;

            string deviceName = this.deviceNameTB.Text;
            // positionCBB holds DataRowView items only when its table was bound; if it was not,
            // this is null and the location warning is shown.
            DataRowView positionNamePair = this.positionCBB.SelectedItem as DataRowView;
            string protocol = this.protocolCBB.SelectedValue as string;
            string scanRate = this.rateTB.Text.Trim();
            string timeout = this.timeoutTB.Text.Trim();
            string port = this.itbx_port.Text.Trim();
            string AddrType = this.addrTypeCBB.SelectedValue as string;

            if (string.IsNullOrEmpty(deviceName))
            {
                errStr = deviceNameNullStr;
            }
            else
            {
                // A name of 60 characters is saved as its first 50. The text box itself is not
                // changed.
                if (deviceName.Length > 50)
                {
                    deviceName = deviceName.Substring(0, 50);
                }
                if (positionNamePair == null)
                {
                    errStr = deviceLocationNullStr;
                }
                else
                {
                    // Both columns were created without a type, so they hold strings and the casts
                    // succeed for filled rows.
                    string positionId = positionNamePair["Value"] as string;
                    string positionName = positionNamePair["Name"] as string;

                    if (string.IsNullOrEmpty(protocol))
                    {
                        errStr = deviceProtocolNullStr;
                    }
                    else if (string.IsNullOrEmpty(scanRate))
                    {
                        errStr = deviceRateNullStr;
                    }
                    else if (string.IsNullOrEmpty(timeout))
                    {
                        errStr = deviceTimeoutNullStr;
                    }
                    else if (string.IsNullOrEmpty(port))
                    {
                        errStr = devicePortNullStr;
                    }
                    else if (string.IsNullOrEmpty(AddrType))
                    {
                        errStr = deviceAddrTypeNullStr;
                    }
                    else
                    {
                        deviceJToken = new JObject();
                        deviceJToken["Name"] = deviceName;
                        deviceJToken["PositionId"] = positionId;
                        deviceJToken["PositionName"] = positionName;
                        deviceJToken["Protocol"] = protocol;
                        deviceJToken["ScanRate"] = scanRate;
                        deviceJToken["TCPTimeout"] = timeout;
                        deviceJToken["TCPPort"] = port;
                        deviceJToken["AddrType"] = AddrType;
                    }
                }
            }
            log.Debug("检查完成");
            // errStr stays null only when every check in the chain passed and deviceJToken was
            // built.
            if (string.IsNullOrEmpty(errStr))
            {
                return true;
            }
            else
            {
                // Passing this as the owner makes the warning modal to the window that hosts this
                // page.
                MessageBox.Show(this, errStr, warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Because RenderUI runs on Load, the device JToken must already be in Tag before the
        /// control is first shown.
        /// </summary>
        private void ModBusSlaveDevicePageControl_Load(object sender, EventArgs e)
        {
            RenderUI();

        }

        /// <summary>
        /// Example: OldName "Slave_01" with the name box also showing "Slave_01"; choosing position
        /// "2" turns both into "Slave_02". If the user had typed "Pump" instead, the box keeps
        /// "Pump" and only OldName moves to "Slave_02", so the name follows the position only while
        /// the user leaves it unchanged.
        /// </summary>
        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            //更新设备名称
            if (!ShieldEvent)
            {
                // Raised while the handler runs to guard against re-entry during its own updates.
                this.ShieldEvent = true;

                DataRowView selectedItem = this.positionCBB.SelectedItem as System.Data.DataRowView;
                if (selectedItem != null)
                {
                    string posName = selectedItem["Name"] as string;
                    string newName = "Slave_" + posName.PadLeft(2, '0');

                    string deviceNameStr = this.deviceNameTB.Text;
                    // Only a name that still equals the last generated default counts as unchanged
                    // by the user.
                    if (deviceNameStr == OldName)
                    {
                        this.deviceNameTB.Text = newName;
                        OldName = newName;
                    }
                    else
                    {
                        OldName = newName;
                    }
                }


                this.ShieldEvent = false;
            }
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when disposing is true, which is when managed resources
            // are released; base.Dispose runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ModBusSlaveDevicePageControl));
            this.addrTypeCBB = new System.Windows.Forms.ComboBox();
            this.addrTypeLB = new System.Windows.Forms.Label();
            this.timeoutUnitLB = new System.Windows.Forms.Label();
            this.timeoutTB = new System.Windows.Forms.IntegerBox();
            this.timeoutLB = new System.Windows.Forms.Label();
            this.rateUnitLB = new System.Windows.Forms.Label();
            this.rateTB = new System.Windows.Forms.IntegerBox();
            this.rateLB = new System.Windows.Forms.Label();
            this.protocolCBB = new System.Windows.Forms.ComboBox();
            this.protocolLB = new System.Windows.Forms.Label();
            this.positionLB = new System.Windows.Forms.Label();
            this.positionCBB = new System.Windows.Forms.ComboBox();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.itbx_port = new System.Windows.Forms.IntegerBox();
            this.lbl_port = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // addrTypeCBB
            //
            resources.ApplyResources(this.addrTypeCBB, "addrTypeCBB");
            this.addrTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.addrTypeCBB.FormattingEnabled = true;
            this.addrTypeCBB.Name = "addrTypeCBB";
            //
            // addrTypeLB
            //
            resources.ApplyResources(this.addrTypeLB, "addrTypeLB");
            this.addrTypeLB.Name = "addrTypeLB";
            //
            // timeoutUnitLB
            //
            resources.ApplyResources(this.timeoutUnitLB, "timeoutUnitLB");
            this.timeoutUnitLB.Name = "timeoutUnitLB";
            //
            // timeoutTB
            //
            resources.ApplyResources(this.timeoutTB, "timeoutTB");
            this.timeoutTB.Name = "timeoutTB";
            //
            // timeoutLB
            //
            resources.ApplyResources(this.timeoutLB, "timeoutLB");
            this.timeoutLB.Name = "timeoutLB";
            //
            // rateUnitLB
            //
            resources.ApplyResources(this.rateUnitLB, "rateUnitLB");
            this.rateUnitLB.Name = "rateUnitLB";
            //
            // rateTB
            //
            resources.ApplyResources(this.rateTB, "rateTB");
            this.rateTB.Name = "rateTB";
            //
            // rateLB
            //
            resources.ApplyResources(this.rateLB, "rateLB");
            this.rateLB.Name = "rateLB";
            //
            // protocolCBB
            //
            resources.ApplyResources(this.protocolCBB, "protocolCBB");
            this.protocolCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.protocolCBB.FormattingEnabled = true;
            this.protocolCBB.Name = "protocolCBB";
            //
            // protocolLB
            //
            resources.ApplyResources(this.protocolLB, "protocolLB");
            this.protocolLB.Name = "protocolLB";
            //
            // positionLB
            //
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            //
            // positionCBB
            //
            resources.ApplyResources(this.positionCBB, "positionCBB");
            this.positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionCBB.FormattingEnabled = true;
            this.positionCBB.Name = "positionCBB";
            this.positionCBB.SelectedIndexChanged += new System.EventHandler(this.positionCBB_SelectedIndexChanged);
            //
            // deviceNameTB
            //
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
            //
            // deviceNameLB
            //
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            //
            // itbx_port
            //
            resources.ApplyResources(this.itbx_port, "itbx_port");
            this.itbx_port.Name = "itbx_port";
            //
            // lbl_port
            //
            resources.ApplyResources(this.lbl_port, "lbl_port");
            this.lbl_port.Name = "lbl_port";
            //
            // ModBusSlaveDevicePageControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.itbx_port);
            this.Controls.Add(this.lbl_port);
            this.Controls.Add(this.timeoutUnitLB);
            this.Controls.Add(this.timeoutTB);
            this.Controls.Add(this.timeoutLB);
            this.Controls.Add(this.rateUnitLB);
            this.Controls.Add(this.deviceNameTB);
            this.Controls.Add(this.rateTB);
            this.Controls.Add(this.deviceNameLB);
            this.Controls.Add(this.rateLB);
            this.Controls.Add(this.positionLB);
            this.Controls.Add(this.addrTypeCBB);
            this.Controls.Add(this.positionCBB);
            this.Controls.Add(this.addrTypeLB);
            this.Controls.Add(this.protocolLB);
            this.Controls.Add(this.protocolCBB);
            this.Name = "ModBusSlaveDevicePageControl";
            this.Load += new System.EventHandler(this.ModBusSlaveDevicePageControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// The three combo boxes use the DropDownList style, so they accept only entries from their
        /// bound tables, and CheckDevice reads them through SelectedValue as strings.
        /// </summary>
        private ComboBox addrTypeCBB;
        private Label addrTypeLB;
        private Label timeoutUnitLB;
        /// <summary>
        /// The timeout, rate and port boxes are filled from token strings in RenderUI, and
        /// CheckDevice reads them back as trimmed text, not as numbers.
        /// </summary>
        private IntegerBox timeoutTB;
        private Label timeoutLB;
        private Label rateUnitLB;
        private IntegerBox rateTB;
        private Label rateLB;
        private ComboBox protocolCBB;
        private Label protocolLB;
        private Label positionLB;
        private ComboBox positionCBB;
        private TextBox deviceNameTB;
        private Label deviceNameLB;
        private IntegerBox itbx_port;
        private Label lbl_port;
        #endregion
        #endregion
    }
}
