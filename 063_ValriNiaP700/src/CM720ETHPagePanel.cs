/*
 * Shows and edits one Ethernet entry that is held as a JToken in Tag. Fill copies Name, IPAddress,
 * SubnetMask, Gateway and MACAddress from that token into the boxes. Check validates the three
 * editable addresses in order, writes them back into the same token when all of them pass, and
 * otherwise shows one warning for the first failure. A text change in an address box tells the
 * form on top of the GUI stack through OnChanged, but ShieldEvent suppresses this while the
 * constructor or Fill sets the text. ReadOnly locks the three address boxes and makes Check
 * succeed without validating.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValriNia.P700
{
    /// <summary>
    /// ETH页面组合控件。
    /// </summary>
    public partial class CM720ETHPagePanel : UserControl
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Backing field for ReadOnly. Check reads this field directly, so any change must go
        /// through the property to keep the boxes in step.
        /// </summary>
        private bool __ReadOnly = false;
        /// <summary>
        /// 只读标志。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get { return __ReadOnly; }
            set
            {
                __ReadOnly = value;
                // Only the three address boxes follow this flag; the name and MAC boxes are
                // read-only in the designer setup regardless.
                ipAddressTB.ReadOnly = __ReadOnly;
                maskAddressTB.ReadOnly = __ReadOnly;
                gatewayTB.ReadOnly = __ReadOnly;
            }
        }

        /// <summary>
        /// 屏蔽文本修改事件标记。
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public CM720ETHPagePanel()
        {
            // The designer setup can assign text, which would raise TextChanged; shielding it
            // keeps construction from reporting a user edit.
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false;
        }

        /// <summary>
        /// 检查每个输入框的参数，检验通过时写入Tag。
        /// </summary>
        /// <returns></returns>
        public bool Check()
        {
            bool bResult = true;
            // In read-only mode nothing is validated or written to Tag, and the result is true.
            if (!__ReadOnly)
            {
                // All captions and messages are translated on every call, before it is known which
                // one will be shown.
                string caption = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string textIP_NULL = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.IPAddressNULL}");
                string textSubnetMask_NULL = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.SubnetMaskNULL}");
                string textGateWay_NULL = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.GatewayNULL}");
                string textIP_Error = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.IPAddressError}");
                string textSubnetMask_Error = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.SubnetMaskError}");
                string textGateWay_Error = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.GatewayError}");

                string messageStr = null;
                string ipAddress = ipAddressTB.Text;
                string subnetMask = maskAddressTB.Text;
                string gateway = gatewayTB.Text;

                if (ipAddress == null || ipAddress.Length < 1)
                {
                    bResult = false;
                    messageStr = textIP_NULL;
                }
                else
                {
                    if (!CheckIPAddress(ipAddress))
                    {
                        bResult = false;
                        messageStr = textIP_Error;
                    }
                }

                // Each later field is checked only when every earlier one passed, so messageStr
                // holds only the first failure. For example, an empty IP together with a bad mask
                // reports only the empty IP.
                if (bResult)
                {
                    if (subnetMask == null || subnetMask.Length < 1)
                    {
                        bResult = false;
                        messageStr = textSubnetMask_NULL;
                    }
                    else
                    {
                        if (!CheckIPAddress(subnetMask))
                        {
                            bResult = false;
                            messageStr = textSubnetMask_Error;
                        }
                    }
                }

                if (bResult)
                {
                    if (gateway == null || gateway.Length < 1)
                    {
                        bResult = false;
                        messageStr = textGateWay_NULL;
                    }
                    else
                    {
                        if (!CheckIPAddress(gateway))
                        {
                            bResult = false;
                            messageStr = textGateWay_Error;
                        }
                    }
                }

                if (bResult)
                {

                    // Writes into the token object held in Tag. Because the group panel assigns an
                    // element of the device's ETHList, the edits appear in the device token that
                    // the form saves. If Tag is not a JToken, nothing is written but the result is
                    // still true.
                    if (Tag is JToken ethJToken)
                    {
                        ethJToken["IPAddress"] = ipAddress;
                        ethJToken["SubnetMask"] = subnetMask;
                        ethJToken["Gateway"] = gateway;
                    }
                }

                if (messageStr != null && messageStr.Length > 0)
                {
                    // The warning is owned by whatever is on top of the GUI stack, which is
                    // normally the configuration form.
                    MessageBox.Show(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek(), messageStr, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            return bResult;
        }

        /// <summary>
        /// 将Tag（instanceJToken)填充到控件上。
        /// </summary>
        public void Fill()
        {
            // Setting the boxes from code raises TextChanged; shielding keeps Fill from enabling
            // the form's save button.
            ShieldEvent = true;
            if (Tag is JToken ethJToken)
            {
                // Value<string> returns null when a key is missing, so a partial token leaves the
                // matching box empty.
                nameTB.Text = ethJToken.Value<string>("Name");
                ipAddressTB.Text = ethJToken.Value<string>("IPAddress");
                maskAddressTB.Text = ethJToken.Value<string>("SubnetMask");
                gatewayTB.Text = ethJToken.Value<string>("Gateway");
                macAddressTB.Text = ethJToken.Value<string>("MACAddress");
            }
            ShieldEvent = false;
        }

        /// <summary>
        /// 验证IP地址合法性。
        /// </summary>
        private bool CheckIPAddress(string param)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^((2(5[0-5]|[0-4]\d))|[0-1]?\d{1,2})(\.((2(5[0-5]|[0-4]\d))|[0-1]?\d{1,2})){3}\z");
            return reg.IsMatch(param);
        }

        /// <summary>
        /// 文本框文字修改时触发。
        /// </summary>
        private void ipAddressTB_TextChanged(object sender, EventArgs e)
        {
            // Only changes made outside construction and Fill reach here. The top form is notified
            // only if it implements ISytavikEditingForm, which is how CM720ConfigurationForm
            // enables saving.
            if (!ShieldEvent)
            {
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                if (form is ISytavikEditingForm sytavikEditingForm)
                {
                    sytavikEditingForm.OnChanged();
                }
            }
        }

        /// <summary>
        /// 文本框文字修改时触发。
        /// </summary>
        private void maskAddressTB_TextChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                // Same notification path as the IP box, so any edit of the mask enables saving.
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                if (form is ISytavikEditingForm sytavikEditingForm)
                {
                    sytavikEditingForm.OnChanged();
                }
            }
        }

        /// <summary>
        /// 文本框文字修改时触发。
        /// </summary>
        private void gatewayTB_TextChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                // Same notification path as the IP box, for edits to the gateway.
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                if (form is ISytavikEditingForm sytavikEditingForm)
                {
                    sytavikEditingForm.OnChanged();
                }
            }
        }

    }
}
