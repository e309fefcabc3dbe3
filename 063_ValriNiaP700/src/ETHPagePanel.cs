/*
 * Shows and edits the settings of one Ethernet port: the name and MAC address, which cannot be
 * edited, and the IP address, subnet mask and gateway, which can. RenderUI copies the values from
 * the JToken in Tag into the text boxes with events shielded. After that, every user edit of an
 * address box calls OnChanged on the form at the top of the GUI stack. Check validates the three
 * addresses in order, shows one localized error box owned by that top form, and on success writes
 * them back into the same Tag token.
 */
namespace ValriNia.P700
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Newtonsoft.Json.Linq;
    using Mimevan.Tools.UI.Local;
    using NLog;

    /// <summary>
    /// ETH面板。
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:File may only contain a single class", Justification = "Reviewed.")]
    public partial class ETHPagePanel : UserControl, IAppUI
    {
        /// <summary>
        /// 日志。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 是否只读。
        /// </summary>
        private bool __ReadOnly;

        /// <summary>
        /// 防止触发事件。
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 初始化ETH面板实例。
        /// </summary>
        public ETHPagePanel()
        {
            // Designer setup raises TextChanged, which would otherwise be reported to whatever
            // form is on top of the GUI stack.
            this.ShieldEvent = true;

            this.InitializeComponent();

            this.ShieldEvent = false;
        }

        /// <summary>
        /// Gets or sets 是否只读。
        /// </summary>
        /// <value>默认为“false”。</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ReadOnly
        {
            get
            {
                return this.__ReadOnly;
            }

            set
            {
                // Only the three address boxes follow this flag; the name and MAC boxes are
                // read-only from the designer.
                this.__ReadOnly = value;

                this.ipAddressTB.ReadOnly = this.__ReadOnly;
                this.maskAddressTB.ReadOnly = this.__ReadOnly;
                this.gatewayTB.ReadOnly = this.__ReadOnly;
            }
        }

        /// <summary>
        /// 渲染UI。
        /// </summary>
        public void RenderUI()
        {
            // Shielding keeps the text assignments below from being reported to the editing form
            // as user edits.
            this.ShieldEvent = true;

            // 获取窗体设置。
            JToken item = this.Tag as JToken;
            if (item != null)
            {
                // A key missing from the token gives a null value, which leaves that box empty.
                this.nameTB.Text = item.Value<string>("Name");
                this.ipAddressTB.Text = item.Value<string>("IPAddress");
                this.maskAddressTB.Text = item.Value<string>("SubnetMask");
                this.gatewayTB.Text = item.Value<string>("Gateway");
                this.macAddressTB.Text = item.Value<string>("MACAddress");
            }

            this.ShieldEvent = false;
        }

        /// <summary>
        /// 关闭UI。
        /// </summary>
        public void CloseUI()
        {
        }

        /// <summary>
        /// 检查数据。
        /// </summary>
        /// <returns>数据是否正确。</returns>
        public bool Check()
        {
            // A read-only panel skips all validation and write-back and reports success.
            bool result = true;
            if (!this.__ReadOnly)
            {
                // 未填写地址提醒。
                string title = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                // All six messages are translated up front, even though at most one of them is
                // shown.
                string ipAddressNULLMessage = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.IPAddressNULL}");
                string maskAddressNULLMessage = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.SubnetMaskNULL}");
                string gatewayNULLMessage = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.GatewayNULL}");

                // 地址格式错误提醒。
                string ipAddressMessage = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.IPAddressError}");
                string maskAddressMessage = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.SubnetMaskError}");
                string gatewayMessage = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.GatewayError}");
                string message = null;

                // These texts are used both for validation and for the values written back, so the
                // token receives exactly what was checked.
                string ipAddress = this.ipAddressTB.Text;
                string maskAddress = this.maskAddressTB.Text;
                string gateway = this.gatewayTB.Text;

                // IP地址不为空。
                if (ipAddress == null || ipAddress.Length < 1)
                {
                    result = false;
                    message = ipAddressNULLMessage;
                }
                else
                {
                    // 检查IP地址格式。
                    if (!this.CheckIPAddress(ipAddress))
                    {
                        result = false;
                        message = ipAddressMessage;
                    }
                }

                // Each later address is checked only while all earlier ones have passed. For
                // example, with an empty IP address, the mask and gateway are never examined, and
                // only the IP message is shown.
                if (result)
                {
                    if (maskAddress == null || maskAddress.Length < 1)
                    {
                        result = false;
                        message = maskAddressNULLMessage;
                    }
                    else
                    {
                        // 检查子网掩码格式。
                        if (!this.CheckIPAddress(maskAddress))
                        {
                            result = false;
                            message = maskAddressMessage;
                        }
                    }
                }

                if (result)
                {
                    if (gateway == null || gateway.Length < 1)
                    {
                        result = false;
                        message = gatewayNULLMessage;
                    }
                    else
                    {
                        // 检查网关格式。
                        if (!this.CheckIPAddress(gateway))
                        {
                            result = false;
                            message = gatewayMessage;
                        }
                    }
                }

                // 将参数赋值。
                if (result)
                {
                    // 获取窗体设置。
                    JToken item = this.Tag as JToken;
                    // The values are written into the Tag token in place, which is the same object
                    // RenderUI read from; with no token, validation still passes but nothing is
                    // stored.
                    if (item != null)
                    {
                        item["IPAddress"] = ipAddress;
                        item["SubnetMask"] = maskAddress;
                        item["Gateway"] = gateway;
                    }
                }

                // 判断一下错误信息是否为空，不为空报错提醒
                if (message != null && message.Length > 0)
                {
                    // The box is owned by the form on top of the GUI stack, so it opens over the
                    // editing form that called Check.
                    MessageBox.Show(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek(), message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return result;
        }

        /// <summary>
        /// 按照格式检查输入框的IP是否符合设备的格式要求。
        /// </summary>
        /// <param name="param">IP地址字符串。</param>
        /// <returns>true/false。</returns>
        private bool CheckIPAddress(string param)
        {
            // The pattern is anchored, so it matches only when the whole text is a dotted
            // quad. It checks the syntax only; whether a mask is contiguous is not checked.
            Regex regex = new Regex(@"^((2(5[0-5]|[0-4]\d))|[0-1]?\d{1,2})(\.((2(5[0-5]|[0-4]\d))|[0-1]?\d{1,2})){3}\z");
            return regex.IsMatch(param);
        }

        #region 事件函数
        /// <summary>
        /// IP地址。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void IpAddressTB_TextChanged(object sender, EventArgs e)
        {
            // When the event is not shielded, the change is reported only if the top form on the
            // GUI stack implements ISytavikEditingForm.
            if (!this.ShieldEvent)
            {
                // 通知编辑窗体值已改变。
                var form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek();
                if (form is ISytavikEditingForm)
                {
                    ((ISytavikEditingForm)form).OnChanged();
                }
            }
        }

        /// <summary>
        /// 子网掩码。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void MaskAddressTB_TextChanged(object sender, EventArgs e)
        {
            // Follows the same rule as the IP address handler: it reports only unshielded edits,
            // and only to an editing form.
            if (!this.ShieldEvent)
            {
                // 通知编辑窗体值已改变。
                var form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek();
                if (form is ISytavikEditingForm)
                {
                    ((ISytavikEditingForm)form).OnChanged();
                }
            }
        }

        /// <summary>
        /// 网关。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void GatewayTB_TextChanged(object sender, EventArgs e)
        {
            // Follows the same rule as the IP address handler, so all three address boxes can mark
            // the parent form as changed.
            if (!this.ShieldEvent)
            {
                // 通知编辑窗体值已改变。
                var form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek();
                if (form is ISytavikEditingForm)
                {
                    ((ISytavikEditingForm)form).OnChanged();
                }
            }
        }
        #endregion
    }
}
