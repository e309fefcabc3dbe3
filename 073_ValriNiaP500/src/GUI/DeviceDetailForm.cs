/*
 * Device detail window that pairs a section tree with a content panel showing one of three shared
 * views: device information, configuration or management. Loading the form runs RenderUI, which
 * pushes the form onto GUIStack and passes the JSON device record from Tag to all three views;
 * closing it runs CloseUI, which pops the stack, closes the views and drops them. RenderUI itself
 * adds no view to the content panel; that happens only in treeView_AfterSelect, which swaps in the
 * matching view and scrolls it to the chosen section.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    [AppUI(Name = "DeviceDetailForm", Type = typeof(DeviceDetailForm))]
    public partial class DeviceDetailForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Stack the form pushes itself onto while open and pops in CloseUI; it must be set before
        /// the form loads, since RenderUI calls Push on it straight away.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// The three views below are shown one at a time in panel; each gets the same device record
        /// as Tag and is docked to fill in RenderUI.
        /// </summary>
        [AppResource("DeviceInfoPanel")]
        public DeviceInfoPanel DeviceInfo;

        [AppResource("DeviceConfigPanel")]
        public DeviceConfigPanel DeviceConfig;

        [AppResource("DeviceManagePanel")]
        public DeviceManagePanel DeviceManage;

        public DeviceDetailForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rendering starts at Load, so Tag must hold the device record before the form is shown.
        /// </summary>
        private void DeviceDetailForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Teardown is tied to FormClosing, matching the push made at Load so one open leads to one
        /// pop.
        /// </summary>
        private void DeviceDetailForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        public void RenderUI()
        {
            // Pushed before the views render, matching the single Pop in CloseUI.
            GUIStack.Push(this);
            var deviceRef = Tag as JToken;
            // When Tag is not a JToken the views keep their previous Tags but are still docked and
            // rendered.
            if (deviceRef != null)
            {
                DeviceConfig.Tag = deviceRef;
                DeviceInfo.Tag = deviceRef;
                DeviceManage.Tag = deviceRef;
            }

            // Docking is set once here, so a view fills panel whenever treeView_AfterSelect adds
            // it later.
            DeviceConfig.Dock = DockStyle.Fill;
            DeviceInfo.Dock = DockStyle.Fill;
            DeviceManage.Dock = DockStyle.Fill;

            DeviceConfig.RenderUI();
            DeviceInfo.RenderUI();
            DeviceManage.RenderUI();
            
        }

        public void CloseUI()
        {
            // Pop runs before the field is cleared; afterwards a second RenderUI on this instance
            // would find GUIStack null.
            GUIStack.Pop();
            GUIStack = null;
            // Each view is closed before its reference is dropped, since the nulled fields could
            // no longer reach it.
            DeviceConfig.CloseUI();
            DeviceInfo.CloseUI();
            DeviceManage.CloseUI();
            DeviceConfig = null;
            DeviceInfo = null;
            DeviceManage = null;
        }

        /// <summary>
        /// Maps each node's Name, as set in the designer, to a view and a section, so node names
        /// there and case labels here must match.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode treeNode = e.Node;
            string nodeName = treeNode.Name;
            switch (nodeName)
            {
                // A root node scrolls to its first child's section, here the PLC block.
                case "deviceInfoRootNode"://设备信息
                    // The panel is cleared and refilled only when it doesn't already hold the
                    // target view, so moving between sections of one view only scrolls. Clear
                    // removes the old view without disposing it, which lets the shared views be
                    // added again later.
                    if(!this.panel.Controls.Contains(DeviceInfo))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceInfo);
                    }
                    DeviceInfo.ScrollToPLCInfo();
                    break;
                case "plcInfoNode"://PLC信息
                    if (!this.panel.Controls.Contains(DeviceInfo))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceInfo);
                    }
                    DeviceInfo.ScrollToPLCInfo();
                    break;
                case "ethInfoNode"://网络端口信息
                    if (!this.panel.Controls.Contains(DeviceInfo))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceInfo);
                    }
                    DeviceInfo.ScrollToETHInfo();
                    break;
                case "simInfoNode"://SIM卡信号
                    if (!this.panel.Controls.Contains(DeviceInfo))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceInfo);
                    }
                    DeviceInfo.ScrollToSIMCardInfo();
                    break;
                case "gpsInfoNode"://GPS信息
                    if (!this.panel.Controls.Contains(DeviceInfo))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceInfo);
                    }
                    DeviceInfo.ScrollToGPSInfo();
                    break;
                // The configuration root shows the language section, the same as its first child.
                case "deviceConfigRootNode"://设备配置
                    if (!this.panel.Controls.Contains(DeviceConfig))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceConfig);
                    }
                    DeviceConfig.ScrollToLanguage();
                    break;
                case "languageConfigNode"://语言设置
                    if (!this.panel.Controls.Contains(DeviceConfig))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceConfig);
                    }
                    DeviceConfig.ScrollToLanguage();
                    break;
                case "displayConfigNode"://显示配置
                    if (!this.panel.Controls.Contains(DeviceConfig))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceConfig);
                    }
                    DeviceConfig.ScrollToDisplay();
                    break;
                case "networkCardConfigNode"://网络端口配置
                    if (!this.panel.Controls.Contains(DeviceConfig))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceConfig);
                    }
                    DeviceConfig.ScrollToETHGroup();
                    break;
                case "passwordConfigNode"://密码配置
                    if (!this.panel.Controls.Contains(DeviceConfig))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceConfig);
                    }
                    DeviceConfig.ScrollToPassword();
                    break;
                case "databaseConfigNode"://数据库配置
                    if (!this.panel.Controls.Contains(DeviceConfig))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceConfig);
                    }
                    DeviceConfig.ScrollToDatabase();
                    break;
                // The management root scrolls to the VPN section, the same as its first child.
                case "deviceManageRootNode"://设备管理
                    if (!this.panel.Controls.Contains(DeviceManage))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceManage);
                    }
                    DeviceManage.ScrollToVPNAct();
                    break;
                case "vpnActNode"://VPN服务
                    if (!this.panel.Controls.Contains(DeviceManage))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceManage);
                    }
                    DeviceManage.ScrollToVPNAct();
                    break;
                case "productActNode"://产品授权
                    if (!this.panel.Controls.Contains(DeviceManage))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceManage);
                    }
                    DeviceManage.ScrollToProductAct();
                    break;
                case "firmwareUpdateNode"://固件升级
                    if (!this.panel.Controls.Contains(DeviceManage))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceManage);
                    }
                    DeviceManage.ScrollToFirmwareUpdate();
                    break;
                case "deviceResetNode"://设备重启
                    if (!this.panel.Controls.Contains(DeviceManage))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceManage);
                    }
                    DeviceManage.ScrollToDeviceReset();
                    break;
                case "deviceLogNode"://设备日志
                    if (!this.panel.Controls.Contains(DeviceManage))
                    {
                        this.panel.Controls.Clear();
                        this.panel.Controls.Add(DeviceManage);
                    }
                    DeviceManage.ScrollToDeviceLog();
                    break;
                // Any other name, including a node without a Name, leaves the panel unchanged.
                default:
                    break;
            }
        }


    }
}
