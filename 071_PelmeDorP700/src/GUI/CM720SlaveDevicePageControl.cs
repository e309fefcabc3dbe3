/*
 * Edits the device settings of a CM720 slave. RenderUI reads the device JSON held in Tag, fills
 * the name box and text fields, binds the position, protocol and DP template combos from blocking
 * server requests, and then pushes the control onto the GUI stack. CheckDevice later reads the
 * controls back into a new JObject, or shows a warning and returns false. OldName remembers the
 * generated "Slave_NN" name, so that picking a new position renames the device only while the user
 * has not typed a name of their own. ShieldEvent is raised during construction and rendering, so
 * the position handler ignores selection changes caused by binding.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// The same name is used by UpdateCM720SlaveDevicePageForm in the AppResource attribute on its
    /// PageControl field.
    /// </summary>
    [AppUI(Name = "CM720SlaveDevicePageControl", Type = typeof(CM720SlaveDevicePageControl))]
    public class CM720SlaveDevicePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used for every data request in RenderUI. CloseUI sets it to null, so RenderUI cannot run
        /// again after CloseUI.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// RenderUI pushes this control once per call and CloseUI pops once. CloseUI then clears
        /// the field, so a second CloseUI does not pop again.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Last generated name: "Slave_" plus the position name left-padded with zeros to two
        /// characters, so position "3" gives "Slave_03" and "12" gives "Slave_12". It is compared
        /// with the name box to tell whether the user has typed a custom name.
        /// </summary>
        private string OldName;

        /// <summary>
        /// Template id the device had when rendered. It is set only when the DP config request
        /// returns a config; otherwise it keeps its earlier value, which is null on a new control.
        /// The update form compares it with the chosen template.
        /// </summary>
        private string oldDPTemplate;
        public string OldDPTemplate { get { return oldDPTemplate; } }

        /// <summary>
        /// True while code changes the controls, so positionCBB_SelectedIndexChanged leaves the
        /// name alone. The handler also sets it while it runs.
        /// </summary>
        private bool ShieldEvent; //防风暴标志

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox addrTypeCBB;
        private System.Windows.Forms.Label addrTypeLB;
        private System.Windows.Forms.Label timeoutUnitLB;
        private System.Windows.Forms.IntegerBox timeoutTB;
        private System.Windows.Forms.Label timeoutLB;
        private System.Windows.Forms.Label rateUnitLB;
        private System.Windows.Forms.IntegerBox rateTB;
        private System.Windows.Forms.Label rateLB;
        private System.Windows.Forms.ComboBox protocolCBB;
        private System.Windows.Forms.Label protocolLB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.Label deviceNameLB;
        private System.Windows.Forms.ComboBox dpConfigCBB;
        private System.Windows.Forms.Label dpConfigLB;

        public void RenderUI()
        {
            // Binding the data sources below raises SelectedIndexChanged on the position combo.
            // The flag keeps those events from rewriting the device name, and it is cleared before
            // the push at the end.
            ShieldEvent = true;

            //清空控件
            positionCBB.DataSource = null;
            protocolCBB.DataSource = null;
            dpConfigCBB.DataSource = null;

            //获取数据
            if (Tag is JToken deviceJToken)
            {
                string uid = deviceJToken.Value<string>("Id");
                string virtualSubnetId = deviceJToken.Value<string>("ParentId");
                string positionId = deviceJToken.Value<string>("PositionId");
                string positionName = deviceJToken.Value<string>("PositionName");
                string deviceName = deviceJToken.Value<string>("Name");

                // A position name of "0" gives no starting OldName; in that case the first row of
                // the position combo supplies it further down. For example, "7" gives "Slave_07".
                if (!string.IsNullOrEmpty(positionName) && positionName != "0")
                {
                    OldName = ("Slave_" + positionName.PadLeft(2, '0'));
                }

                if (!string.IsNullOrEmpty(deviceName))
                {
                    deviceNameTB.Text = deviceName;
                }

                // Name is the displayed column and Value holds the position id, matching the
                // DisplayMember and ValueMember set when binding.
                DataTable positionDataTable = new DataTable();
                positionDataTable.Columns.Add("Name");
                positionDataTable.Columns.Add("Value");

                // The device's current position goes in as the first row, ahead of the list from
                // the server. The combo is bound whenever the table has rows, so the current
                // position is still shown if the list comes back empty or fails.
                if (!string.IsNullOrEmpty(positionName) && !string.IsNullOrEmpty(positionId))
                {
                    DataRow positionDataRow = positionDataTable.NewRow();
                    positionDataRow["Name"] = positionName;
                    positionDataRow["Value"] = positionId;
                    positionDataTable.Rows.Add(positionDataRow);
                }

                log.Debug("调用配置模块获取从站设备位置列表");
                // The reply is read right after Request returns. It stays null if the Error
                // callback ran or if the reply is not a JArray.
                JArray positionJArray = null;
                ServerClient.CreateRequest("/Slave/Position/GetPositionList", virtualSubnetId)
                    .Success((object positionListObject) =>
                    {
                        log.Debug("配置模块成功获取从站设备位置列表");
                        positionJArray = positionListObject as JArray;
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取从站设备位置列表");
                    }).Request();

                if (positionDataTable.Rows.Count > 0 || (positionJArray != null && positionJArray.Count > 0))
                {
                    // The ?? fallback lets the loop run with no server rows when the table holds
                    // only the current position.
                    foreach (JToken positionJToken in positionJArray ?? new JArray())
                    {
                        string positionId0 = positionJToken.Value<string>("Id");
                        string positionName0 = positionJToken.Value<string>("Name");

                        DataRow positionDataRow = positionDataTable.NewRow();
                        positionDataRow["Name"] = positionName0;
                        positionDataRow["Value"] = positionId0;
                        positionDataTable.Rows.Add(positionDataRow);
                    }

                    positionCBB.DisplayMember = "Name";
                    positionCBB.ValueMember = "Value";
                    positionCBB.DataSource = positionDataTable;
                    // Index 0 is the device's current position when one was added above, otherwise
                    // the first position from the server.
                    positionCBB.SelectedIndex = 0;

                    //取最前面的值为位置,给名称赋初值
                    DataRowView drv = positionCBB.SelectedItem as DataRowView;
                    // Example: a first row named "4" gives "Slave_04". The name box takes it only
                    // when the device had no name, and OldName takes it only when nothing set it
                    // earlier.
                    string p = drv["Name"].ToString().PadLeft(2, '0');

                    if (string.IsNullOrEmpty(OldName))
                    {
                        OldName = ("Slave_" + p);
                    }

                    if (string.IsNullOrEmpty(deviceName))
                    {
                        deviceNameTB.Text = ("Slave_" + p);
                    }
                }

                log.Debug("调用配置模块获取从站设备协议列表");
                JArray protocolJArray = null;
                // Sent with null as its argument, while the position and template requests send
                // the parent id.
                ServerClient.CreateRequest("/Slave/CM720/Protocol/GetProtocolList", null)
                    .Success((object protocolListObject) =>
                    {
                        log.Debug("配置模块成功获取从站设备协议列表");
                        protocolJArray = protocolListObject as JArray;
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取从站设备协议列表");
                    }).Request();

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
                    protocolCBB.DisplayMember = "Name";
                    protocolCBB.ValueMember = "Value";
                    protocolCBB.DataSource = protocolDataTable;
                    // Preselects the device's stored protocol by value. When the device has no
                    // Protocol key, the combo keeps the selection that binding gave it.
                    string curprotocol = deviceJToken.Value<string>("Protocol");
                    if (curprotocol != null)
                        protocolCBB.SelectedValue = curprotocol;
                }

                // Scan rate and timeout are copied from the device as strings, and a missing key
                // yields null.
                rateTB.Text = deviceJToken.Value<string>("ScanRate");
                timeoutTB.Text = deviceJToken.Value<string>("TCPTimeout");
                // The address type is matched against the two items loaded from resources; no
                // server list is requested for it.
                addrTypeCBB.SelectedItem = deviceJToken.Value<string>("AddrType");

                log.Debug("调用数据库模块获取DP配置模板列表");
                JArray dpConfigTemplateJArray = null;
                // Template ids go in Value and names in Name. If the list is empty or the request
                // fails, the combo stays unbound and CheckDevice later puts a null
                // ConfigTemplateId in its result.
                ServerClient.CreateRequest("/DP/Template/GetConfigList", virtualSubnetId)
                    .Success((object dpConfigTemplateListObject) =>
                    {
                        log.Debug("数据库模块成功获取DP配置模板列表");
                        dpConfigTemplateJArray = dpConfigTemplateListObject as JArray;
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取DP配置模板列表");
                    }).Request();

                if (dpConfigTemplateJArray != null && dpConfigTemplateJArray.Count > 0)
                {
                    DataTable dpConfigTemplateDataTable = new DataTable();
                    dpConfigTemplateDataTable.Columns.Add("Value");
                    dpConfigTemplateDataTable.Columns.Add("Name");

                    foreach (JToken dpConfigTemplateJToken in dpConfigTemplateJArray)
                    {
                        DataRow dpConfigTemplateDataRow = dpConfigTemplateDataTable.NewRow();
                        dpConfigTemplateDataRow["Value"] = dpConfigTemplateJToken.Value<string>("Id");
                        dpConfigTemplateDataRow["Name"] = dpConfigTemplateJToken.Value<string>("Name");
                        dpConfigTemplateDataTable.Rows.Add(dpConfigTemplateDataRow);
                    }

                    dpConfigCBB.DisplayMember = "Name";
                    dpConfigCBB.ValueMember = "Value";
                    dpConfigCBB.DataSource = dpConfigTemplateDataTable;
                }

                log.Debug("调用数据库模块获取DP配置");
                JToken dpConfigJToken = null;
                // Looks up the device's existing DP config by the device's own id. The reply
                // decides both the template selection and OldDPTemplate.
                ServerClient.CreateRequest("/DP/GetConfigByParentId", uid)
                    .Success((object dpConfigObject) =>
                    {
                        log.Debug("数据库模块成功获取DP配置");
                        dpConfigJToken = dpConfigObject as JToken;
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取DP配置");
                    }).Request();

                //没有dp配置，不修改模板名称列表中的选中项
                if (dpConfigJToken != null)
                {
                    string curDPTemplate = dpConfigJToken.Value<string>("ConfigTemplateId");
                    this.oldDPTemplate = curDPTemplate;
                    // This must come after the template combo is bound above, because
                    // SelectedValue is matched against the bound Value column.
                    dpConfigCBB.SelectedValue = curDPTemplate;
                }
                else
                {
                    // With no selection SelectedValue is null, so CheckDevice puts a null
                    // ConfigTemplateId in its result.
                    dpConfigCBB.SelectedIndex = -1;
                }
            }
            ShieldEvent = false;

            //压入GUI栈
            GUIStack.Push(this);
        }

        /// <summary>
        /// Pops this control from the GUI stack and drops the injected services. A second call does
        /// not pop again because GUIStack is null after the first. CheckDevice uses LanguageHelper,
        /// so it cannot run after this.
        /// </summary>
        public void CloseUI()
        {
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }

            LanguageHelper = null;
            ServerClient = null;
        }

        /// <summary>
        /// The flag covers any events raised while the child controls are created and wired.
        /// </summary>
        public CM720SlaveDevicePageControl()
        {
            ShieldEvent = true; //防风暴开始
            InitializeComponent();
            ShieldEvent = false; //防风暴结束
        }

        /// <summary>
        /// 检查用户在设备配置选项卡的输入是否正确
        /// </summary>
        /// <returns>(true: 正确, false: 不正确)</returns>
        public bool CheckDevice(out JToken deviceJToken)
        {
            // All messages are translated before any check, so the one chosen can be shown
            // directly. Checks run in this order: name, position, protocol, scan rate, timeout,
            // address type. The first empty value sets the message and the later checks are
            // skipped.
            string deviceNameNull = LanguageHelper.Translate("${P700.GUI.Slave.DeviceNameNULL}");
            string positionNull = LanguageHelper.Translate("${P700.GUI.Slave.PositionNULL}");
            string protocolNull = LanguageHelper.Translate("${P700.GUI.Slave.ProtocolNULL}");
            string rateNull = LanguageHelper.Translate("${P700.GUI.Slave.RateNULL}");
            string timeoutNull = LanguageHelper.Translate("${P700.GUI.Slave.TimeoutNULL}");
            string addrTypeNull = LanguageHelper.Translate("${P700.GUI.Slave.AddrTypeNULL}");
            string warningStr = LanguageHelper.Translate("${P700.MessageType.Warning}");

            // deviceJToken stays null on every path that sets a message; it is built only when all
            // the checks pass.
            deviceJToken = null;
            string errorString = null;

            //名称
            string deviceName = deviceNameTB.Text;

            //位置
            DataRowView positionDataRowView = positionCBB.SelectedItem as DataRowView;

            //协议
            string protocol = protocolCBB.SelectedValue as string;

            //扫描周期
            string rate = rateTB.Text.Trim();

            //超时时间
            string timeout = timeoutTB.Text.Trim();

            // addrType and dpConfigTemplateId are null when nothing is selected, and only addrType
            // is required.
            string addrType = addrTypeCBB.SelectedItem as string;

            string dpConfigTemplateId = dpConfigCBB.SelectedValue as string;

            if (string.IsNullOrEmpty(deviceName))
            {
                errorString = deviceNameNull;
            }
            else
            {
                // Names longer than 50 characters are cut, not rejected: a 60-character name is
                // saved as its first 50 characters.
                if (deviceName.Length > 50)
                {
                    deviceName = deviceName.Substring(0, 50);
                }

                if (positionDataRowView == null)
                {
                    errorString = positionNull;
                }
                else
                {
                    // The id and name come from the same selected row, so the result holds the
                    // pair shown in the combo.
                    string positionId = positionDataRowView["Value"] as string;
                    string positionName = positionDataRowView["Name"] as string;

                    if (string.IsNullOrEmpty(protocol))
                    {
                        errorString = protocolNull;
                    }
                    else if (string.IsNullOrEmpty(rate))
                    {
                        errorString = rateNull;
                    }
                    else if (string.IsNullOrEmpty(timeout))
                    {
                        errorString = timeoutNull;
                    }
                    else if (string.IsNullOrEmpty(addrType))
                    {
                        errorString = addrTypeNull;
                    }
                    else
                    {
                        // The template id is copied as it is and may be null. The update form
                        // compares it with OldDPTemplate.
                        deviceJToken = new JObject();
                        deviceJToken["Name"] = deviceName;
                        deviceJToken["PositionId"] = positionId;
                        deviceJToken["PositionName"] = positionName;
                        deviceJToken["Protocol"] = protocol;
                        deviceJToken["ScanRate"] = rate;
                        deviceJToken["TCPTimeout"] = timeout;
                        deviceJToken["AddrType"] = addrType;
                        deviceJToken["ConfigTemplateId"] = dpConfigTemplateId;
                    }
                }
            }

            log.Debug("检查完成");
            // On failure the warning box is shown owned by this control, and false is returned.
            if (string.IsNullOrEmpty(errorString))
            {
                return true;
            }
            else
            {
                //错误消息

                MessageBox.Show(this, errorString, warningStr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Rendering happens on Load, so Tag must be set before the control is first shown.
        /// </summary>
        private void CI720SlaveDevicePageControl_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Keeps the device name in step with the position. Example: with OldName "Slave_03" and
        /// the box reading "Slave_03", choosing position "5" sets both to "Slave_05". If the box
        /// reads "Pump", it stays unchanged and only OldName becomes "Slave_05".
        /// </summary>
        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                DataRowView selectRow = positionCBB.SelectedItem as DataRowView;
                if (selectRow != null)
                {
                    string name = selectRow["Name"] as string;
                    string newCurName = "Slave_" + name.PadLeft(2, '0');
                    string curName = deviceNameTB.Text;

                    if (curName == OldName)
                    {
                        deviceNameTB.Text = newCurName;
                        OldName = newCurName;
                    }
                    else
                    {
                        OldName = newCurName;
                    }
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// The components container is disposed only when disposing is true; child controls are
        /// disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the labels, text boxes and drop-down-list combos, and loads their text, layout
        /// and the two address type items from resources. Only the position change event and the
        /// Load event are wired.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CM720SlaveDevicePageControl));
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
            this.dpConfigCBB = new System.Windows.Forms.ComboBox();
            this.dpConfigLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // addrTypeCBB
            // 
            this.addrTypeCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.addrTypeCBB.FormattingEnabled = true;
            this.addrTypeCBB.Items.AddRange(new object[] {
            resources.GetString("addrTypeCBB.Items"),
            resources.GetString("addrTypeCBB.Items1")});
            resources.ApplyResources(this.addrTypeCBB, "addrTypeCBB");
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
            this.protocolCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.protocolCBB.FormattingEnabled = true;
            resources.ApplyResources(this.protocolCBB, "protocolCBB");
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
            this.positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionCBB.FormattingEnabled = true;
            resources.ApplyResources(this.positionCBB, "positionCBB");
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
            // dpConfigCBB
            // 
            this.dpConfigCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dpConfigCBB.FormattingEnabled = true;
            resources.ApplyResources(this.dpConfigCBB, "dpConfigCBB");
            this.dpConfigCBB.Name = "dpConfigCBB";
            // 
            // dpConfigLB
            // 
            resources.ApplyResources(this.dpConfigLB, "dpConfigLB");
            this.dpConfigLB.Name = "dpConfigLB";
            // 
            // CM720SlaveDevicePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dpConfigCBB);
            this.Controls.Add(this.dpConfigLB);
            this.Controls.Add(this.deviceNameLB);
            this.Controls.Add(this.timeoutUnitLB);
            this.Controls.Add(this.deviceNameTB);
            this.Controls.Add(this.timeoutTB);
            this.Controls.Add(this.positionLB);
            this.Controls.Add(this.timeoutLB);
            this.Controls.Add(this.positionCBB);
            this.Controls.Add(this.rateUnitLB);
            this.Controls.Add(this.protocolLB);
            this.Controls.Add(this.rateTB);
            this.Controls.Add(this.protocolCBB);
            this.Controls.Add(this.rateLB);
            this.Controls.Add(this.addrTypeLB);
            this.Controls.Add(this.addrTypeCBB);
            this.Name = "CM720SlaveDevicePageControl";
            this.Load += new System.EventHandler(this.CI720SlaveDevicePageControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
