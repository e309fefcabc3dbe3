/*
 * Shows a device's network settings for editing and turns the edited values into an update
 * request. RenderUI copies the MAC address, IP, subnet mask and gateway from the JToken in Tag
 * into the boxes. Check reads the boxes back, validates them and returns a new JObject that also
 * carries NetworkCardId from Tag, or null if anything fails. Initialization has to run before
 * Check so that the translated error texts exist. CloseUI drops the injected helpers, and after
 * that Check can no longer show its message boxes.
 */
using IPAddressControlLib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.P600.DCP;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "TDCPIPAddressAControl", Type = typeof(TDCPIPAddressAControl))]
    public partial class TDCPIPAddressAControl : UserControl, IAppUI, IAppUIRender, IAppUICloser, IAppInitializable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Translated message texts stay null until Initialization fills them. ErrorText is the
        /// caption of every validation message box.
        /// </summary>
        private string ErrorText = null;
        private string IPAddressNULLText = null;
        private string IPAddressErrorText = null;
        private string SubNetMaskNULLText = null;
        private string SubNetMaskErrorText = null;
        private string GatewayNULLText = null;
        private string GatewayErrorText = null;

        public TDCPIPAddressAControl()
        {
            InitializeComponent();
        }

        public void Initialization()
        {
            ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");
            IPAddressNULLText = LanguageHelper.Translate("${P600.GUI.TDCP.IPAddressNULL}");
            IPAddressErrorText = LanguageHelper.Translate("${P600.GUI.TDCP.IPAddressError}");
            SubNetMaskNULLText = LanguageHelper.Translate("${P600.GUI.TDCP.SubNetMaskNULL}");
            SubNetMaskErrorText = LanguageHelper.Translate("${P600.GUI.TDCP.SubNetMaskError}");
            GatewayNULLText = LanguageHelper.Translate("${P600.GUI.TDCP.GatewayNULL}");
            GatewayErrorText = LanguageHelper.Translate("${P600.GUI.TDCP.GatewayError}");
        }

        /// <summary>
        /// Null means "do not send", and it comes back on any failure. A missing NetworkCardId or
        /// MACAddress in Tag is only logged. An empty or malformed IP, mask or gateway shows an
        /// error box owned by the form on top of GUIStack. Validation stops at the first bad field.
        /// If Tag is not a JToken, null is returned with no log and no message.
        /// </summary>
        public JToken Check()
        {
            JToken updateIPAddressParam = null;
            if (Tag is JToken tag)
            {
                string networkCardId = tag.Value<string>("NetworkCardId");
                if (string.IsNullOrEmpty(networkCardId))
                {
                    log.Error("无法获取设备的网卡ID");
                    return updateIPAddressParam;
                }
                // The MAC address comes from Tag, not from the read-only box on screen.
                string macAddress = tag.Value<string>("MACAddress");
                if (string.IsNullOrEmpty(macAddress))
                {
                    log.Error("无法获取设备的MAC地址");
                    return updateIPAddressParam;
                }
                string ipAddress = ipAddressTB.Text.Trim();
                if (string.IsNullOrEmpty(ipAddress))
                {
                    MessageBox.Show(GUIStack.Peek(), IPAddressNULLText, ErrorText,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return updateIPAddressParam;
                }
                Regex regex = new Regex(@"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$");
                if (!regex.IsMatch(ipAddress))
                {
                    MessageBox.Show(GUIStack.Peek(), IPAddressErrorText, ErrorText,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return updateIPAddressParam;
                }
                string subNetMask = subNetMaskTB.Text.Trim();
                if (string.IsNullOrEmpty(subNetMask))
                {
                    MessageBox.Show(GUIStack.Peek(), SubNetMaskNULLText, ErrorText,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return updateIPAddressParam;
                }
                else if (!regex.IsMatch(subNetMask))
                {
                    MessageBox.Show(GUIStack.Peek(), SubNetMaskErrorText, ErrorText,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return updateIPAddressParam;
                }
                string gateway = gatewayTB.Text.Trim();
                if(string.IsNullOrEmpty(gateway))
                {
                    MessageBox.Show(GUIStack.Peek(), GatewayNULLText, ErrorText,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return updateIPAddressParam;
                }
                else if (!regex.IsMatch(gateway))
                {
                    MessageBox.Show(GUIStack.Peek(), GatewayErrorText, ErrorText,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return updateIPAddressParam;
                }

                // The keys match those RenderUI reads from Tag, plus NetworkCardId, which is
                // passed through unchanged.
                updateIPAddressParam = new JObject();
                updateIPAddressParam["NetworkCardId"] = networkCardId;
                updateIPAddressParam["MACAddress"] = macAddress;
                updateIPAddressParam["IPAddress"] = ipAddress;
                updateIPAddressParam["SubNetMask"] = subNetMask;
                updateIPAddressParam["Gateway"] = gateway;
            }
            return updateIPAddressParam;
        }

        /// <summary>
        /// A missing key sets that box's Text to null. If Tag is not a JToken, the boxes keep their
        /// designer contents.
        /// </summary>
        public void RenderUI()
        {
            if (Tag is JToken tag)
            {
                string macAddress = tag.Value<string>("MACAddress");
                string ipAddress = tag.Value<string>("IPAddress");
                string subNetMask = tag.Value<string>("SubNetMask");
                string gateway = tag.Value<string>("Gateway");
                macAddressTB.Text = macAddress;
                ipAddressTB.Text = ipAddress;
                subNetMaskTB.Text = subNetMask;
                gatewayTB.Text = gateway;
            }

        }

        public void CloseUI()
        {
            // Only the references are dropped here; the hosting form pops GUIStack itself.
            GUIStack = null;
            LanguageHelper = null;
        }
    }
}
