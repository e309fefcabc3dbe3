/*
 * Shows the MAC address, IP address, subnet mask and gateway of one network port and validates
 * edits to them. RenderUI copies the four values from the JToken in Tag into the boxes and loads
 * the translated message texts. Check later reads the boxes back and either shows a modal error
 * for the first empty or malformed field and returns null, or returns a JObject with the same four
 * keys. RenderUI must run before Check, because Check uses the texts it loads, and both need a
 * JToken in Tag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Newtonsoft.Json.Linq;
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P600.GUI
{
    /// <summary>
    /// ETHA 页控件
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ETHAPageControl", Type = typeof(ETHAPageControl))]
    public class ETHAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        #region 组件变量
        private IContainer components = null;
        private TableLayoutPanel centerTLP;
        private Panel macAddressLBPanel;
        private Panel ipAddressLBPanel;
        private Panel subNetMaskLBPanel;
        private Panel gatewayLBPanel;
        private Panel gatewayTBPanel;
        private Panel subNetMaskTBPanel;
        private Panel ipAddressTBPanel;
        private Panel macAddressTBPanel;
        private Label macAddressLB;
        private Label ipAddressLB;
        private Label subNetMaskLB;
        private Label gatewayLB;
        /// <summary>
        /// Read-only (set in InitializeComponent), so the MAC that Check validates and returns is
        /// the one RenderUI filled in, after trimming.
        /// </summary>
        private TextBox macAddressTB;
        private IPAddressBox gatewayTB;
        private IPAddressBox subNetMaskTB;
        private IPAddressBox ipAddressTB;
        #endregion
        #region 组件资源
        [AppResource("LanguageHelper")] public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")] public TorvoLin.IGUIStack GUIStack;
        #endregion
        #region 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
        #region 成员变量
        /// <summary>
        /// Backing field for ETHName, used as the caption of Check's error boxes. When it is null
        /// or empty, the translated ErrorText is used instead.
        /// </summary>
        private string __ETHName;
        /// <summary>
        /// Localized texts for the caption and the eight field messages; they are filled by
        /// RenderUI and stay null until it runs.
        /// </summary>
        private string ErrorText;
        private string MACAddressNULLText;
        private string IPAddressNULLText;
        private string SubNetMaskNULLText;
        private string GatewayNULLText;
        private string MACAddressErrorText;
        private string IPAddressErrorText;
        private string SubNetMaskErrorText;
        private string GatewayErrorText;
        #endregion
        #region 公有属性
        /// <summary>
        /// 以太网口的名称
        /// </summary>
        public string ETHName
        {
            get
            {
                return __ETHName;
            }
            set
            {
                __ETHName = value;
            }
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ETHAPageControl()
        {
            InitializeComponent();
        }
        #endregion
        #region IAppUI 接口实现
        #region IAppUIRender 接口实现
        public void RenderUI()
        {
            /* 获取 EHTA 数据 */
            if(!(Tag is JToken ethJToken))
            {
                return;
            }
            // Each value is read by key, so a missing key yields null rather than throwing.
            string macAddress = ethJToken.Value<string>("MACAddress");
            macAddressTB.Text = macAddress;
            string ipAddress= ethJToken.Value<string>("IPAddress");
            ipAddressTB.Text = ipAddress;
            string subNetMask= ethJToken.Value<string>("SubNetMask");
            subNetMaskTB.Text = subNetMask;
            string gateway = ethJToken.Value<string>("Gateway");
            gatewayTB.Text = gateway;

            // The texts are translated here on every render, so Check shows them in whatever
            // language was active at the last RenderUI.
            ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");
            MACAddressNULLText = LanguageHelper.Translate("${P600.GUI.ETH.MACAddressNULL}");
            MACAddressErrorText = LanguageHelper.Translate("${P600.GUI.ETH.MACAddressError}");
            IPAddressNULLText = LanguageHelper.Translate("${P600.GUI.ETH.IPAddressNULL}");
            IPAddressErrorText = LanguageHelper.Translate("${P600.GUI.ETH.IPAddressError}");
            SubNetMaskNULLText = LanguageHelper.Translate("${P600.GUI.ETH.SubNetMaskNULL}");
            SubNetMaskErrorText = LanguageHelper.Translate("${P600.GUI.ETH.SubNetMaskError}");
            GatewayNULLText = LanguageHelper.Translate("${P600.GUI.ETH.GatewayNULL}");
            GatewayErrorText = LanguageHelper.Translate("${P600.GUI.ETH.GatewayError}");
        }
        #endregion
        #region IAppUICloser 接口实现
        public void CloseUI()
        {
            LanguageHelper = null;
            GUIStack = null;
        }
        #endregion
        #endregion
        #region 公有函数
        /// <summary>
        /// 检查
        /// </summary>
        /// <returns></returns>
        public JToken Check()
        {
            /* 获取以太网口的名称和错误文本 */
            JToken rVal = null;
            // Without a JToken in Tag, the method returns null silently. That is the same result a
            // failed field gives, but with no message box.
            if(!(Tag is JToken ethJToken))
            {
                return rVal;
            }
            // For example, an ETHName of "ETH0" titles every error box "ETH0"; with no name, the
            // error caption text is used.
            string ethAName = string.IsNullOrEmpty(__ETHName) ? ErrorText : __ETHName;

            /* 获取 MAC 地址框中的文本并删除前导空格和后尾空格 */
            string macAddress = macAddressTB.Text.Trim();
            if(string.IsNullOrEmpty(macAddress))
            {
                /* MAC 地址为空文本, 进行提示 */
                MessageBox.Show(GUIStack.Peek(),this.MACAddressNULLText,ethAName,MessageBoxButtons.OK,MessageBoxIcon.Error);
                return rVal;
            }

            /* 检查 MAC 地址框中的文本是否是有效的 MAC 地址 */
            Regex macAddressReg = new Regex("^((([a-f0-9]{2}:){5})|(([a-f0-9]{2}-){5}))[a-f0-9]{2}$",RegexOptions.IgnoreCase);
            if(!macAddressReg.IsMatch(macAddress))
            {
                /* MAC 地址无效, 进行提示 */
                MessageBox.Show(GUIStack.Peek(),this.MACAddressErrorText,ethAName,MessageBoxButtons.OK,MessageBoxIcon.Error);
                return rVal;
            }

            /* 获取 IP 地址框中的文本并删除前导空格和后尾空格 */
            string ipAddress = ipAddressTB.Text.Trim();
            if(string.IsNullOrEmpty(ipAddress))
            {
                /* IP 地址为空文本, 进行提示 */
                MessageBox.Show(GUIStack.Peek(),this.IPAddressNULLText,ethAName,MessageBoxButtons.OK,MessageBoxIcon.Error);
                return rVal;
            }

            /* 检查 IP 地址框中的文本是否是有效的 IP 地址 */
            Regex ipAddressReg = new Regex("^((25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d)))\\.){3}(25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d)))$");
            if(!ipAddressReg.IsMatch(ipAddress))
            {
                /* IP 地址无效, 进行提示 */
                MessageBox.Show(GUIStack.Peek(),this.IPAddressErrorText,ethAName,MessageBoxButtons.OK,MessageBoxIcon.Error);
                return rVal;
            }

            /* 获取子网掩码框中的文本并删除前导空格和后尾空格 */
            string subNetMask = subNetMaskTB.Text.Trim();
            if(string.IsNullOrEmpty(subNetMask))
            {
                /* 子网掩码为空文本, 进行提示 */
                MessageBox.Show(GUIStack.Peek(), this.SubNetMaskNULLText, ethAName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return rVal;
            }
            // The subnet mask is checked with the same dotted-quad pattern as the IP address, so
            // only its format and octet range are enforced.
            if(!ipAddressReg.IsMatch(subNetMask))
            {
                /* 子网掩码为无效, 进行提示 */
                MessageBox.Show(GUIStack.Peek(), this.SubNetMaskErrorText, ethAName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return rVal;
            }

            /* 获取网关框中的文本并删除前导空格和后尾空格 */
            string gateway = gatewayTB.Text.Trim();
            if(string.IsNullOrEmpty(gateway))
            {
                /* 网关为空文本, 进行提示 */
                MessageBox.Show(GUIStack.Peek(), this.GatewayNULLText, ethAName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return rVal;
            }
            // The gateway is checked with the same dotted-quad pattern.
            if(!ipAddressReg.IsMatch(gateway))
            {
                /* 网关为无效, 进行提示 */
                MessageBox.Show(GUIStack.Peek(), this.GatewayErrorText, ethAName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return rVal;
            }

            // The keys match those RenderUI reads, so the returned object has the same shape as
            // the data that filled the form.
            rVal = new JObject();
            rVal["MACAddress"] = macAddress;
            rVal["IPAddress"] = ipAddress;
            rVal["SubNetMask"] = subNetMask;
            rVal["Gateway"] = gateway;
            return rVal;
        }
        #endregion
        #region 组件初始化
        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal, while the base call
            // runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ETHAPageControl));
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.macAddressLBPanel = new System.Windows.Forms.Panel();
            this.macAddressLB = new System.Windows.Forms.Label();
            this.ipAddressLBPanel = new System.Windows.Forms.Panel();
            this.ipAddressLB = new System.Windows.Forms.Label();
            this.subNetMaskLBPanel = new System.Windows.Forms.Panel();
            this.subNetMaskLB = new System.Windows.Forms.Label();
            this.gatewayLBPanel = new System.Windows.Forms.Panel();
            this.gatewayLB = new System.Windows.Forms.Label();
            this.gatewayTBPanel = new System.Windows.Forms.Panel();
            this.gatewayTB = new System.Windows.Forms.IPAddressBox();
            this.subNetMaskTBPanel = new System.Windows.Forms.Panel();
            this.subNetMaskTB = new System.Windows.Forms.IPAddressBox();
            this.ipAddressTBPanel = new System.Windows.Forms.Panel();
            this.ipAddressTB = new System.Windows.Forms.IPAddressBox();
            this.macAddressTBPanel = new System.Windows.Forms.Panel();
            this.macAddressTB = new System.Windows.Forms.TextBox();
            this.centerTLP.SuspendLayout();
            this.macAddressLBPanel.SuspendLayout();
            this.ipAddressLBPanel.SuspendLayout();
            this.subNetMaskLBPanel.SuspendLayout();
            this.gatewayLBPanel.SuspendLayout();
            this.gatewayTBPanel.SuspendLayout();
            this.subNetMaskTBPanel.SuspendLayout();
            this.ipAddressTBPanel.SuspendLayout();
            this.macAddressTBPanel.SuspendLayout();
            this.SuspendLayout();
            // centerTLP
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.macAddressLBPanel, 0, 1);
            this.centerTLP.Controls.Add(this.ipAddressLBPanel, 0, 3);
            this.centerTLP.Controls.Add(this.subNetMaskLBPanel, 0, 5);
            this.centerTLP.Controls.Add(this.gatewayLBPanel, 0, 7);
            this.centerTLP.Controls.Add(this.gatewayTBPanel, 1, 7);
            this.centerTLP.Controls.Add(this.subNetMaskTBPanel, 1, 5);
            this.centerTLP.Controls.Add(this.ipAddressTBPanel, 1, 3);
            this.centerTLP.Controls.Add(this.macAddressTBPanel, 1, 1);
            this.centerTLP.Name = "centerTLP";
            // macAddressLBPanel
            resources.ApplyResources(this.macAddressLBPanel, "macAddressLBPanel");
            this.macAddressLBPanel.Controls.Add(this.macAddressLB);
            this.macAddressLBPanel.Name = "macAddressLBPanel";
            // macAddressLB
            resources.ApplyResources(this.macAddressLB, "macAddressLB");
            this.macAddressLB.Name = "macAddressLB";
            // ipAddressLBPanel
            resources.ApplyResources(this.ipAddressLBPanel, "ipAddressLBPanel");
            this.ipAddressLBPanel.Controls.Add(this.ipAddressLB);
            this.ipAddressLBPanel.Name = "ipAddressLBPanel";
            // ipAddressLB
            resources.ApplyResources(this.ipAddressLB, "ipAddressLB");
            this.ipAddressLB.Name = "ipAddressLB";
            // subNetMaskLBPanel
            resources.ApplyResources(this.subNetMaskLBPanel, "subNetMaskLBPanel");
            this.subNetMaskLBPanel.Controls.Add(this.subNetMaskLB);
            this.subNetMaskLBPanel.Name = "subNetMaskLBPanel";
            // subNetMaskLB
            resources.ApplyResources(this.subNetMaskLB, "subNetMaskLB");
            this.subNetMaskLB.Name = "subNetMaskLB";
            // gatewayLBPanel
            resources.ApplyResources(this.gatewayLBPanel, "gatewayLBPanel");
            this.gatewayLBPanel.Controls.Add(this.gatewayLB);
            this.gatewayLBPanel.Name = "gatewayLBPanel";
            // gatewayLB
            resources.ApplyResources(this.gatewayLB, "gatewayLB");
            this.gatewayLB.Name = "gatewayLB";
            // gatewayTBPanel
            resources.ApplyResources(this.gatewayTBPanel, "gatewayTBPanel");
            this.gatewayTBPanel.Controls.Add(this.gatewayTB);
            this.gatewayTBPanel.Name = "gatewayTBPanel";
            // gatewayTB
            resources.ApplyResources(this.gatewayTB, "gatewayTB");
            this.gatewayTB.Name = "gatewayTB";
            // subNetMaskTBPanel
            resources.ApplyResources(this.subNetMaskTBPanel, "subNetMaskTBPanel");
            this.subNetMaskTBPanel.Controls.Add(this.subNetMaskTB);
            this.subNetMaskTBPanel.Name = "subNetMaskTBPanel";
            // subNetMaskTB
            resources.ApplyResources(this.subNetMaskTB, "subNetMaskTB");
            this.subNetMaskTB.Name = "subNetMaskTB";
            // ipAddressTBPanel
            resources.ApplyResources(this.ipAddressTBPanel, "ipAddressTBPanel");
            this.ipAddressTBPanel.Controls.Add(this.ipAddressTB);
            this.ipAddressTBPanel.Name = "ipAddressTBPanel";
            // ipAddressTB
            resources.ApplyResources(this.ipAddressTB, "ipAddressTB");
            this.ipAddressTB.Name = "ipAddressTB";
            // macAddressTBPanel
            resources.ApplyResources(this.macAddressTBPanel, "macAddressTBPanel");
            this.macAddressTBPanel.Controls.Add(this.macAddressTB);
            this.macAddressTBPanel.Name = "macAddressTBPanel";
            // macAddressTB
            resources.ApplyResources(this.macAddressTB, "macAddressTB");
            this.macAddressTB.Name = "macAddressTB";
            this.macAddressTB.ReadOnly = true;
            // ETHAPageControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ETHAPageControl";
            this.centerTLP.ResumeLayout(false);
            this.macAddressLBPanel.ResumeLayout(false);
            this.macAddressLBPanel.PerformLayout();
            this.ipAddressLBPanel.ResumeLayout(false);
            this.ipAddressLBPanel.PerformLayout();
            this.subNetMaskLBPanel.ResumeLayout(false);
            this.subNetMaskLBPanel.PerformLayout();
            this.gatewayLBPanel.ResumeLayout(false);
            this.gatewayLBPanel.PerformLayout();
            this.gatewayTBPanel.ResumeLayout(false);
            this.gatewayTBPanel.PerformLayout();
            this.subNetMaskTBPanel.ResumeLayout(false);
            this.subNetMaskTBPanel.PerformLayout();
            this.ipAddressTBPanel.ResumeLayout(false);
            this.ipAddressTBPanel.PerformLayout();
            this.macAddressTBPanel.ResumeLayout(false);
            this.macAddressTBPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
