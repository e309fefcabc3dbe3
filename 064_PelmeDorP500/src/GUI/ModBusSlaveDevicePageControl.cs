/*
 * Edits a ModBus slave device held as a JToken in Tag. RenderUI fills the name, position,
 * protocol, IP, port, interval and timeout fields from that token and from position and protocol
 * lists fetched through ServerClient. Check validates the fields and writes them back into the
 * same token. Rendering runs on the Load event, so Tag must be set before the control is shown.
 * The ShieldEvent flag is raised while fields are filled in code, so
 * positionCBB_SelectedIndexChanged does not rename the device; otherwise choosing a position
 * renames it to "Slave_" plus the zero-padded position name, unless the user typed a different
 * name, which OldName tracks.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NLog;

using PelmeDor.Common;

using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "ModBusSlaveDevicePageControl", Type = typeof(ModBusSlaveDevicePageControl))]
    public partial class ModBusSlaveDevicePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {

        /* 事件服务客户端 */
        [AppResource]
        public IEventServerClient ServerClient;

        /* 界面语言转换工具 */
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /* 界面堆栈管理 */
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        
        /* 日志记录器 */
        private static Logger log = LogManager.GetCurrentClassLogger();    // 获取日志记录器

        // 屏蔽文本框的文案改变事件
        private bool ShieldEvent;

        // 修改之前的名字
        private string OldName;

        /* 构造函数 */
        public ModBusSlaveDevicePageControl()
        {
            // The flag is held up while the designer code builds the controls, so any
            // SelectedIndexChanged raised during InitializeComponent is ignored.
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false; 
        }
        
        /* 界面渲染 */
        public void RenderUI()
        {
            // Raised for the whole render, because binding data sources and setting SelectedIndex
            // below would otherwise run positionCBB_SelectedIndexChanged and overwrite the device
            // name. Clearing both DataSource values first drops any list bound by an earlier
            // render.
            ShieldEvent = true;
            positionCBB.DataSource = null;
            protocolCBB.DataSource = null;

            // 获取返回结果
            JToken deviceJToken = Tag as JToken;

            // Without a JToken in Tag nothing is filled in and the fields keep their current
            // contents.
            if (deviceJToken != null)
            {
                string deviceId = deviceJToken.Value<string>("Id");
                // parentId is sent as the argument of the position list request below.
                string parentId = deviceJToken.Value<string>("ParentId");

                string positionId = deviceJToken.Value<string>("PositionId");
                string positionName = deviceJToken.Value<string>("PositionName");
                string name = deviceJToken.Value<string>("Name");

                // A position named "0" is treated like no position, so OldName is left for the
                // list branch below to fill. Example: positionName "3" gives OldName "Slave_03",
                // and "12" gives "Slave_12", because PadLeft only pads up to two characters.
                if (!string.IsNullOrEmpty(positionName) && positionName != "0")
                {
                    OldName = "Slave_" + positionName.PadLeft(2, '0');
                }

                // A stored name wins over the generated default; an empty name is replaced later
                // from the selected position.
                if (!string.IsNullOrEmpty(name))
                {
                    deviceNameTB.Text = name;
                }
                

                // The Name/Value columns match the DisplayMember and ValueMember set on
                // positionCBB. The device's current position goes in as row 0, so it stays
                // selectable and is what SelectedIndex = 0 picks; positions from the request are
                // appended after it.
                DataTable positionDataTable = new DataTable();
                positionDataTable.Columns.Add("Name");
                positionDataTable.Columns.Add("Value");


                if (!string.IsNullOrEmpty(positionName) && !string.IsNullOrEmpty(positionId))
                {
                    DataRow positionDataRow = positionDataTable.NewRow();
                    positionDataRow["Name"] = positionName;
                    positionDataRow["Value"] = positionId;

                    positionDataTable.Rows.Add(positionDataRow);
                }


                // 发送位置获取请求
                log.Debug("调用配置模块获取从站设备位置列表");
                // positionJArray is checked right after Request() returns, so the list is used
                // only if the Success callback has set it by then. On error or an empty array the
                // combo box keeps no data source, even when the current position was added to the
                // table.
                JArray positionJArray = null;
                ServerClient.CreateRequest("/Slave/Position/GetPositionList", parentId)
                   .Success(positionListObject =>
                   {
                       log.Debug("配置模块成功获取从站设备位置列表");
                       positionJArray = positionListObject as JArray;
                   })
                   .Error(ex =>
                   {
                       log.Error(ex, "配置模块未能成功获取从站设备位置列表");
                   })
                   .Request();


                // 位置列表不为空
                if (positionJArray != null && positionJArray.Count > 0)
                {
                   
                    foreach (JToken positionJToken in positionJArray)
                    {
                        string positionIdItem = positionJToken.Value<string>("Id");
                        string positionNameItem = positionJToken.Value<string>("Name");

                        DataRow positionDataRow = positionDataTable.NewRow();
                        positionDataRow["Name"] = positionNameItem;
                        positionDataRow["Value"] = positionIdItem;

                        positionDataTable.Rows.Add(positionDataRow);
                    }

                    // 渲染列表
                    positionCBB.DisplayMember = "Name";
                    positionCBB.ValueMember = "Value";
                    positionCBB.DataSource = positionDataTable;
                    // Selects the device's current position when it was added above, else the
                    // first position from the list.
                    positionCBB.SelectedIndex = 0;

                    DataRowView positionDataRowView = positionCBB.SelectedItem as DataRowView;

                    // PadLeft(2, '0') turns "5" into "05"; longer names are kept whole.
                    string name2 = positionDataRowView["Name"].ToString().PadLeft(2, '0');

                    if (string.IsNullOrEmpty(OldName))
                    {
                        OldName = "Slave_" + name2;
                    }

                    // A device without a stored name gets the generated name, e.g. "Slave_05".
                    if (string.IsNullOrEmpty(name))
                    {
                        deviceNameTB.Text = "Slave_" + name2; 
                    }
                }

                
                
                // 发送协议获取请求
                log.Debug("调用配置模块获取从站设备协议列表");
                // The protocol list request takes no argument. As with positions, the list is used
                // only if Success has set protocolJArray when Request() returns.
                JArray protocolJArray = null;
                ServerClient.CreateRequest("/Slave/ModBus/Protocol/GetProtocolList", null)
                   .Success(protocolListObject =>
                   {
                       log.Debug("配置模块成功获取从站设备协议列表");
                       protocolJArray = protocolListObject as JArray;
                   })
                   .Error(ex =>
                   {
                       log.Error(ex, "配置模块未能成功获取从站设备协议列表");
                   })
                   .Request();

                // 协议列表不为空
                if (protocolJArray != null && protocolJArray.Count > 0)
                {
                    DataTable protocolDataTable = new DataTable();
                    protocolDataTable.Columns.Add("Name");
                    protocolDataTable.Columns.Add("Value");

                    foreach (JToken protocolJToken in protocolJArray)
                    {
                        string protocolName = protocolJToken.Value<string>("Name");
                        string protocolValue = protocolJToken.Value<string>("Value");

                        DataRow protocolDataRow = protocolDataTable.NewRow();
                        protocolDataRow["Name"] = protocolName;
                        protocolDataRow["Value"] = protocolValue;

                        protocolDataTable.Rows.Add(protocolDataRow);
                    }

                    // 渲染列表
                    protocolCBB.DisplayMember = "Name";
                    protocolCBB.ValueMember = "Value";
                    protocolCBB.DataSource = protocolDataTable;


                    // The stored protocol is matched against the Value column, so the selection is
                    // the entry whose Value equals the device's Protocol string.
                    string protocol = deviceJToken.Value<string>("Protocol");

                    protocolCBB.SelectedValue = protocol;
                }


                // 渲染Ip地址
                ipAddressControl1.Text = deviceJToken.Value<string>("IPAddress");


                // 渲染Ip地址
                ipAddressControl2.Text = deviceJToken.Value<string>("IPAddress2");


                // 渲染端口
                tbx_port.Text = deviceJToken.Value<string>("TCPPort");


                // 渲染轮询间隔时间
                rateTB.Text = deviceJToken.Value<string>("TCPInterval");


                // 渲染超时时间
                timeoutTB.Text = deviceJToken.Value<string>("TCPTimeout");
            }

            // Lowered only after every field has been set, so from here on a user's choice in
            // positionCBB runs the rename logic.
            ShieldEvent = false;
        }


        /* 界面关闭 */
        public void CloseUI()
        {
            // Only these two references are released. Check needs LanguageHelper and RenderUI
            // needs ServerClient, so neither should run after CloseUI.
            LanguageHelper = null;
            ServerClient = null;
        }

        private void ModBusSlaveDevicePageControl_Load(object sender, EventArgs e)
        {
            // Rendering is tied to Load, so the owner must assign Tag before the control is shown.
            RenderUI();
        }

        /* 用户修改指令之后检查用户输入，返回符合要求的指令对象，不符合返回null */
        public JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");
            // 获取提示语
            string deviceNameNULL = LanguageHelper.Translate("${P500.GUI.Slave.DeviceNameNULL}");
            string positionNULL = LanguageHelper.Translate("${P500.GUI.Slave.PositionNULL}");
            string protocolNULL = LanguageHelper.Translate("${P500.GUI.Slave.ProtocolNULL}");
            string rateNULL = LanguageHelper.Translate("${P500.GUI.Slave.RateNULL}");
            string timeoutNULL = LanguageHelper.Translate("${P500.GUI.Slave.TimeoutNULL}");
            string warningTitle = LanguageHelper.Translate("${P500.MessageType.Warning}");


            // data stays null unless every check passes and Tag holds a JToken. A Tag without a
            // JToken therefore yields null with no warning shown.
            JToken data = null;

            // 错误消息
            string errorMsg = null;

            // 获取界面上面的输入参数
            string deviceName = deviceNameTB.Text;
            DataRowView positionDataRowView = positionCBB.SelectedItem as DataRowView;
            // SelectedValue reads the Value column of the bound table. With no list bound or
            // nothing selected it is null, and the protocol check fails.
            string protocolValue = protocolCBB.SelectedValue as string;

            string ipAddress = "";
            string ipAddress2 = "";

            // 获取第一个界面的Ip地址
            if (!ipAddressControl1.Blank)
            {
                // A blank control leaves the address as an empty string, which the checks below
                // treat as not given.
                ipAddress = ipAddressControl1.Text;
            }


            // 获取第二个界面的Ip地址
            if (!ipAddressControl2.Blank)
            {
               
                ipAddress2 = ipAddressControl2.Text;
            }


            string port = tbx_port.Text;
            string rate = rateTB.Text.Trim();
            string timeout = timeoutTB.Text.Trim();

            // Checks run in a fixed order and only the first failure is reported: name, position,
            // protocol, the format of each given IP address, at least one IP address, port, poll
            // interval, timeout.
            if (string.IsNullOrEmpty(deviceName))
            {
                errorMsg = deviceNameNULL;
            }
            else
            {
                // Over-long names are cut to 50 characters rather than rejected; e.g. a
                // 60-character name keeps its first 50.
                if (deviceName.Length > 50)
                {
                    deviceName = deviceName.Substring(0, 50);
                }

                if (positionDataRowView == null)
                {
                    errorMsg = positionNULL;
                }
                else
                {
                    string positionId = positionDataRowView["Value"] as string;
                    string positionName = positionDataRowView["Name"] as string;

                    if (string.IsNullOrEmpty(protocolValue))
                    {
                        errorMsg = protocolNULL;
                    }
                    else
                    {
                        // Ip地址不为空的时候 才需要检查 为空是支持切换走的
                        if (!string.IsNullOrEmpty(ipAddress) && !Util.CheckIPAddress(ipAddress))
                        {
                            // An address is format-checked only when it is given. The first
                            // address is checked before the second, so a bad first address is
                            // reported even if the second is also bad.
                            errorMsg = string.Format(LanguageHelper.Translate("${P500.GUI.Slave.IPAddressError}"), ipAddress);
                        }
                        else if (!string.IsNullOrEmpty(ipAddress2) && !Util.CheckIPAddress(ipAddress2)) // Ip地址不为空的时候 才需要检查
                        {
                            
                                errorMsg = string.Format(LanguageHelper.Translate("${P500.GUI.Slave.IPAddressError}"), ipAddress2);
                            
                        }
                        else if (string.IsNullOrEmpty(ipAddress) && string.IsNullOrEmpty(ipAddress2))
                        {
                            // Either address alone is enough; only both being blank is an error.
                            errorMsg = LanguageHelper.Translate("${P500.GUI.Slave.IpAddressNULL}");
                        }
                        else if (string.IsNullOrEmpty(port))
                        {
                            errorMsg = LanguageHelper.Translate("${P500.GUI.Slave.IpPortNULL}");
                        }
                        else if (string.IsNullOrEmpty(rate))
                        {
                            errorMsg = rateNULL;
                        }
                        else if (string.IsNullOrEmpty(timeout))
                        {
                            errorMsg = timeoutNULL;
                        }
                        else
                        {
                            // 构建返回结果
                            data = Tag as JToken;

                            // The values are written into the same JToken held in Tag, so the
                            // caller receives the edited token. Keys not set here, such as Id and
                            // ParentId, stay in it unchanged.
                            if (data != null)
                            {
                                data["Name"] = deviceName;
                                data["PositionId"] = positionId;
                                data["PositionName"] = positionName;
                                data["Protocol"] = protocolValue;
                                data["IPAddress"] = ipAddress;
                                data["IPAddress2"] = ipAddress2;
                                data["TCPPort"] = port;
                                data["TCPInterval"] = rate;
                                data["TCPTimeout"] = timeout;
                            }
                        }
                    }
                }
            }

            log.Debug("检查完成");

            // 消息为空 返回空
            if (string.IsNullOrEmpty(errorMsg))
            {
                return data;
            }

            // 弹出消息提示
            MessageBox.Show(this, errorMsg, warningTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            // 返回空
            return null;
        }

        // 用户选择了一个位置 
        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 屏蔽则跳过
            if (!ShieldEvent)
            {
                // Raised so that any re-entrant SelectedIndexChanged during this handler is
                // skipped.
                ShieldEvent = true;
                DataRowView positionDataRowView = positionCBB.SelectedItem as DataRowView;

                if (positionDataRowView != null)
                {
                    
                    string name = positionDataRowView["Name"] as string;

                    // Example: choosing position "7" gives "Slave_07".
                    string newName = "Slave_" + name.PadLeft(2, '0');

                    string currentName = deviceNameTB.Text;

                    // The name is replaced only while it still equals the last generated name; a
                    // name typed by the user is kept. OldName moves to the new generated name
                    // either way, so if the user later types exactly that name, the next position
                    // change replaces it.
                    if (currentName == OldName)
                    {
                        deviceNameTB.Text = newName;
                        OldName = newName;
                    }
                    else
                    {
                        OldName = newName;
                    }
                }
               


                ShieldEvent = false;
            }
        }
    }
}
