/*
 * Shows one Ethernet entry held as a JToken in Tag. Fill copies its name, IP address, subnet mask,
 * gateway and MAC address into text boxes. Check validates the three editable address boxes and,
 * when all of them pass, writes them back into the same token. ShieldEvent is raised around
 * InitializeComponent and Fill so that text set by code does not reach the TextChanged handlers;
 * otherwise those handlers tell the top form on the GUIStack service that an edit happened.
 * ReadOnly locks the three address boxes and makes Check pass without reading them.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValriNia.P700 {
    public class CM710ETHPagePanel : UserControl {
        /// <summary>
        /// While true, the three TextChanged handlers do nothing; the constructor and Fill set it
        /// around code that assigns box text.
        /// </summary>
        bool ShieldEvent = false;

        bool __ReadOnly;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly {
            get {
                return __ReadOnly;
            }
            // Only the three address boxes are toggled; nameTB and macAddressTB are made read-only
            // in InitializeComponent and nothing here changes that.
            set {
                __ReadOnly = value;
                this.ipAddressTB.ReadOnly = __ReadOnly;
                this.maskAddressTB.ReadOnly = __ReadOnly;
                this.gatewayTB.ReadOnly = __ReadOnly;
            }
        }

        public CM710ETHPagePanel() {
            // Shields the handlers while the designer code builds the boxes and attaches them, so
            // any TextChanged raised during setup is ignored.
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false;
        }

        #region Privates

        static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        #endregion


        #region Func

        /// <summary>
        /// Returns true when the panel is read-only or all three addresses pass. On the first
        /// failure it shows one translated message, returns false and leaves Tag untouched.
        /// </summary>
        public bool Check() {
            bool result = true;

            if (!__ReadOnly) {
                // All six messages are translated on every call, although at most one of them is
                // shown.
                string errTitle = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");

                string errStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.IPAddressNULL}");
                string errStr1 = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.SubnetMaskNULL}");
                string errStr2 = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.GatewayNULL}");

                string errStr3 = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.IPAddressError}");
                string errStr4 = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.SubnetMaskError}");
                string errStr5 = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.ETH.GatewayError}");

                string errMessage = null;

                string ipAddress = ipAddressTB.Text;
                string maskAddress = maskAddressTB.Text;
                string gateway = gatewayTB.Text;

                // An empty box selects the NULL message, while non-empty but malformed text
                // selects the Error message; for example "" gives IPAddressNULL and "10.0.0" gives
                // IPAddressError.
                if (ipAddress == null || ipAddress.Length < 1) {
                    result = false;
                    errMessage = errStr;
                }
                else {
                    if (!CheckIPAddress(ipAddress)) {
                        result = false;
                        errMessage = errStr3;
                    }
                }

                // Each later field is checked only while result is still true, so validation stops
                // at the first bad field and errMessage holds that field's message alone.
                if (result) {
                    if (maskAddress == null || maskAddress.Length < 1) {
                        result = false;
                        errMessage = errStr1;
                    }
                    else {
                        if (!CheckIPAddress(maskAddress)) {
                            result = false;
                            errMessage = errStr4;
                        }
                    }
                }

                if (result) {
                    if (gateway == null || gateway.Length < 1) {
                        result = false;
                        errMessage = errStr2;
                    }
                    else {
                        if (!CheckIPAddress(gateway)) {
                            result = false;
                            errMessage = errStr5;
                        }
                    }
                }

                // Write-back happens only when all three fields pass; a Tag that is not a JToken
                // is skipped without any message.
                if (result) {
                    JToken pageToken = this.Tag as JToken;
                    if (pageToken != null) {
                        pageToken["IPAddress"] = ipAddress;
                        pageToken["SubnetMask"] = maskAddress;
                        pageToken["Gateway"] = gateway;
                    }
                }

                // The dialog is owned by whatever form is on top of the GUIStack service.
                if (errMessage != null && errMessage.Length > 0) {
                    System.Windows.Forms.MessageBox.Show(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek(), errMessage, errTitle,
                                            MessageBoxButtons.OK,
                                           MessageBoxIcon.Error);
                }
            }
            return result;
        }

        /// <summary>
        /// Loads the five boxes from the JToken in Tag under ShieldEvent, so loaded text does not
        /// mark the form as changed; a Tag that is not a JToken leaves the boxes as they were.
        /// </summary>
        public void Fill() {
            ShieldEvent = true;

            JToken coreToken = this.Tag as JToken;
            if (coreToken != null) {
                this.nameTB.Text = coreToken.Value<string>("Name");
                this.ipAddressTB.Text = coreToken.Value<string>("IPAddress");
                this.maskAddressTB.Text = coreToken.Value<string>("SubnetMask");
                this.gatewayTB.Text = coreToken.Value<string>("Gateway");
                this.macAddressTB.Text = coreToken.Value<string>("MACAddress");
            }

            ShieldEvent = false;
        }
        #endregion

        #region Assistant

        private bool CheckIPAddress(string param) {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^((2(5[0-5]|[0-4]\d))|[0-1]?\d{1,2})(\.((2(5[0-5]|[0-4]\d))|[0-1]?\d{1,2})){3}\z");

            return regex.IsMatch(param);
        }
        #endregion

        /// <summary>
        /// Tells the top form on GUIStack that an edit happened, but only if that form is an
        /// ISytavikEditingForm. The mask and gateway handlers below do the same.
        /// </summary>
        private void ipAddressTB_TextChanged(object sender, EventArgs e) {
            // Skipped while ShieldEvent is set, so only edits made in the box itself reach
            // OnChanged.
            if (!ShieldEvent) {
                var f = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek();
                ISytavikEditingForm editingForm = f as ISytavikEditingForm;
                if (editingForm != null) {
                    editingForm.OnChanged();
                }
            }
        }

        private void maskAddressTB_TextChanged(object sender, EventArgs e) {
            if (!ShieldEvent) {
                var f = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek();
                ISytavikEditingForm editingForm = f as ISytavikEditingForm;
                if (editingForm != null) {
                    editingForm.OnChanged();
                }
            }
        }

        private void gatewayTB_TextChanged(object sender, EventArgs e) {
            if (!ShieldEvent) {
                var f = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek();
                ISytavikEditingForm editingForm = f as ISytavikEditingForm;
                if (editingForm != null) {
                    editingForm.OnChanged();
                }
            }
        }

        private System.ComponentModel.IContainer components = null;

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

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources supplies each control's text and layout from the resource file. The three
        /// address boxes get their TextChanged handlers here, which is why the constructor shields
        /// events around this call.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ETHPagePanel));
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
            this.ipAddressTB.TextChanged += new System.EventHandler(this.ipAddressTB_TextChanged);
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
            this.maskAddressTB.TextChanged += new System.EventHandler(this.maskAddressTB_TextChanged);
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
            this.gatewayTB.TextChanged += new System.EventHandler(this.gatewayTB_TextChanged);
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
