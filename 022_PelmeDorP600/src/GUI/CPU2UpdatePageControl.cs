/*
 * Shows one device record, a JToken placed in Tag, as an editable form and turns the user's edits
 * into an update object. RenderUI copies the record's fields into the controls and loads the
 * translated error texts. Check reads the controls back and validates them in a fixed order. On
 * the first failure it shows one error box, owned by GUIStack.Peek(), and returns null; otherwise
 * it returns a new JObject. RenderUI must run before Check, because the error texts are set only
 * there. CloseUI clears the injected resources, so Check needs GUIStack and must not run after it.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using System.Windows.Forms;
using TorvoLin;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using System.ComponentModel;

namespace PelmeDor.P600.GUI {
    /// <summary>
    /// CPU升级界面
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "CPU2UpdatePageControl", Type = typeof(CPU2UpdatePageControl))]
    public class CPU2UpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser {

        // 日志
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected resources, marked by AppResource; CloseUI sets all three to null.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 错误提示消息
        /// </summary>
        string ErrorText;
        /// <summary>
        /// 名称不能为空文本
        /// </summary>
        string NameNULLText;
        /// <summary>
        /// IP地址不能为空文本
        /// </summary>
        string IPAddressNULLText;
        /// <summary>
        /// IP地址格式不正确文本
        /// </summary>
        string IPAddressErrorText;
        /// <summary>
        /// 子网掩码不能为空文本
        /// </summary>
        string SubNetMaskNULLText;
        /// <summary>
        /// 子网掩码格式不正确文本
        /// </summary>
        string SubNetMaskErrorText;
        /// <summary>
        /// 网关不能为空文本
        /// </summary>
        string GatewayNULLText;
        /// <summary>
        /// 网关格式不正确文本
        /// </summary>
        string GatewayErrorText;

        /// <summary>
        /// Each label and input sits in its own Panel. InitializeComponent places these panels in
        /// centerTLP, with labels in column 0 and inputs in column 1.
        /// </summary>
        private TextBox opcuaPortTB;
        private CheckBox opcuaEnableCB;
        private Label deviceNameLB;
        private Label deviceTypeLB;
        private TextBox deviceNameTB;
        private Label opcuaPortLB;
        private RichTextBox descRTB;
        private Label descLB;
        private TextBox deviceTypeTB;
        private Label ipAddressLB;
        private IPAddressBox ipAddressTB;
        private TableLayoutPanel centerTLP;
        private Panel deviceTypeLBPanel;
        private Panel deviceTypeTBPanel;
        private Panel deviceNameLBPanel;
        private Panel deviceNameTBPanel;
        private Panel ipLBPanel;
        private Panel ipTBPanel;
        private Panel subNetMaskLBPanel;
        private Panel subNetMaskTBPanel;
        private Panel gatewayLBPanel;
        private Panel gatewayTBPanel;
        private Panel opcuaPortLBPanel;
        private Panel opcuaPortTBPanel;
        private Panel opcuaEnableTBPanel;
        private Panel descLBPanel;
        private Panel descTBPanel;
        private Label subNetMaskLB;
        private IPAddressBox subNetMaskTB;
        private Label gatewayLB;
        private IPAddressBox gatewayTB;

        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI() {
            // With no JToken in Tag, the controls stay blank and the error texts stay null.
            JToken device = this.Tag as JToken;
            if (device == null) {
                return;
            }
            string deviceType = device.Value<string>("DeviceType");
            string deviceName = device.Value<string>("Name");
            string ipAddress = device.Value<string>("IPAddress");
            string subNetMask = device.Value<string>("SubNetMask");
            string gateway = device.Value<string>("Gateway");
            // The port is only displayed: opcuaPortTB is read-only and Check never sends the port.
            string opcuaPort = device.Value<string>("OPCUAPort");
            bool opcuaEnable = device.Value<bool>("OPCUAEnable");
            string description = device.Value<string>("Description");

            deviceTypeTB.Text = deviceType;
            deviceNameTB.Text = deviceName;
            ipAddressTB.Text = ipAddress;
            subNetMaskTB.Text = subNetMask;
            gatewayTB.Text = gateway;
            opcuaPortTB.Text = opcuaPort;
            opcuaEnableCB.Checked = opcuaEnable;
            descRTB.Text = description;

            // The error texts are loaded here and nowhere else, so Check depends on RenderUI
            // having run first.
            ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");
            NameNULLText = LanguageHelper.Translate("${P600.GUI.CPU.NameNULL}");
            IPAddressNULLText = LanguageHelper.Translate("${P600.GUI.CPU.IPAddressNULL}");
            IPAddressErrorText = LanguageHelper.Translate("${P600.GUI.CPU.IPAddressError}");
            SubNetMaskNULLText = LanguageHelper.Translate("${P600.GUI.CPU.SubNetMaskNULL}");
            SubNetMaskErrorText = LanguageHelper.Translate("${P600.GUI.CPU.SubNetMaskError}");
            GatewayNULLText = LanguageHelper.Translate("${P600.GUI.CPU.GatewayNULL}");
            GatewayErrorText = LanguageHelper.Translate("${P600.GUI.CPU.GatewayError}");
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI() {
            // Setting the resources to null leaves any later Check unable to reach GUIStack for
            // its error boxes.
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// Nothing in this class adds to this container, so Dispose normally skips it and disposes
        /// only the base control.
        /// </summary>
        private IContainer components = null;

        public CPU2UpdatePageControl() {
            InitializeComponent();
        }

        /// <summary>
        /// 检查界面参数是否满足要求
        /// </summary>
        /// <returns>参数，为null时表示参数不正确</returns>
        public JToken Check() {
            log.Debug("检查用户输入是否正确...");
            JToken updateData = null;
            // The device Id comes from the original record, not from any control, and is sent back
            // as DeviceId.
            JToken device = this.Tag as JToken;
            if (device == null) {
                return updateData;
            }
            string deviceId = device.Value<string>("Id");
            // Every field is trimmed first. A name of only spaces therefore counts as empty, and
            // the length limit applies to the trimmed text.
            string name = deviceNameTB.Text.Trim();
            string ip = ipAddressTB.Text.Trim();
            string subNetMask = subNetMaskTB.Text.Trim();
            string gateway = gatewayTB.Text.Trim();
            bool enableOPCUA = opcuaEnableCB.Checked;
            string description = descRTB.Text.Trim();
            if (string.IsNullOrEmpty(name)) {
                MessageBox.Show(GUIStack.Peek(), NameNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } else {
                if (name.Length > 50) {
                    // Overlong names are cut instead of rejected: a 60-character name keeps its
                    // first 50 characters.
                    name = name.Substring(0, 50);
                }
                if (string.IsNullOrEmpty(ip)) { // IP地址不能为空
                    MessageBox.Show(GUIStack.Peek(), IPAddressNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                } else {
                    string ipformart = @"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$";
                    System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(ipformart);
                    if (!reg.IsMatch(ip)) { // IP格式不正确
                        MessageBox.Show(GUIStack.Peek(), IPAddressErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    } else {
                        if (string.IsNullOrEmpty(subNetMask)) { // 子网掩码不能为空
                            MessageBox.Show(GUIStack.Peek(), SubNetMaskNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        } else {
                            // The mask and gateway are checked against the same dotted-quad
                            // pattern, so only their format is tested here.
                            if (!reg.IsMatch(subNetMask)) { // 子网掩码格式不正确
                                MessageBox.Show(GUIStack.Peek(), SubNetMaskErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            } else {
                                if (string.IsNullOrEmpty(gateway)) { // 网关不能为空
                                    MessageBox.Show(GUIStack.Peek(), GatewayNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                } else {
                                    if (!reg.IsMatch(gateway)) { // 网关格式不正确
                                        MessageBox.Show(GUIStack.Peek(), GatewayErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    } else {
                                        // This object is built only when every check passes, so a
                                        // non-null result always holds all five required keys.
                                        updateData = new JObject();
                                        updateData["DeviceId"] = deviceId;
                                        updateData["Name"] = name;
                                        updateData["IPAddress"] = ip;
                                        updateData["SubNetMask"] = subNetMask;
                                        updateData["Gateway"] = gateway;
                                        updateData["OPCUAEnable"] = enableOPCUA;
                                        // Description is optional: when it is empty after
                                        // trimming, the key is left out instead of sent as an
                                        // empty string.
                                        if (!string.IsNullOrEmpty(description)) {
                                            updateData["Description"] = description;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            log.Debug("检查完成");
            return updateData;
        }

        /// <summary>
        /// Standard designer dispose: the components container is released only when disposing is
        /// true.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. Text, sizes and grid rows come from the resource file through
        /// ApplyResources, keyed by each control's name. Layout is suspended while controls are
        /// added and resumed at the end. The device type and OPC UA port boxes are read-only. Row 6
        /// holds only the OPC UA enable checkbox, in column 1.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CPU2UpdatePageControl));
            this.opcuaPortTB = new TextBox();
            this.opcuaEnableCB = new CheckBox();
            this.deviceNameLB = new Label();
            this.deviceTypeLB = new Label();
            this.deviceNameTB = new TextBox();
            this.opcuaPortLB = new Label();
            this.descRTB = new RichTextBox();
            this.descLB = new Label();
            this.deviceTypeTB = new TextBox();
            this.ipAddressLB = new Label();
            this.ipAddressTB = new IPAddressBox();
            this.centerTLP = new TableLayoutPanel();
            this.deviceTypeLBPanel = new Panel();
            this.deviceTypeTBPanel = new Panel();
            this.deviceNameLBPanel = new Panel();
            this.deviceNameTBPanel = new Panel();
            this.ipLBPanel = new Panel();
            this.ipTBPanel = new Panel();
            this.subNetMaskLBPanel = new Panel();
            this.subNetMaskLB = new Label();
            this.subNetMaskTBPanel = new Panel();
            this.subNetMaskTB = new IPAddressBox();
            this.gatewayLBPanel = new Panel();
            this.gatewayLB = new Label();
            this.gatewayTBPanel = new Panel();
            this.gatewayTB = new IPAddressBox();
            this.opcuaPortLBPanel = new Panel();
            this.opcuaPortTBPanel = new Panel();
            this.opcuaEnableTBPanel = new Panel();
            this.descLBPanel = new Panel();
            this.descTBPanel = new Panel();
            this.centerTLP.SuspendLayout();
            this.deviceTypeLBPanel.SuspendLayout();
            this.deviceTypeTBPanel.SuspendLayout();
            this.deviceNameLBPanel.SuspendLayout();
            this.deviceNameTBPanel.SuspendLayout();
            this.ipLBPanel.SuspendLayout();
            this.ipTBPanel.SuspendLayout();
            this.subNetMaskLBPanel.SuspendLayout();
            this.subNetMaskTBPanel.SuspendLayout();
            this.gatewayLBPanel.SuspendLayout();
            this.gatewayTBPanel.SuspendLayout();
            this.opcuaPortLBPanel.SuspendLayout();
            this.opcuaPortTBPanel.SuspendLayout();
            this.opcuaEnableTBPanel.SuspendLayout();
            this.descLBPanel.SuspendLayout();
            this.descTBPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // opcuaPortTB
            // 
            resources.ApplyResources(this.opcuaPortTB, "opcuaPortTB");
            this.opcuaPortTB.Name = "opcuaPortTB";
            this.opcuaPortTB.ReadOnly = true;
            // 
            // opcuaEnableCB
            // 
            resources.ApplyResources(this.opcuaEnableCB, "opcuaEnableCB");
            this.opcuaEnableCB.Name = "opcuaEnableCB";
            this.opcuaEnableCB.UseVisualStyleBackColor = true;
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            // 
            // deviceTypeLB
            // 
            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
            // 
            // opcuaPortLB
            // 
            resources.ApplyResources(this.opcuaPortLB, "opcuaPortLB");
            this.opcuaPortLB.Name = "opcuaPortLB";
            // 
            // descRTB
            // 
            resources.ApplyResources(this.descRTB, "descRTB");
            this.descRTB.Name = "descRTB";
            // 
            // descLB
            // 
            resources.ApplyResources(this.descLB, "descLB");
            this.descLB.Name = "descLB";
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
            // 
            // ipAddressLB
            // 
            resources.ApplyResources(this.ipAddressLB, "ipAddressLB");
            this.ipAddressLB.Name = "ipAddressLB";
            // 
            // ipAddressTB
            // 
            this.ipAddressTB.AllowInternalTab = false;
            resources.ApplyResources(this.ipAddressTB, "ipAddressTB");
            this.ipAddressTB.AutoHeight = true;
            this.ipAddressTB.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressTB.BorderStyle = BorderStyle.Fixed3D;
            this.ipAddressTB.Cursor = Cursors.IBeam;
            this.ipAddressTB.Name = "ipAddressTB";
            this.ipAddressTB.ReadOnly = false;
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.deviceTypeLBPanel, 0, 0);
            this.centerTLP.Controls.Add(this.deviceTypeTBPanel, 1, 0);
            this.centerTLP.Controls.Add(this.deviceNameLBPanel, 0, 1);
            this.centerTLP.Controls.Add(this.deviceNameTBPanel, 1, 1);
            this.centerTLP.Controls.Add(this.ipLBPanel, 0, 2);
            this.centerTLP.Controls.Add(this.ipTBPanel, 1, 2);
            this.centerTLP.Controls.Add(this.subNetMaskLBPanel, 0, 3);
            this.centerTLP.Controls.Add(this.subNetMaskTBPanel, 1, 3);
            this.centerTLP.Controls.Add(this.gatewayLBPanel, 0, 4);
            this.centerTLP.Controls.Add(this.gatewayTBPanel, 1, 4);
            this.centerTLP.Controls.Add(this.opcuaPortLBPanel, 0, 5);
            this.centerTLP.Controls.Add(this.opcuaPortTBPanel, 1, 5);
            this.centerTLP.Controls.Add(this.opcuaEnableTBPanel, 1, 6);
            this.centerTLP.Controls.Add(this.descLBPanel, 0, 7);
            this.centerTLP.Controls.Add(this.descTBPanel, 1, 7);
            this.centerTLP.Name = "centerTLP";
            // 
            // deviceTypeLBPanel
            // 
            this.deviceTypeLBPanel.Controls.Add(this.deviceTypeLB);
            resources.ApplyResources(this.deviceTypeLBPanel, "deviceTypeLBPanel");
            this.deviceTypeLBPanel.Name = "deviceTypeLBPanel";
            // 
            // deviceTypeTBPanel
            // 
            this.deviceTypeTBPanel.Controls.Add(this.deviceTypeTB);
            resources.ApplyResources(this.deviceTypeTBPanel, "deviceTypeTBPanel");
            this.deviceTypeTBPanel.Name = "deviceTypeTBPanel";
            // 
            // deviceNameLBPanel
            // 
            this.deviceNameLBPanel.Controls.Add(this.deviceNameLB);
            resources.ApplyResources(this.deviceNameLBPanel, "deviceNameLBPanel");
            this.deviceNameLBPanel.Name = "deviceNameLBPanel";
            // 
            // deviceNameTBPanel
            // 
            this.deviceNameTBPanel.Controls.Add(this.deviceNameTB);
            resources.ApplyResources(this.deviceNameTBPanel, "deviceNameTBPanel");
            this.deviceNameTBPanel.Name = "deviceNameTBPanel";
            // 
            // ipLBPanel
            // 
            this.ipLBPanel.Controls.Add(this.ipAddressLB);
            resources.ApplyResources(this.ipLBPanel, "ipLBPanel");
            this.ipLBPanel.Name = "ipLBPanel";
            // 
            // ipTBPanel
            // 
            this.ipTBPanel.Controls.Add(this.ipAddressTB);
            resources.ApplyResources(this.ipTBPanel, "ipTBPanel");
            this.ipTBPanel.Name = "ipTBPanel";
            // 
            // subNetMaskLBPanel
            // 
            this.subNetMaskLBPanel.Controls.Add(this.subNetMaskLB);
            resources.ApplyResources(this.subNetMaskLBPanel, "subNetMaskLBPanel");
            this.subNetMaskLBPanel.Name = "subNetMaskLBPanel";
            // 
            // subNetMaskLB
            // 
            resources.ApplyResources(this.subNetMaskLB, "subNetMaskLB");
            this.subNetMaskLB.Name = "subNetMaskLB";
            // 
            // subNetMaskTBPanel
            // 
            this.subNetMaskTBPanel.Controls.Add(this.subNetMaskTB);
            resources.ApplyResources(this.subNetMaskTBPanel, "subNetMaskTBPanel");
            this.subNetMaskTBPanel.Name = "subNetMaskTBPanel";
            // 
            // subNetMaskTB
            // 
            this.subNetMaskTB.AllowInternalTab = false;
            resources.ApplyResources(this.subNetMaskTB, "subNetMaskTB");
            this.subNetMaskTB.AutoHeight = true;
            this.subNetMaskTB.BackColor = System.Drawing.SystemColors.Window;
            this.subNetMaskTB.BorderStyle = BorderStyle.Fixed3D;
            this.subNetMaskTB.Cursor = Cursors.IBeam;
            this.subNetMaskTB.Name = "subNetMaskTB";
            this.subNetMaskTB.ReadOnly = false;
            // 
            // gatewayLBPanel
            // 
            this.gatewayLBPanel.Controls.Add(this.gatewayLB);
            resources.ApplyResources(this.gatewayLBPanel, "gatewayLBPanel");
            this.gatewayLBPanel.Name = "gatewayLBPanel";
            // 
            // gatewayLB
            // 
            resources.ApplyResources(this.gatewayLB, "gatewayLB");
            this.gatewayLB.Name = "gatewayLB";
            // 
            // gatewayTBPanel
            // 
            this.gatewayTBPanel.Controls.Add(this.gatewayTB);
            resources.ApplyResources(this.gatewayTBPanel, "gatewayTBPanel");
            this.gatewayTBPanel.Name = "gatewayTBPanel";
            // 
            // gatewayTB
            // 
            this.gatewayTB.AllowInternalTab = false;
            resources.ApplyResources(this.gatewayTB, "gatewayTB");
            this.gatewayTB.AutoHeight = true;
            this.gatewayTB.BackColor = System.Drawing.SystemColors.Window;
            this.gatewayTB.BorderStyle = BorderStyle.Fixed3D;
            this.gatewayTB.Cursor = Cursors.IBeam;
            this.gatewayTB.Name = "gatewayTB";
            this.gatewayTB.ReadOnly = false;
            // 
            // opcuaPortLBPanel
            // 
            this.opcuaPortLBPanel.Controls.Add(this.opcuaPortLB);
            resources.ApplyResources(this.opcuaPortLBPanel, "opcuaPortLBPanel");
            this.opcuaPortLBPanel.Name = "opcuaPortLBPanel";
            // 
            // opcuaPortTBPanel
            // 
            this.opcuaPortTBPanel.Controls.Add(this.opcuaPortTB);
            resources.ApplyResources(this.opcuaPortTBPanel, "opcuaPortTBPanel");
            this.opcuaPortTBPanel.Name = "opcuaPortTBPanel";
            // 
            // opcuaEnableTBPanel
            // 
            this.opcuaEnableTBPanel.Controls.Add(this.opcuaEnableCB);
            resources.ApplyResources(this.opcuaEnableTBPanel, "opcuaEnableTBPanel");
            this.opcuaEnableTBPanel.Name = "opcuaEnableTBPanel";
            // 
            // descLBPanel
            // 
            this.descLBPanel.Controls.Add(this.descLB);
            resources.ApplyResources(this.descLBPanel, "descLBPanel");
            this.descLBPanel.Name = "descLBPanel";
            // 
            // descTBPanel
            // 
            this.descTBPanel.Controls.Add(this.descRTB);
            resources.ApplyResources(this.descTBPanel, "descTBPanel");
            this.descTBPanel.Name = "descTBPanel";
            // 
            // CPU2UpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "CPU2UpdatePageControl";
            this.centerTLP.ResumeLayout(false);
            this.deviceTypeLBPanel.ResumeLayout(false);
            this.deviceTypeLBPanel.PerformLayout();
            this.deviceTypeTBPanel.ResumeLayout(false);
            this.deviceTypeTBPanel.PerformLayout();
            this.deviceNameLBPanel.ResumeLayout(false);
            this.deviceNameLBPanel.PerformLayout();
            this.deviceNameTBPanel.ResumeLayout(false);
            this.deviceNameTBPanel.PerformLayout();
            this.ipLBPanel.ResumeLayout(false);
            this.ipLBPanel.PerformLayout();
            this.ipTBPanel.ResumeLayout(false);
            this.subNetMaskLBPanel.ResumeLayout(false);
            this.subNetMaskLBPanel.PerformLayout();
            this.subNetMaskTBPanel.ResumeLayout(false);
            this.gatewayLBPanel.ResumeLayout(false);
            this.gatewayLBPanel.PerformLayout();
            this.gatewayTBPanel.ResumeLayout(false);
            this.opcuaPortLBPanel.ResumeLayout(false);
            this.opcuaPortLBPanel.PerformLayout();
            this.opcuaPortTBPanel.ResumeLayout(false);
            this.opcuaPortTBPanel.PerformLayout();
            this.opcuaEnableTBPanel.ResumeLayout(false);
            this.descLBPanel.ResumeLayout(false);
            this.descLBPanel.PerformLayout();
            this.descTBPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
