/*
 * Shows one controller device from a JSON token placed in Tag and turns the user's edits back into
 * an update token. RenderUI copies the device fields into the inputs and loads the translated
 * message texts. Check later reads the inputs, validates them and builds the request body, so
 * RenderUI has to run before Check. CloseUI drops the injected resources.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools;
using NLog;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace PelmeDor.P600.GUI
{
    [Obsolete]
    [ToolboxItem(false)]
    [AppUI(Name = "CPUUpdatePageControl", Type = typeof(CPUUpdatePageControl))]
    public partial class CPUUpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// These translated texts are filled by RenderUI and used by Check as the message box
        /// caption and bodies; they stay null if RenderUI returned early because Tag held no token.
        /// </summary>
        private string ErrorText;
        private string NameNULLText;
        private string IPAddressErrorText;

        public void RenderUI()
        {
            var deviceJToken = Tag as JToken;
            if (deviceJToken == null)
            {
                return;
            }

            var deviceType = deviceJToken.Value<string>("DeviceType");
            var deviceName = deviceJToken.Value<string>("Name");
            var ipAddress = deviceJToken.Value<string>("IPAddress");
            var opcuaPort = deviceJToken.Value<string>("OPCUAPort");
            var opcuaEnable = deviceJToken.Value<bool>("OPCUAEnable");
            var desc = deviceJToken.Value<string>("Description");

            deviceTypeTB.Text = deviceType;
            deviceNameTB.Text = deviceName;
            ipAddressTB.Text = ipAddress;
            opcuaPortTB.Text = opcuaPort;
            opcuaEnableCB.Checked = opcuaEnable;
            descRTB.Text = desc;

            ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");
            NameNULLText = LanguageHelper.Translate("${P600.GUI.CPU.NameNULL}");
            IPAddressErrorText = LanguageHelper.Translate("${P600.GUI.CPU.IPAddressError}");
        }

        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        public CPUUpdatePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the update body, or null when Tag holds no token, the trimmed name is empty, or
        /// the address fails the pattern; the two input failures also show an error box owned by
        /// the top of the GUI stack.
        /// </summary>
        public JToken Check()
        {
            log.Debug("检查用户输入是否正确...");
            JToken deviceJToken = null;
            JToken paramsJToken = Tag as JToken;
            if (paramsJToken == null)
            {
                log.Debug("检查完成");
                return deviceJToken;
            }
            var id = paramsJToken.Value<string>("Id");
            var name = deviceNameTB.Text.Trim();
            var ipAddress = ipAddressTB.Text.Trim();
            var opcuaEnable = opcuaEnableCB.Checked;
            var desc = descRTB.Text.Trim();

            if (string.IsNullOrEmpty(name))
            {
                var msg = NameNULLText;
                MessageBox.Show(GUIStack.Peek(), msg, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Debug("检查完成");
                return deviceJToken;
            }
            // Longer names are cut rather than rejected, so a 60-character name is sent as its
            // first 50 characters.
            if (name.Length > 50)
            {
                name = name.Substring(0, 50);
            }
            if (!string.IsNullOrEmpty(ipAddress))
            {
                // A bare "..." with no octets counts as no address, so it is sent as null instead
                // of failing the pattern below.
                if (ipAddress == "...")
                {
                    ipAddress = null;
                }
            }
            if (!string.IsNullOrEmpty(ipAddress))
            {
                var regex = new Regex(@"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$");
                if (!regex.IsMatch(ipAddress))
                {
                    // The rejected address is passed as the format argument of the translated
                    // error text.
                    var msg = string.Format(IPAddressErrorText, ipAddress);
                    MessageBox.Show(GUIStack.Peek(), msg, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    log.Debug("检查完成");
                    return deviceJToken;
                }
            }
            // Both DeviceId and Id carry the id taken from Tag; the port shown by RenderUI is not
            // part of the body, and IPAddress may be null.
            deviceJToken = new JObject();
            deviceJToken["DeviceId"] = id;
            deviceJToken["Id"] = id;
            deviceJToken["Name"] = name;
            deviceJToken["IPAddress"] = ipAddress;
            deviceJToken["OPCUAEnable"] = opcuaEnable;
            // An empty description leaves the key out rather than sending an empty string.
            if (!string.IsNullOrEmpty(desc))
            {
                deviceJToken["Description"] = desc;
            }
            log.Debug("检查完成");
            return deviceJToken;
        }
    }
}
