/*
 * Edits one MQTT connection configuration held as a JSON token in the control's Tag. On Load,
 * RenderUI asks the server client for the version list and the SSL protocol list, binds each to
 * its drop-down, then copies the token's fields into the inputs. CheckProtocol later validates the
 * inputs in a fixed order and either writes them back into that same token and returns it, or
 * shows a warning and returns null. The ShieldEvent flag is shared by RenderUI and the button
 * handlers, so clicks are ignored while the form is being filled or another handler is running.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "UpdateSytavikMQTTProtocolPageControl", Type = typeof(UpdateSytavikMQTTProtocolPageControl))]
    public partial class UpdateSytavikMQTTProtocolPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// These three services start null and must be supplied through their AppResource
        /// attributes before Load fires, because RenderUI, CheckProtocol and the button handlers
        /// use them without null checks.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 屏蔽事件
        private bool ShieldEvent = false;

        // 显示密码
        private bool ShowPassword = false;

        public UpdateSytavikMQTTProtocolPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs from the Load handler, so Tag must already hold the configuration token and
        /// ServerClient must be set before the control is first shown. Both lists are bound before
        /// the token is read, because SelectedValue can only match values that are already in a
        /// bound list.
        /// </summary>
        public void RenderUI()
        {
            // Held true for the whole fill so that the button handlers, which test this flag, do
            // nothing until it is reset at the end.
            this.ShieldEvent = true;

            // 输出调试日志
            log.Debug($"调用配置模块获取创恒MQTT版本列表");

            // 获取版本列表
            JArray versionJArray = null;
            // The array is tested right after Request() returns, so the drop-down is only filled
            // if the Success callback has already run by then; on the Error path the local stays
            // null and the binding below is skipped.
            this.ServerClient.CreateRequest<object>("/Config/MQTT/Sytavik/GetVersionList", null)
                .Success((versionListObject) =>
                {
                    // 输出调试日志
                    log.Debug($"配置模块成功获取创恒MQTT版本列表");

                    // A payload that is not a JSON array becomes null here and is handled the same
                    // way as a failed request.
                    versionJArray = versionListObject as JArray;
                })
                .Error((ex) =>
                {
                    // 输出错误日志
                    log.Error(ex, $"配置模块未能成功获取创恒MQTT版本列表");
                })
                .Request();

            // If the list is missing or empty, versionCBB keeps whatever items it had before, and
            // CheckProtocol then reports an empty version.
            if (versionJArray != null && versionJArray.Count > 0)
            {
                // Each entry is copied into a two-column table so the combo box can show Name
                // while exposing Value through SelectedValue. An entry without a Name or Value key
                // gives a null cell.
                var dataTable = new DataTable();
                dataTable.Columns.Add("Name");
                dataTable.Columns.Add("Value");

                foreach (var version in versionJArray)
                {
                    var name = version.Value<string>("Name");
                    var value = version.Value<string>("Value");

                    var dataRow = dataTable.NewRow();
                    dataRow["Name"] = name;
                    dataRow["Value"] = value;
                    dataTable.Rows.Add(dataRow);
                }

                // DisplayMember and ValueMember are set before DataSource, so the combo box binds
                // using these column names.
                this.versionCBB.DisplayMember = "Name";
                this.versionCBB.ValueMember = "Value";
                this.versionCBB.DataSource = dataTable;
            }

            // 输出调试日志
            log.Debug($"调用配置模块获取创恒MQTTSSL协议列表");

            // 获取SSL协议列表
            JArray protocolJArray = null;
            // Same synchronous pattern as the version list: protocolJArray is only non-null here
            // if Success ran before Request() returned.
            this.ServerClient.CreateRequest<object>("/Config/MQTT/Sytavik/SSL/GetProtocolList", null)
                .Success((protocolListObject) =>
                {
                    // 输出调试日志
                    log.Debug($"配置模块成功获取创恒MQTTSSL协议列表");

                    protocolJArray = protocolListObject as JArray;
                })
                .Error((ex) =>
                {
                    // 输出错误日志
                    log.Error(ex, $"配置模块未能成功获取创恒MQTTSSL协议列表");
                })
                .Request();

            if (protocolJArray != null && protocolJArray.Count > 0)
            {
                var dataTable = new DataTable();
                dataTable.Columns.Add("Name");
                dataTable.Columns.Add("Value");

                foreach (var protocol in protocolJArray)
                {
                    var name = protocol.Value<string>("Name");
                    var value = protocol.Value<string>("Value");

                    var dataRow = dataTable.NewRow();
                    dataRow["Name"] = name;
                    dataRow["Value"] = value;
                    dataTable.Rows.Add(dataRow);
                }

                this.protocolCBB.DisplayMember = "Name";
                this.protocolCBB.ValueMember = "Value";
                this.protocolCBB.DataSource = dataTable;
            }

            // If Tag is not a JToken, the inputs keep their designer defaults, and CheckProtocol
            // will later return null without showing a message.
            var protocolToken = this.Tag as JToken;
            if (protocolToken != null)
            {
                var ipAddress = protocolToken.Value<string>("Address");
                var autoGetAddr = protocolToken.Value<bool>("AutoGetAddress");
                // Port, Timeout, KeepAlive and Inflight are read as strings even though
                // CheckProtocol writes the last three back as integers; Value<string> turns a
                // number such as 30 into "30".
                var port = protocolToken.Value<string>("Port");
                var deviceId = protocolToken.Value<string>("DeviceId");
                var timeout = protocolToken.Value<string>("Timeout");
                var keepAlive = protocolToken.Value<string>("KeepAlive");
                var clearSession = protocolToken.Value<bool>("Session");
                var reconnect = protocolToken.Value<bool>("Reconnect");
                var inflight = protocolToken.Value<string>("Inflight");
                var version = protocolToken.Value<string>("Version");
                var login = protocolToken.Value<bool>("UserEnable");
                var userName = protocolToken.Value<string>("UserName");
                var password = protocolToken.Value<string>("Password");
                var ssl = protocolToken.Value<bool>("CAEnable");
                var mutAuth = protocolToken.Value<bool>("MutAuth");
                var protocol = protocolToken.Value<string>("Protocol");
                var caFile = protocolToken.Value<string>("CAFile");
                var certFile = protocolToken.Value<string>("CertFile");
                var keyFile = protocolToken.Value<string>("KeyFile");

                this.ipAddressTB.Text = ipAddress;
                this.autoGetAddrCB.Checked = autoGetAddr;
                this.portTB.Text = port;
                this.deviceIdTB.Text = deviceId;
                this.timeoutTB.Text = timeout;
                this.keepAliveTB.Text = keepAlive;
                this.clearSessionCB.Checked = clearSession;
                this.reconnectCB.Checked = reconnect;
                this.inflightTB.Text = inflight;
                // Matches the saved value against the Value column bound above, not against the
                // displayed Name.
                this.versionCBB.SelectedValue = version;
                this.loginCB.Checked = login;
                this.userNameTB.Text = userName;
                this.passwordTB.Text = password;
                this.sslCB.Checked = ssl;
                this.mutAuthCB.Checked = mutAuth;
                // A missing or empty protocol clears the selection with index -1, so the SSL
                // drop-down shows nothing instead of a previous choice.
                if (protocol != null && protocol.Length > 0)
                {
                    this.protocolCBB.SelectedValue = protocol;
                }
                else
                {
                    this.protocolCBB.SelectedIndex = -1;
                }
                this.caTB.Text = caFile;
                this.certTB.Text = certFile;
                this.keyTB.Text = keyFile;
            }

            this.ShieldEvent = false;
        }

        /// <summary>
        /// Only drops the injected references. After this, RenderUI, CheckProtocol and the click
        /// handlers would dereference null fields, so the control must not be used again.
        /// </summary>
        public void CloseUI()
        {
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        /// <summary>
        /// Returns the updated Tag token on success. It returns null either after showing a warning
        /// or, with no message, when Tag is not a JToken, so callers cannot tell those two cases
        /// apart from the return value alone.
        /// </summary>
        public JToken CheckProtocol()
        {
            // 输出调试日志
            log.Debug($"检查用户的输入是否正确...");

            // All messages are translated up front, even though at most one of them is shown.
            var ipAddressNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.AddressNULL}");
            var portNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.PortNULL}");
            var deviceIdNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.DeviceIDNULL}");
            var timeoutNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.TimeoutNULL}");
            var keepaliveNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.KeepAliveNULL}");
            var inflightNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.InflightNULL}");
            var versionNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.VersionNULL}");
            var userNameNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.UserNameNULL}");
            var passwordNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.PasswordNULL}");
            var protocolNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.ProtocolNULL}");
            var caNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.CAFileNULL}");
            var certNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.CertFileNULL}");
            var keyNULLMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.KeyFileNULL}");
            var caNotExistsMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.CAFileNotExist}");
            var certNotExistsMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.CertFileNotExist}");
            var keyNotExistsMessage = this.LanguageHelper.Translate("${MQTT.GUI.Sytavik.KeyFileNotExist}");
            var title = this.LanguageHelper.Translate("${MQTT.MessageType.Warning}");

            string message = null;
            JToken token = null;
            // Values are trimmed, so input that is only spaces counts as empty and the saved
            // strings carry no surrounding spaces.
            var ipAddress = this.ipAddressTB.Text.Trim();
            var autoGetAddr = this.autoGetAddrCB.Checked;
            var port = this.portTB.Text.Trim();
            var deviceId = this.deviceIdTB.Text.Trim();
            var timeout = this.timeoutTB.Text.Trim();
            var keepAlive = this.keepAliveTB.Text.Trim();
            var clearSession = this.clearSessionCB.Checked;
            var reconnect = this.reconnectCB.Checked;
            var inflight = this.inflightTB.Text.Trim();
            // SelectedValue is null when nothing is selected or no list was bound, and that case
            // falls into the version-empty check.
            var version = this.versionCBB.SelectedValue as string;
            var login = this.loginCB.Checked;
            var userName = this.userNameTB.Text.Trim();
            var password = this.passwordTB.Text.Trim();
            var ssl = this.sslCB.Checked;
            var mutAuth = this.mutAuthCB.Checked;
            var protocol = this.protocolCBB.SelectedValue as string;
            var caFile = this.caTB.Text.Trim();
            var certFile = this.certTB.Text.Trim();
            var keyFile = this.keyTB.Text.Trim();
            // The checks run as one else-if chain, so only the first failure is reported, in this
            // order: required fields, login credentials only if login is ticked, SSL protocol and
            // CA file only if SSL is ticked, client certificate and key only if mutual
            // authentication is also ticked, then numeric parsing. For example, with SSL unticked,
            // empty CA, certificate and key paths pass.
            if (ipAddress == null || ipAddress.Length < 1)
            {
                message = ipAddressNULLMessage;
            }
            else if (port == null || port.Length < 1)
            {
                message = portNULLMessage;
            }
            else if (deviceId == null || deviceId.Length < 1)
            {
                message = deviceIdNULLMessage;
            }
            else if (timeout == null || timeout.Length < 1)
            {
                message = timeoutNULLMessage;
            }
            else if (keepAlive == null || keepAlive.Length < 1)
            {
                message = keepaliveNULLMessage;
            }
            else if (inflight == null || inflight.Length < 1)
            {
                message = inflightNULLMessage;
            }
            else if (version == null || version.Length < 1)
            {
                message = versionNULLMessage;
            }
            else if (login == true && (userName == null || userName.Length < 1))
            {
                message = userNameNULLMessage;
            }
            else if (login == true && (password == null || password.Length < 1))
            {
                message = passwordNULLMessage;
            }
            else if (ssl == true && (protocol == null || protocol.Length < 1))
            {
                message = protocolNULLMessage;
            }
            else if (ssl == true && (caFile == null || caFile.Length < 1))
            {
                message = caNULLMessage;
            }
            else if (ssl == true && File.Exists(caFile) != true)
            {
                // File.Exists returns false for a missing path or a path that cannot be checked. A
                // relative path is resolved against the process working directory.
                message = caNotExistsMessage;
            }
            else if (ssl == true && mutAuth == true && (certFile == null || certFile.Length < 1))
            {
                message = certNULLMessage;
            }
            else if (ssl == true && mutAuth == true && File.Exists(certFile) != true)
            {
                message = certNotExistsMessage;
            }
            else if (ssl == true && mutAuth == true && (keyFile == null || keyFile.Length < 1))
            {
                message = keyNULLMessage;
            }
            else if (ssl == true && mutAuth == true && File.Exists(keyFile) != true)
            {
                message = keyNotExistsMessage;
            }
            else if (int.TryParse(port, out var portValue) != true)
            {
                // Parsing comes last, so "abc" in the port box passes the empty check and fails
                // here, and it reuses the empty-port message. The out variables declared in these
                // conditions are only definitely assigned in the final else because every TryParse
                // before it succeeded, so reordering this chain breaks that code.
                message = portNULLMessage;
            }
            else if (int.TryParse(timeout, out var timeoutValue) != true)
            {
                message = timeoutNULLMessage;
            }
            else if (int.TryParse(keepAlive, out var keepAliveValue) != true)
            {
                message = keepaliveNULLMessage;
            }
            else if (int.TryParse(inflight, out var inflightValue) != true)
            {
                message = inflightNULLMessage;
            }
            else
            {
                // The token stored in Tag is changed in place, so the caller's configuration
                // object is updated and returned as the same instance.
                token = this.Tag as JToken;
                if (token != null)
                {
                    // The numeric values were parsed after all the empty checks passed. Parsing
                    // normalises them, for example "0080" becomes 80.
                    token["Address"] = ipAddress;
                    token["AutoGetAddress"] = autoGetAddr;
                    // Port goes back as a string, while Timeout, KeepAlive and Inflight below are
                    // stored as JSON integers.
                    token["Port"] = portValue.ToString();
                    token["DeviceId"] = deviceId;
                    token["Timeout"] = timeoutValue;
                    token["KeepAlive"] = keepAliveValue;
                    token["Session"] = clearSession;
                    token["Reconnect"] = reconnect;
                    token["Inflight"] = inflightValue;
                    token["Version"] = version;
                    token["UserEnable"] = login;
                    token["UserName"] = userName;
                    token["Password"] = password;
                    token["CAEnable"] = ssl;
                    token["MutAuth"] = mutAuth;
                    token["Protocol"] = protocol;
                    token["CAFile"] = caFile;
                    token["CertFile"] = certFile;
                    token["KeyFile"] = keyFile;
                }
            }

            // 输出调试日志
            log.Debug($"检查完成");

            // A non-empty message means validation failed, so the token is not returned. Fields
            // written earlier are never partly updated, because the write-back only happens when
            // every check passes.
            if (message != null && message.Length > 0)
            {
                // The warning box is owned by the window on top of GUIStack, so GUIStack must not
                // be empty here.
                MessageBox.Show
                (
                    owner: this.GUIStack.Peek(),
                    text: message,
                    caption: title,
                    buttons: MessageBoxButtons.OK,
                    icon: MessageBoxIcon.Error
                );
                return null;
            }
            else
            {
                return token;
            }
        }

        private void UpdateSytavikMQTTProtocolPageControl_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        /// <summary>
        /// Toggles password masking. ShowPassword starts false, so the first click reveals the
        /// text, and the button caption always names the action the next click will perform.
        /// </summary>
        private void passwordBtn_Click(object sender, EventArgs e)
        {
            var showMessage = this.LanguageHelper.Translate("${MQTT.GUI.ShowPassword}");
            var hideMessage = this.LanguageHelper.Translate("${MQTT.GUI.HidePassword}");

            // 输出调试日志
            log.Debug($"密码显示按钮点击事件...");

            // Clicks that arrive while RenderUI or a file dialog holds ShieldEvent are ignored,
            // although the debug lines around this block are still logged.
            if (this.ShieldEvent != true)
            {
                this.ShieldEvent = true;

                // 隐藏密码
                if (this.ShowPassword == true)
                {
                    this.passwordTB.PasswordChar = '*';
                    this.passwordBtn.Text = showMessage;
                    this.ShowPassword = false;
                }
                // 显示密码
                else
                {
                    // A PasswordChar of '\0' turns masking off, so the text box shows the password
                    // in plain text.
                    this.passwordTB.PasswordChar = '\0';
                    this.passwordBtn.Text = hideMessage;
                    this.ShowPassword = true;
                }

                this.ShieldEvent = false;
            }

            // 输出调试日志
            log.Debug($"事件完成");
        }

        /// <summary>
        /// Lets the user pick the CA file. Its path only goes into caTB on OK; Cancel leaves the
        /// existing path as it is.
        /// </summary>
        private void caUpBtn_Click(object sender, EventArgs e)
        {
            if (this.ShieldEvent != true)
            {
                this.ShieldEvent = true;

                // The dialog is modal and owned by the top GUIStack window. ShieldEvent stays set
                // while it is open, so the other button handlers return at once.
                var result = this.openCAFileDialog.ShowDialog(this.GUIStack.Peek());
                if (result == DialogResult.OK)
                {
                    var caFileName = this.openCAFileDialog.FileName;
                    this.caTB.Text = caFileName;
                }

                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// Same flow as the CA picker, writing the chosen path into certTB, which CheckProtocol
        /// checks only when SSL and mutual authentication are both ticked.
        /// </summary>
        private void certUpBtn_Click(object sender, EventArgs e)
        {
            if (this.ShieldEvent != true)
            {
                this.ShieldEvent = true;

                var result = this.openCertFileDialog.ShowDialog(this.GUIStack.Peek());
                if (result == DialogResult.OK)
                {
                    var certFileName = this.openCertFileDialog.FileName;
                    this.certTB.Text = certFileName;
                }

                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// Same flow again for the private key path in keyTB. Only the path is stored; the file is
        /// not read here, and CheckProtocol only tests that it exists.
        /// </summary>
        private void keyUpBtn_Click(object sender, EventArgs e)
        {
            if (this.ShieldEvent != true)
            {
                this.ShieldEvent = true;

                var result = this.openKeyFileDialog.ShowDialog(this.GUIStack.Peek());
                if (result == DialogResult.OK)
                {
                    var keyFileName = this.openKeyFileDialog.FileName;
                    this.keyTB.Text = keyFileName;
                }

                this.ShieldEvent = false;
            }
        }
    }
}
