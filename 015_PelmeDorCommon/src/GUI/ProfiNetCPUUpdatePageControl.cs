/*
 * Edits a PROFINET controller's settings. RenderUI copies the record in Tag into the fields and
 * loads translated error texts; Check reads the fields back, validates them in order and returns a
 * new record to save. Check relies on RenderUI having run first, because its message texts are set
 * only there. The device type is shown read-only and Check does not return it.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = @"ProfiNetCPUUpdatePageControl", Type = typeof(ProfiNetCPUUpdatePageControl))]
    [ToolboxItem(false)]
    public class ProfiNetCPUUpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource(@"LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource(@"GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Caption for every validation message box; the fields below hold the message texts, and
        /// all of them are set in RenderUI.
        /// </summary>
        private String ErrorText;

        private String PNNameNULLText;

        private String IPAddressNULLText;
        private String IPAddressErrorText;

        private String SubNetMaskNULLText;
        private String SubNetMaskErrorText;

        private String GatewayNULLText;
        private String GatewayErrorText;

        private System.ComponentModel.IContainer components = null;

        private Label pnNameLB;
        private TextBox pnNameTB;
        private Label ipAddressLB;
        private IPAddressBox ipAddressTB;
        private Label subNetMaskLB;
        private IPAddressBox subNetMaskTB;
        private Label gatewayLB;
        private IPAddressBox gatewayTB;
        private CheckBox cbx_SyncNetCardAddr;
        private TextBox tbx_DeviceType;
        private Label lbl_DeviceType;

        public void RenderUI()
        {
            // Without a record in Tag, no field is filled and every message text stays null.
            JToken cpuJToken = this.Tag as JToken;
            if (cpuJToken == null)
            {
                return;
            }

            String deviceType = cpuJToken.Value<String>(@"DeviceType");
            String pnName = cpuJToken.Value<String>(@"PNName");
            Boolean syncNetCardAddr = cpuJToken.Value<Boolean>(@"SyncNetCardAddr");
            String ipAddress = cpuJToken.Value<String>(@"IPAddress");
            String subNetMask = cpuJToken.Value<String>(@"SubNetMask");
            String gateway = cpuJToken.Value<String>(@"Gateway");

            this.tbx_DeviceType.Text = deviceType;
            this.pnNameTB.Text = pnName;
            this.ipAddressTB.Text = ipAddress;
            this.subNetMaskTB.Text = subNetMask;
            this.gatewayTB.Text = gateway;
            this.cbx_SyncNetCardAddr.Checked = syncNetCardAddr;

            // The texts are loaded after the fields are filled, and only when a record is present.
            ErrorText = LanguageHelper.Translate(@"${ProfiNet.MessageType.Error}");

            PNNameNULLText = LanguageHelper.Translate(@"${ProfiNet.GUI.CPU.PNNameNULL}");

            IPAddressNULLText = LanguageHelper.Translate(@"${ProfiNet.GUI.CPU.IPAddressNULL}");
            IPAddressErrorText = LanguageHelper.Translate(@"${ProfiNet.GUI.CPU.IPAddressError}");

            SubNetMaskNULLText = LanguageHelper.Translate(@"${ProfiNet.GUI.CPU.SubNetMaskNULL}");
            SubNetMaskErrorText = LanguageHelper.Translate(@"${ProfiNet.GUI.CPU.SubNetMaskError}");

            GatewayNULLText = LanguageHelper.Translate(@"${ProfiNet.GUI.CPU.GatewayNULL}");
            GatewayErrorText = LanguageHelper.Translate(@"${ProfiNet.GUI.CPU.GatewayError}");
        }

        /// <summary>
        /// Releases only the injected references; the child controls stay until Dispose.
        /// </summary>
        public void CloseUI()
        {
            GUIStack = null;
            LanguageHelper = null;
        }

        // 构造函数
        public ProfiNetCPUUpdatePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null after showing an error box for the first failed check, or when Tag holds no
        /// record; otherwise returns a new object, and the record in Tag is left unchanged.
        /// </summary>
        public JToken Check()
        {
            JToken dataJToken = null;

            JToken cpuJToken = this.Tag as JToken;
            if (cpuJToken == null)
            {
                goto Exit;
            }

            String id = cpuJToken.Value<String>(@"Id");

            // Every value is trimmed, so a field holding only spaces counts as empty.
            String pnName = this.pnNameTB.Text.Trim();

            String ipAddress = this.ipAddressTB.Text.Trim();
            String subNetMask = this.subNetMaskTB.Text.Trim();

            String gateway = this.gatewayTB.Text.Trim();

            // 基础检查
            {
                // 节点名称
                if (String.IsNullOrEmpty(pnName))
                {
                    // GUIStack.Peek() makes the top window the owner of the box, so the box is
                    // modal to that window.
                    MessageBox.Show(GUIStack.Peek(), PNNameNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    goto Exit;
                }
            }

            // IP地址设置检查
            {
                // IP地址
                if (String.IsNullOrEmpty(ipAddress))
                {
                    MessageBox.Show(GUIStack.Peek(), IPAddressNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    goto Exit;
                }

                Regex ipRegex = new Regex("^((25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d)))\\.){3}(25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d)))$");

                // IP地址
                if (!ipRegex.IsMatch(ipAddress))
                {
                    MessageBox.Show(GUIStack.Peek(), IPAddressErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    goto Exit;
                }

                // 子网掩码
                if (String.IsNullOrEmpty(subNetMask))
                {
                    MessageBox.Show(GUIStack.Peek(), SubNetMaskNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    goto Exit;
                }

                // 子网掩码
                if (!ipRegex.IsMatch(subNetMask))
                {
                    MessageBox.Show(GUIStack.Peek(), SubNetMaskErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    goto Exit;
                }

                // 网关
                if (String.IsNullOrEmpty(gateway))
                {
                    MessageBox.Show(GUIStack.Peek(), GatewayNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    goto Exit;
                }

                // 网关
                if (!ipRegex.IsMatch(gateway))
                {
                    MessageBox.Show(GUIStack.Peek(), GatewayErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    goto Exit;
                }
            }

            // Built only after every check passes; the record's Id goes out as CPUId, and the
            // checkbox state is stored as a boolean.
            dataJToken = new JObject();
            dataJToken[@"CPUId"] = id;

            dataJToken[@"PNName"] = pnName;

            dataJToken[@"SyncNetCardAddr"] = this.cbx_SyncNetCardAddr.Checked;
            dataJToken[@"IPAddress"] = ipAddress;
            dataJToken[@"SubNetMask"] = subNetMask;
            dataJToken[@"Gateway"] = gateway;

        Exit:
            return dataJToken;
        }

        /// <summary>
        /// Disposes the designer container when it exists, then lets the base class release the
        /// child controls.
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
        /// Creates the fields and applies their layout and text from the form's resources; only the
        /// device type box is read-only.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetCPUUpdatePageControl));
            this.pnNameLB = new System.Windows.Forms.Label();
            this.pnNameTB = new System.Windows.Forms.TextBox();
            this.ipAddressLB = new System.Windows.Forms.Label();
            this.ipAddressTB = new System.Windows.Forms.IPAddressBox();
            this.subNetMaskLB = new System.Windows.Forms.Label();
            this.subNetMaskTB = new System.Windows.Forms.IPAddressBox();
            this.gatewayLB = new System.Windows.Forms.Label();
            this.gatewayTB = new System.Windows.Forms.IPAddressBox();
            this.cbx_SyncNetCardAddr = new System.Windows.Forms.CheckBox();
            this.tbx_DeviceType = new System.Windows.Forms.TextBox();
            this.lbl_DeviceType = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pnNameLB
            // 
            resources.ApplyResources(this.pnNameLB, "pnNameLB");
            this.pnNameLB.Name = "pnNameLB";
            // 
            // pnNameTB
            // 
            resources.ApplyResources(this.pnNameTB, "pnNameTB");
            this.pnNameTB.Name = "pnNameTB";
            // 
            // ipAddressLB
            // 
            resources.ApplyResources(this.ipAddressLB, "ipAddressLB");
            this.ipAddressLB.Name = "ipAddressLB";
            // 
            // ipAddressTB
            // 
            this.ipAddressTB.AllowInternalTab = false;
            this.ipAddressTB.AutoHeight = true;
            this.ipAddressTB.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipAddressTB, "ipAddressTB");
            this.ipAddressTB.Name = "ipAddressTB";
            this.ipAddressTB.ReadOnly = false;
            // 
            // subNetMaskLB
            // 
            resources.ApplyResources(this.subNetMaskLB, "subNetMaskLB");
            this.subNetMaskLB.Name = "subNetMaskLB";
            // 
            // subNetMaskTB
            // 
            this.subNetMaskTB.AllowInternalTab = false;
            this.subNetMaskTB.AutoHeight = true;
            this.subNetMaskTB.BackColor = System.Drawing.SystemColors.Window;
            this.subNetMaskTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.subNetMaskTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.subNetMaskTB, "subNetMaskTB");
            this.subNetMaskTB.Name = "subNetMaskTB";
            this.subNetMaskTB.ReadOnly = false;
            // 
            // gatewayLB
            // 
            resources.ApplyResources(this.gatewayLB, "gatewayLB");
            this.gatewayLB.Name = "gatewayLB";
            // 
            // gatewayTB
            // 
            this.gatewayTB.AllowInternalTab = false;
            this.gatewayTB.AutoHeight = true;
            this.gatewayTB.BackColor = System.Drawing.SystemColors.Window;
            this.gatewayTB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gatewayTB.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.gatewayTB, "gatewayTB");
            this.gatewayTB.Name = "gatewayTB";
            this.gatewayTB.ReadOnly = false;
            // 
            // cbx_SyncNetCardAddr
            // 
            resources.ApplyResources(this.cbx_SyncNetCardAddr, "cbx_SyncNetCardAddr");
            this.cbx_SyncNetCardAddr.Name = "cbx_SyncNetCardAddr";
            this.cbx_SyncNetCardAddr.UseVisualStyleBackColor = true;
            // 
            // tbx_DeviceType
            // 
            resources.ApplyResources(this.tbx_DeviceType, "tbx_DeviceType");
            this.tbx_DeviceType.Name = "tbx_DeviceType";
            this.tbx_DeviceType.ReadOnly = true;
            // 
            // lbl_DeviceType
            // 
            resources.ApplyResources(this.lbl_DeviceType, "lbl_DeviceType");
            this.lbl_DeviceType.Name = "lbl_DeviceType";
            // 
            // ProfiNetCPUUpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tbx_DeviceType);
            this.Controls.Add(this.lbl_DeviceType);
            this.Controls.Add(this.cbx_SyncNetCardAddr);
            this.Controls.Add(this.gatewayTB);
            this.Controls.Add(this.gatewayLB);
            this.Controls.Add(this.subNetMaskTB);
            this.Controls.Add(this.subNetMaskLB);
            this.Controls.Add(this.ipAddressTB);
            this.Controls.Add(this.ipAddressLB);
            this.Controls.Add(this.pnNameTB);
            this.Controls.Add(this.pnNameLB);
            this.Name = "ProfiNetCPUUpdatePageControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
