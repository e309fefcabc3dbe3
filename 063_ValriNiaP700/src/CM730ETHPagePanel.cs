/*
 * Shows and edits one Ethernet interface's settings, backed by a JToken that the owner stores in
 * Tag. Fill copies name, IP, mask, gateway and MAC from that token into the boxes. Check validates
 * the three editable addresses and, when they pass, writes them back into the same token. While
 * neither Fill nor construction is running, edits to those addresses tell the editing form on top
 * of the GUIStack service that something changed. ReadOnly turns both editing and validation off.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P700
{
    public class CM730ETHPagePanel : UserControl
    {
        /// <summary>
        /// Backing value for ReadOnly. When true, Check accepts the page without validating it or
        /// writing to Tag.
        /// </summary>
        bool __ReadOnly;
        /// <summary>
        /// True while the code itself sets box text, in the constructor and in Fill. The
        /// TextChanged handlers then skip OnChanged, so only user edits mark the editing form as
        /// changed.
        /// </summary>
        bool ShieldEvent;
        private static Logger log = LogManager.GetCurrentClassLogger();

        private Label nameLB;
        private TextBox nameTB;
        private Label ipAddressLB;
        private IPAddressBox ipAddressTB;
        private Label maskAddressLB;
        private IPAddressBox maskAddressTB;
        private Label gatewayLB;
        private IPAddressBox gatewayTB;
        private Label macAddressLB;
        private TextBox macAddressTB;
        private Panel contentPanel;
        private IContainer components = null;

        public CM730ETHPagePanel()
        {
            // Suppresses change notifications raised while InitializeComponent builds and
            // configures the IP boxes.
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            // Only the three IP boxes follow this flag; InitializeComponent makes the name and MAC
            // boxes read only for good.
            set
            {
                __ReadOnly = value;
                ipAddressTB.ReadOnly = __ReadOnly;
                maskAddressTB.ReadOnly = __ReadOnly;
                gatewayTB.ReadOnly = __ReadOnly;
            }
            get { return __ReadOnly; }
        }

        /// <summary>
        /// Returns true when the page may be accepted. It checks IP, then mask, then gateway, and
        /// stops at the first failure, so at most one error box is shown. On success it writes the
        /// three strings into the Tag token.
        /// </summary>
        public bool Check()
        {
            bool boo = true;
            if (!__ReadOnly)
            {
                // Looks up each localized caption and message through the LanguageHelper service
                // every time Check runs, whether or not a message is needed.
                string captionStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string IPAddressNULL = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.IPAddressNULL}");
                string subnetMaskNULL = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.SubnetMaskNULL}");
                string gatewayNULL = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.GatewayNULL}");
                string IPAddressError = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.IPAddressError}");
                string subnetMaskError = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.SubnetMaskError}");
                string gatewayError = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.GatewayError}");
                string textStr = null;

                string ip = ipAddressTB.Text;
                string subnet = maskAddressTB.Text;
                string gateway = gatewayTB.Text;

                // An empty or null field gets its own "missing" message instead of the format
                // error.
                if (ip == null || ip.Length < 1)
                {
                    boo = false;
                    textStr = IPAddressNULL;
                }
                else
                {
                    if (!CheckIPAddress(ip))
                    {
                        boo = false;
                        textStr = IPAddressError;
                    }
                }

                // Each later field is checked only while all earlier ones passed, so textStr keeps
                // the first failure's message.
                if (boo)
                {
                    if (subnet == null || subnet.Length < 1)
                    {
                        boo = false;
                        textStr = subnetMaskNULL;
                    }
                    else
                    {
                        if (!CheckIPAddress(subnet))
                        {
                            boo = false;
                            textStr = subnetMaskError;
                        }
                    }
                }

                if (boo)
                {
                    if (gateway == null || gateway.Length < 1)
                    {
                        boo = false;
                        textStr = gatewayNULL;
                    }
                    else
                    {
                        if (!CheckIPAddress(gateway)) 
                        { 
                            boo = false;
                            textStr = gatewayError; 
                        }
                    }
                }

                // 当检查通过后，把数据写到配置对象
                if (boo)
                {
                    // Changes go straight into the token the caller put in Tag, with no copy. If
                    // Tag is not a JToken, Check still returns true and nothing is stored.
                    JToken ethJson = Tag as JToken;
                    if (ethJson != null)
                    {
                        ethJson["IPAddress"] = ip;
                        ethJson["SubnetMask"] = subnet;
                        ethJson["Gateway"] = gateway;
                    }
                }

                // The error box is owned by whatever form is on top of GUIStack, so it appears
                // over the dialog that hosts this panel.
                if (textStr != null && textStr.Length > 0) { MessageBox.Show(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek(), textStr, captionStr, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }

            return boo;
        }

        public void Fill()
        {
            // Suppresses TextChanged notifications while the token's values are loaded. Per
            // Newtonsoft's Value<string>, a missing key yields null.
            ShieldEvent = true;
            JToken ethJson = Tag as JToken;
            if (ethJson != null)
            {
                nameTB.Text = ethJson.Value<string>("Name");
                ipAddressTB.Text = ethJson.Value<string>("IPAddress");
                maskAddressTB.Text = ethJson.Value<string>("SubnetMask");
                gatewayTB.Text = ethJson.Value<string>("Gateway");
                macAddressTB.Text = ethJson.Value<string>("MACAddress");
            }
            ShieldEvent = false;
        }

        private bool CheckIPAddress(string param)
        {
            string strr = @"^((2(5[0-5]|[0-4]\d))|[0-1]?\d{1,2})(\.((2(5[0-5]|[0-4]\d))|[0-1]?\d{1,2})){3}\z";
            Regex RE = new Regex(strr);
            return RE.IsMatch(param);
        }

        /// <summary>
        /// Tells the editing form on top of GUIStack that something changed. Forms that do not
        /// implement ISytavikEditingForm are not told.
        /// </summary>
        private void ipAddressTB_TextChanged(object sender, EventArgs e)
        {
            // Only user edits reach here. The topmost GUIStack entry is told through OnChanged
            // when it implements ISytavikEditingForm.
            if (!ShieldEvent)
            {
                Form frm = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm editingForm = frm as ISytavikEditingForm;
                if (editingForm != null) editingForm.OnChanged();
            }
        }

        private void maskAddressTB_TextChanged(object sender, EventArgs e)
        {
            // Same notification as for the IP box, for mask edits.
            if (!ShieldEvent)
            {
                Form frm = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm editingForm = frm as ISytavikEditingForm;
                if (editingForm != null) editingForm.OnChanged();
            }
        }

        private void gatewayTB_TextChanged(object sender, EventArgs e)
        {
            // Same notification as for the IP box, for gateway edits.
            if (!ShieldEvent)
            {
                Form frm = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm editingForm = frm as ISytavikEditingForm;
                if (editingForm != null) editingForm.OnChanged();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. The name and MAC boxes are fixed as read only here,
        /// and the TextChanged handlers are attached only to the three IP boxes.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ETHPagePanel));
            this.nameLB = new Label();
            this.nameTB = new TextBox();
            this.ipAddressLB = new Label();
            this.ipAddressTB = new IPAddressBox();
            this.maskAddressLB = new Label();
            this.maskAddressTB = new IPAddressBox();
            this.gatewayLB = new Label();
            this.gatewayTB = new IPAddressBox();
            this.macAddressLB = new Label();
            this.macAddressTB = new TextBox();
            this.contentPanel = new Panel();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ReadOnly = true;
            // 
            // ipAddressLB
            // 
            resources.ApplyResources(this.ipAddressLB, "ipAddressLB");
            this.ipAddressLB.Name = "ipAddressLB";
            // 
            // ipAddressTB
            // 
            resources.ApplyResources(this.ipAddressTB, "ipAddressTB");
            this.ipAddressTB.Name = "ipAddressTB";
            this.ipAddressTB.TextChanged += new EventHandler(this.ipAddressTB_TextChanged);
            // 
            // maskAddressLB
            // 
            resources.ApplyResources(this.maskAddressLB, "maskAddressLB");
            this.maskAddressLB.Name = "maskAddressLB";
            // 
            // maskAddressTB
            // 
            resources.ApplyResources(this.maskAddressTB, "maskAddressTB");
            this.maskAddressTB.Name = "maskAddressTB";
            this.maskAddressTB.TextChanged += new EventHandler(this.maskAddressTB_TextChanged);
            // 
            // gatewayLB
            // 
            resources.ApplyResources(this.gatewayLB, "gatewayLB");
            this.gatewayLB.Name = "gatewayLB";
            // 
            // gatewayTB
            // 
            resources.ApplyResources(this.gatewayTB, "gatewayTB");
            this.gatewayTB.Name = "gatewayTB";
            this.gatewayTB.TextChanged += new EventHandler(this.gatewayTB_TextChanged);
            // 
            // macAddressLB
            // 
            resources.ApplyResources(this.macAddressLB, "macAddressLB");
            this.macAddressLB.Name = "macAddressLB";
            // 
            // macAddressTB
            // 
            resources.ApplyResources(this.macAddressTB, "macAddressTB");
            this.macAddressTB.Name = "macAddressTB";
            this.macAddressTB.ReadOnly = true;
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.macAddressTB);
            this.contentPanel.Controls.Add(this.macAddressLB);
            this.contentPanel.Controls.Add(this.gatewayTB);
            this.contentPanel.Controls.Add(this.gatewayLB);
            this.contentPanel.Controls.Add(this.maskAddressTB);
            this.contentPanel.Controls.Add(this.maskAddressLB);
            this.contentPanel.Controls.Add(this.ipAddressTB);
            this.contentPanel.Controls.Add(this.ipAddressLB);
            this.contentPanel.Controls.Add(this.nameTB);
            this.contentPanel.Controls.Add(this.nameLB);
            this.contentPanel.Name = "contentPanel";
            // 
            // ETHPagePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.contentPanel);
            this.Name = "ETHPagePanel";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
