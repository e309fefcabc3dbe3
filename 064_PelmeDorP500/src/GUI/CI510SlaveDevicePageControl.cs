/*
 * Edits the settings of one slave device, which are kept as a JToken in the control's Tag.
 * RenderUI runs on Load: it fills the lists from server requests and copies the stored values into
 * the inputs. The protocol choice decides which group of inputs is enabled, either the IP
 * addresses and TCP port or the serial settings, and which stored interval/timeout pair is shown.
 * Check validates the inputs in a fixed order, shows the first error in a warning box, and on
 * success writes the values back into the same Tag object and returns it. While code rather than
 * the user changes the lists, ShieldEvent keeps both selection handlers inactive, and OldName lets
 * a position change rename the device only while its name is still the generated one.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using TorvoLin;
using PelmeDor.Common;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "CI510SlaveDevicePageControl", Type = typeof(CI510SlaveDevicePageControl))]
    public partial class CI510SlaveDevicePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Static NLog logger for the class: debug lines trace each server request and validation
        /// pass, and error lines record failed requests with their exception.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Client that RenderUI uses for every list request; CloseUI sets it to null.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Turns the ${...} keys into the messages and caption that Check shows; CloseUI sets it to
        /// null.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// The generated name, "Slave_" plus the two-digit position, as last derived. The position
        /// handler compares the name box against it to tell a generated name from one the user
        /// typed.
        /// </summary>
        private String OldName;

        /// <summary>
        /// True while code, not the user, changes the combo boxes. Both SelectedIndexChanged
        /// handlers do nothing while it is set.
        /// </summary>
        private bool ShieldEvent;

        public CI510SlaveDevicePageControl()
        {
            // InitializeComponent wires the two SelectedIndexChanged handlers, so the flag stops
            // them from reacting to the designer's own setup.
            this.ShieldEvent = true;
            InitializeComponent();
            this.ShieldEvent = false;
        }

        /// <summary>
        /// 检查用户的输入是否正确
        /// </summary>
        /// <returns>正确返回实例指针, 错误返回null</returns>
        public JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");

            // Stays null unless every check passes and Tag holds a JToken.
            JToken result = null;

            // Holds the first failure found. The nested if/else chain stops there, so the user
            // sees one problem at a time, in this order: name, position, protocol, TCP address
            // fields, interval, timeout, serial fields.
            String errorMessage = null;

            // 名称
            String deviceName = this.deviceNameTB.Text;

            // 位置
            DataRowView positionDRV = this.cbx_slaveId.SelectedItem as DataRowView;

            // 协议
            String protocol = this.cbx_protocol.SelectedValue as String;

            // IP地址
            String ipaddress = "";
            String ipaddress2 = "";
            // A blank IP control gives an empty string, which the checks below treat as "not
            // given".
            if (ipAddressControl1.Blank == false)
            {
                ipaddress = this.ipAddressControl1.Text;
            }
            if (ipAddressControl2.Blank == false)
            {
                ipaddress2 = this.ipAddressControl2.Text;
            }

            // TCP端口
            String port = this.tbx_port.Text;

            // 采集间隔
            String interval = this.intervalTB.Text.Trim();

            // 采集超时
            String timeout = this.timeoutTB.Text.Trim();

            // 串行端口
            String comPortId = this.cbx_COMPort.SelectedValue as String;

            // 通信速率
            String baudRate = this.cbx_baudRate.SelectedItem as String;

            // 数据位
            String dataBit = this.cbx_dataBit.SelectedItem as String;

            // 校验位
            String checkBit = this.cbx_checkBit.SelectedItem as String;

            // 停止位
            String stopBit = this.cbx_stopBit.SelectedItem as String;

            if (String.IsNullOrEmpty(deviceName))
            {
                errorMessage = LanguageHelper.Translate("${P500.GUI.Slave.DeviceNameNULL}");
            }
            else
            {
                // A name that is too long is cut rather than rejected: a 60-character name is
                // stored as its first 50 characters.
                if (deviceName.Length > 50)
                {
                    deviceName = deviceName.Substring(0, 50);
                }

                // A position must be selected; its row comes from the table that RenderUI binds.
                if (positionDRV == null)
                {
                    errorMessage = LanguageHelper.Translate("${P500.GUI.Slave.PositionNULL}");
                }
                else
                {
                    // Each position row keeps the id under Value and the display text under Name,
                    // as RenderUI builds it.
                    String positionId = positionDRV["Value"] as String;
                    String positionName = positionDRV["Name"] as String;
                    // protocol is the bound Value column, not the display name shown in the list.
                    if (String.IsNullOrEmpty(protocol))
                    {
                        errorMessage = LanguageHelper.Translate("${P500.GUI.Slave.ProtocolNULL}");
                    }
                    else
                    {
                        // The address and port rules apply only to the TCP protocol string; every
                        // other protocol goes straight to the common checks.
                        if (string.CompareOrdinal(protocol, "TRUBUS_TCP") == 0)
                        {
                            // Each filled address must pass Util.CheckIPAddress, and at least one
                            // of the two must be filled, so a device with only the second address
                            // set is accepted.
                            if (!String.IsNullOrEmpty(ipaddress) && !Util.CheckIPAddress(ipaddress))
                            {
                                errorMessage = String.Format(LanguageHelper.Translate("${P500.GUI.Slave.IPAddressError}"), ipaddress);
                            }
                            else if (!String.IsNullOrEmpty(ipaddress2) && !Util.CheckIPAddress(ipaddress2))
                            {
                                errorMessage = String.Format(LanguageHelper.Translate("${P500.GUI.Slave.IPAddressError}"), ipaddress2);
                            }
                            else if (String.IsNullOrEmpty(ipaddress) && String.IsNullOrEmpty(ipaddress2))
                            {
                                errorMessage = LanguageHelper.Translate("${P500.GUI.Slave.IpAddressNULL}");
                            }
                            else if (String.IsNullOrEmpty(port))
                            {
                                // Only whether the port is empty is checked here; its content is
                                // stored exactly as typed.
                                errorMessage = LanguageHelper.Translate("${P500.GUI.Slave.IpPortNULL}");
                            }
                        }

                        // Reached for every protocol once the TCP checks, if any applied, found
                        // nothing.
                        if (String.IsNullOrEmpty(errorMessage))
                        {
                            if (String.IsNullOrEmpty(interval))
                            {
                                errorMessage = LanguageHelper.Translate("${P500.GUI.Slave.IntervalNULL}");
                            }
                            else if (String.IsNullOrEmpty(timeout))
                            {
                                errorMessage = LanguageHelper.Translate("${P500.GUI.Slave.TimeoutNULL}");
                            }
                            else if (string.CompareOrdinal(protocol, "TRUBUS_TCP") != 0 && String.IsNullOrEmpty(comPortId))
                            {
                                errorMessage = LanguageHelper.Translate("${MBS.GUI.DataIdNULL}");
                            }
                            else if (string.CompareOrdinal(protocol, "TRUBUS_TCP") != 0 && String.IsNullOrEmpty(baudRate))
                            {
                                errorMessage = LanguageHelper.Translate("${MBS.GUI.BaudRateNULL}");
                            }
                            else if (string.CompareOrdinal(protocol, "TRUBUS_TCP") != 0 && String.IsNullOrEmpty(dataBit))
                            {
                                errorMessage = LanguageHelper.Translate("${MBS.GUI.DataBitNULL}");
                            }
                            else if (string.CompareOrdinal(protocol, "TRUBUS_TCP") != 0 && String.IsNullOrEmpty(checkBit))
                            {
                                errorMessage = LanguageHelper.Translate("${MBS.GUI.CheckBitNULL}");
                            }
                            else if (string.CompareOrdinal(protocol, "TRUBUS_TCP") != 0 && String.IsNullOrEmpty(stopBit))
                            {
                                errorMessage = LanguageHelper.Translate("${MBS.GUI.StopBitNULL}");
                            }
                            else
                            {
                                // The values go into the Tag object itself, so the caller gets
                                // back the same instance RenderUI read from, now updated.
                                JToken deviceJson = this.Tag as JToken;
                                if (deviceJson != null)
                                {
                                    deviceJson["Name"] = deviceName;
                                    deviceJson["PositionId"] = positionId;
                                    deviceJson["PositionName"] = positionName;
                                    deviceJson["Protocol"] = protocol;
                                    deviceJson["IPAddress"] = ipaddress;
                                    deviceJson["IPAddress2"] = ipaddress2;
                                    // The IP addresses, port and serial fields are written for
                                    // every protocol, so the stored values of the disabled group
                                    // are whatever those inputs still hold.
                                    deviceJson["TCPPort"] = port;
                                    // Interval and timeout go into a key pair for each protocol,
                                    // so the saved pair of the other protocol is left untouched. A
                                    // protocol that is neither TCP nor RTU stores neither pair.
                                    if (string.CompareOrdinal(protocol, "TRUBUS_TCP") == 0)
                                    {
                                        deviceJson["TCPInterval"] = interval;
                                        deviceJson["TCPTimeout"] = timeout;
                                    }
                                    else if (string.CompareOrdinal(protocol, "TRUBUS_RTU") == 0)
                                    {
                                        deviceJson["RTUInterval"] = interval;
                                        deviceJson["RTUTimeout"] = timeout;
                                    }
                                    deviceJson["COMPortId"] = comPortId;
                                    deviceJson["BaudRate"] = baudRate;
                                    deviceJson["DataBit"] = dataBit;
                                    deviceJson["CheckBit"] = checkBit;
                                    deviceJson["StopBit"] = stopBit;

                                    result = deviceJson;
                                }
                            }
                        }
                    }
                }
            }
            log.Debug("检查完成");
            if (String.IsNullOrEmpty(errorMessage))
            {
                return result;
            }
            // On failure the translated message is shown modally over this control and the caller
            // gets null.
            MessageBox.Show(this, errorMessage, LanguageHelper.Translate("${P500.MessageType.Warning}"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return null;
        }

        public void RenderUI()
        {
            // The flag stays set for the whole render, so the handlers ignore every selection made
            // below. This is why the enabling that depends on the protocol is repeated explicitly
            // once the lists are filled.
            this.ShieldEvent = true;
            // Clearing the bound tables first lets the new DataSource assignments replace the old
            // ones.
            this.cbx_slaveId.DataSource = null;
            this.cbx_protocol.DataSource = null;

            JToken deviceJson = this.Tag as JToken;
            if (deviceJson != null)
            {
                String Id = deviceJson.Value<String>("Id");
                String parentId = deviceJson.Value<String>("ParentId");
                String positionIdIn = deviceJson.Value<String>("PositionId");
                String positionName = deviceJson.Value<String>("PositionName");
                String comPortId = deviceJson.Value<String>("COMPortId");
                String protocol = deviceJson.Value<String>("Protocol");
                String name = deviceJson.Value<String>("Name");

                // A stored position name such as "3" gives OldName "Slave_03"; "0" is treated as
                // no position.
                if (!String.IsNullOrEmpty(positionName) && positionName != "0")
                {
                    this.OldName = "Slave_" + positionName.PadLeft(2, '0');
                }

                if (!String.IsNullOrEmpty(name ))
                {
                    this.deviceNameTB.Text = name;
                }

                // The device's current position goes in first, ahead of the server's positions, so
                // SelectedIndex 0 below keeps the current choice.
                DataTable dt = new DataTable();
                dt.Columns.Add("Name");
                dt.Columns.Add("Value");
                if (!String.IsNullOrEmpty(positionName) && !String.IsNullOrEmpty(positionIdIn))
                {
                    DataRow row = dt.NewRow();
                    row["Name"] = positionName;
                    row["Value"] = positionIdIn;
                    dt.Rows.Add(row);
                }
                JArray positionJArray = null;
                log.Debug("调用配置模块获取从站设备位置列表");
                // The result is read as soon as Request() returns, so only a list handed to the
                // Success callback before that point is used. On error the variable stays null and
                // the position list is not bound.
                ServerClient
                    .CreateRequest("/Slave/Position/GetPositionList", parentId)
                    .Success(delegate (Object positionListObject)
                    {
                        log.Debug("配置模块成功获取从站设备位置列表");
                        positionJArray = positionListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取从站设备位置列表");
                    })
                    .Request();
                // The table, including the current-position row, is bound only when the server
                // returned at least one position.
                if (positionJArray != null && positionJArray.Count > 0)
                {
                    foreach (JToken positionJson in positionJArray)
                    {
                        String positionIdOut = positionJson.Value<String>("Id");
                        String positionNameOut = positionJson.Value<String>("Name");
                        DataRow row = dt.NewRow();
                        row["Name"] = positionNameOut;
                        row["Value"] = positionIdOut;
                        dt.Rows.Add(row);
                    }
                    this.cbx_slaveId.DisplayMember = "Name";
                    this.cbx_slaveId.ValueMember = "Value";
                    this.cbx_slaveId.DataSource = dt;
                    this.cbx_slaveId.SelectedIndex = 0;

                    DataRowView selectedPositionDRV = this.cbx_slaveId.SelectedItem as DataRowView;
                    // For example, a position named "5" becomes "05".
                    String selectedPosition = selectedPositionDRV["Name"].ToString().PadLeft(2, '0');
                    // Fallback for when the stored position gave no generated name, so the
                    // position handler still has something to compare against.
                    if (String.IsNullOrEmpty(this.OldName))
                    {
                        this.OldName = "Slave_" + selectedPosition;
                    }
                    // A device with no saved name gets the generated one. It equals OldName, so it
                    // will follow later position changes.
                    if (String.IsNullOrEmpty(name))
                    {
                        this.deviceNameTB.Text = "Slave_" + selectedPosition;
                    }
                }		

                JArray protocolJArray = null;
                log.Debug("调用配置模块获取从站设备协议列表");
                ServerClient
                    .CreateRequest("/Slave/CI510/Protocol/GetProtocolList", null)
                    .Success(delegate (Object protocolListObject)
                    {
                        log.Debug("配置模块成功获取从站设备协议列表");
                        protocolJArray = protocolListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取从站设备协议列表");
                    })
                    .Request();
                if (protocolJArray != null && protocolJArray.Count > 0)
                {
                    DataTable dt2 = new DataTable();
                    dt2.Columns.Add("Name");
                    dt2.Columns.Add("Value");
                    foreach (JToken protocolJson in protocolJArray)
                    {
                        String protocolName = protocolJson.Value<String>("Name");
                        String protocolValue = protocolJson.Value<String>("Value");
                        DataRow row = dt2.NewRow();
                        row["Name"] = protocolName;
                        row["Value"] = protocolValue;
                        dt2.Rows.Add(row);
                    }
                    this.cbx_protocol.DisplayMember = "Name";
                    this.cbx_protocol.ValueMember = "Value";
                    this.cbx_protocol.DataSource = dt2;
                    // No protocol is preselected here; the stored one is applied after all lists
                    // are loaded.
                    this.cbx_protocol.SelectedIndex = -1;
                }

                JArray portJArray = null;
                log.Debug("调用配置模块获取串行端口列表");
                ServerClient
                    .CreateRequest("/Config/CI510/COM/GetPortList", parentId)
                    .Success(delegate (Object portListObject)
                    {
                        log.Debug("配置模块成功获取串行端口列表");
                        portJArray = portListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取串行端口列表");
                    })
                    .Request();
                // Port choice order: the stored COMPortId first, then the port whose Path equals
                // the device's Path, then the second list entry (or the only one). With several matching paths, the
                // last one wins.
                if (portJArray != null && portJArray.Count > 0)
                {
                    DataTable dt2 = new DataTable();
                    dt2.Columns.Add("Name");
                    // The port table uses Id as its value column, so SelectedValue, comPortId and
                    // defaultPortId all hold port ids.
                    dt2.Columns.Add("Id");
                    String path = deviceJson.Value<String>("Path");
                    String defaultPortId = "";
                    foreach (JToken portJson in portJArray)
                    {
                        String portName = portJson.Value<String>("Name");
                        String portId = portJson.Value<String>("Id");
                        String PortPath = portJson.Value<String>("Path");
                        if (PortPath == path)
                        {
                            defaultPortId = portId;
                        }
                        DataRow row = dt2.NewRow();
                        row["Name"] = portName;
                        row["Id"] = portId;
                        dt2.Rows.Add(row);
                    }
                    this.cbx_COMPort.DisplayMember = "Name";
                    this.cbx_COMPort.ValueMember = "Id";
                    this.cbx_COMPort.DataSource = dt2;

                    if (!String.IsNullOrEmpty(comPortId))
                    {
                        this.cbx_COMPort.SelectedValue = comPortId;
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(defaultPortId))
                        {
                            this.cbx_COMPort.SelectedValue = defaultPortId;
                        }
                        else
                        {
                            this.cbx_COMPort.SelectedIndex = portJArray.Count > 1 ? 1 : 0;
                        }
                    }
                }

                JArray baudRateJArray = null;
                log.Debug("调用配置模块获取COM波特率列表");
                ServerClient
                    .CreateRequest("/Config/CI510/GetBaudRateList", null)
                    .Success(delegate (Object baudRateListObject)
                    {
                        log.Debug("配置模块成功获取COM波特率列表");
                        baudRateJArray = baudRateListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取COM波特率列表");
                    })
                    .Request();
                if (baudRateJArray != null && baudRateJArray.Count > 0)
                {
                    // The entries are added as plain strings, which is why Check reads
                    // SelectedItem as a String.
                    List<String> baudRateList = baudRateJArray.ToObject<List<String>>();
                    foreach (String baudRate in baudRateList)
                    {
                        this.cbx_baudRate.Items.Add(baudRate);
                    }
                    // Left unselected; the stored BaudRate is applied by its text at the end.
                    this.cbx_baudRate.SelectedIndex = -1;
                }

                JArray dataBitJArray = null;
                log.Debug("调用配置模块获取COM数据位列表");
                ServerClient
                    .CreateRequest("/Config/CI510/GetDataBitList", null)
                    .Success(delegate (Object dataBitListObject)
                    {
                        log.Debug("配置模块成功获取COM数据位列表");
                        dataBitJArray = dataBitListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取COM数据位列表");
                    })
                    .Request();
                if (dataBitJArray != null && dataBitJArray.Count > 0)
                {
                    // Same pattern as the baud rate list: strings are added and none is selected
                    // until the stored DataBit text is applied below.
                    List<String> dataBitList = dataBitJArray.ToObject<List<String>>();
                    foreach (String dataBit in dataBitList)
                    {
                        this.cbx_dataBit.Items.Add(dataBit);
                    }
                    this.cbx_dataBit.SelectedIndex = -1;
                }

                JArray checkBitJArray = null;
                log.Debug("调用配置模块获取COM校验位列表");
                ServerClient
                    .CreateRequest("/Config/CI510/GetCheckBitList", null)
                    .Success(delegate (Object checkBitListObject)
                    {
                        log.Debug("配置模块成功获取COM校验位列表");
                        checkBitJArray = checkBitListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取COM校验位列表");
                    })
                    .Request();
                if (checkBitJArray != null && checkBitJArray.Count > 0)
                {
                    // Same pattern for the check bit list; the stored CheckBit text selects the
                    // entry at the end.
                    List<String> checkBitList = checkBitJArray.ToObject<List<String>>();
                    foreach (String checkBit in checkBitList)
                    {
                        this.cbx_checkBit.Items.Add(checkBit);
                    }
                    this.cbx_checkBit.SelectedIndex = -1;
                }

                JArray stopBitJArray = null;
                log.Debug("调用配置模块获取COM停止位列表");
                ServerClient
                    .CreateRequest("/Config/CI510/GetStopBitList", null)
                    .Success(delegate (Object stopBitListObject)
                    {
                        log.Debug("配置模块成功获取COM停止位列表");
                        stopBitJArray = stopBitListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取COM停止位列表");
                    })
                    .Request();
                if (stopBitJArray != null && stopBitJArray.Count > 0)
                {
                    // Same pattern for the stop bit list; the stored StopBit text selects the
                    // entry at the end.
                    List<String> stopBitList = stopBitJArray.ToObject<List<String>>();
                    foreach (String stopBit in stopBitList)
                    {
                        this.cbx_stopBit.Items.Add(stopBit);
                    }
                    this.cbx_stopBit.SelectedIndex = -1;
                }



                // Because the flag is set, selecting the stored protocol here does not run the
                // protocol handler's logic, so the branches below do that work.
                this.cbx_protocol.SelectedValue = protocol;
                this.ipAddressControl1.Text = deviceJson.Value<String>("IPAddress");
                this.ipAddressControl2.Text = deviceJson.Value<String>("IPAddress2");
                // An empty or unknown protocol matches neither branch and leaves every input's
                // Enabled state as it was.
                if (string.CompareOrdinal(protocol, "TRUBUS_TCP") == 0)
                {
                    this.intervalTB.Text = deviceJson.Value<String>("TCPInterval");
                    this.timeoutTB.Text = deviceJson.Value<String>("TCPTimeout");
                    this.ipAddressControl1.Enabled = true;
                    this.ipAddressControl2.Enabled = true;
                    this.tbx_port.Enabled = true;
                    this.cbx_COMPort.Enabled = false;
                    this.cbx_baudRate.Enabled = false;
                    this.cbx_dataBit.Enabled = false;
                    this.cbx_checkBit.Enabled = false;
                    this.cbx_stopBit.Enabled = false;
                }
                else if (string.CompareOrdinal(protocol, "TRUBUS_RTU") == 0)
                {
                    this.intervalTB.Text = deviceJson.Value<String>("RTUInterval");
                    this.timeoutTB.Text = deviceJson.Value<String>("RTUTimeout");
                    this.ipAddressControl1.Enabled = false;
                    this.ipAddressControl2.Enabled = false;
                    this.tbx_port.Enabled = false;
                    this.cbx_COMPort.Enabled = true;
                    this.cbx_baudRate.Enabled = true;
                    this.cbx_dataBit.Enabled = true;
                    this.cbx_checkBit.Enabled = true;
                    this.cbx_stopBit.Enabled = true;
                }



                this.ipAddressControl1.Text = deviceJson.Value<String>("IPAddress");
                this.ipAddressControl2.Text = deviceJson.Value<String>("IPAddress2");
                this.tbx_port.Text = deviceJson.Value<String>("TCPPort");
                // On these drop-down lists, assigning Text selects the entry with that text, which
                // is why the lists had to be filled first.
                this.cbx_baudRate.Text = deviceJson.Value<String>("BaudRate");
                this.cbx_dataBit.Text = deviceJson.Value<String>("DataBit");
                this.cbx_checkBit.Text = deviceJson.Value<String>("CheckBit");
                this.cbx_stopBit.Text = deviceJson.Value<String>("StopBit");
            }
            // The handlers are turned back on only after all the selections made by code are done.
            this.ShieldEvent = false;
        }

        private void CI510SlaveDevicePageControl_Load(object sender, EventArgs e)
        {
            // Tag must hold the device JToken before the control loads; otherwise RenderUI only
            // clears the two bound lists.
            this.RenderUI();
        }
        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only selections the user makes get past this check. The flag is raised again while
            // the name box is rewritten, so that change cannot start this handler again.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                DataRowView selectedPositionDRV = this.cbx_slaveId.SelectedItem as DataRowView;
                if (selectedPositionDRV != null)
                {
                    String selectedPositionIn = selectedPositionDRV["Name"] as String;
                    String selectedPositionOut = "Slave_" + selectedPositionIn.PadLeft(2, '0');
                    String currentName = this.deviceNameTB.Text;
                    // The name box is rewritten only if it still shows the generated name. For
                    // example, with OldName and the box both "Slave_03", choosing position "7"
                    // makes both "Slave_07".
                    if (currentName == this.OldName)
                    {
                        this.deviceNameTB.Text = selectedPositionOut;
                        this.OldName = selectedPositionOut;
                    }
                    else
                    {
                        // A name the user typed is kept, but OldName still moves to the new
                        // position, so later comparisons use the current slot.
                        this.OldName = selectedPositionOut;
                    }
                }
                this.ShieldEvent = false;
            }
        }

        private void cbx_protocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken deviceJson = this.Tag as JToken;
                if (deviceJson == null)
                {
                    return;
                }
                String protocol = this.cbx_protocol.SelectedValue as String;
                if (protocol != null && protocol.Length > 0)
                {
                    // Switching protocol reloads interval and timeout from that protocol's saved
                    // keys in Tag. Values typed for the other protocol that Check has not yet
                    // saved are replaced.
                    if (string.CompareOrdinal(protocol, "TRUBUS_TCP") == 0)
                    {
                        this.intervalTB.Text = deviceJson.Value<String>("TCPInterval");
                        this.timeoutTB.Text = deviceJson.Value<String>("TCPTimeout");
                        this.ipAddressControl1.Enabled = true;
                        this.ipAddressControl2.Enabled = true;
                        this.tbx_port.Enabled = true;
                        this.cbx_COMPort.Enabled = false;
                        this.cbx_baudRate.Enabled = false;
                        this.cbx_dataBit.Enabled = false;
                        this.cbx_checkBit.Enabled = false;
                        this.cbx_stopBit.Enabled = false;
                    }
                    else if (string.CompareOrdinal(protocol, "TRUBUS_RTU") == 0)
                    {
                        this.intervalTB.Text = deviceJson.Value<String>("RTUInterval");
                        this.timeoutTB.Text = deviceJson.Value<String>("RTUTimeout");
                        this.ipAddressControl1.Enabled = false;
                        this.ipAddressControl2.Enabled = false;
                        this.tbx_port.Enabled = false;
                        this.cbx_COMPort.Enabled = true;
                        this.cbx_baudRate.Enabled = true;
                        this.cbx_dataBit.Enabled = true;
                        this.cbx_checkBit.Enabled = true;
                        this.cbx_stopBit.Enabled = true;
                    }
                }
                this.ShieldEvent = false;
            }
        }

        public void CloseUI()
        {
            // Clears the language helper and server client. RenderUI and Check both use these
            // fields, so they have to run before this.
            this.LanguageHelper = null;
            this.ServerClient = null;
        }
    }
}
