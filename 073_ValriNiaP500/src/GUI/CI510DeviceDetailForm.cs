/*
 * Shows one device's details in a fixed-size form: a tree on one side picks which of three panels
 * (info, config, manage) fills the other side and which section of it is scrolled into view. On
 * Load, RenderUI pushes the form onto GUIStack and hands the device JToken from Tag to all three
 * panels before they render. On FormClosing, CloseUI pops the form and closes the panels. The tree
 * node Names set in InitializeComponent are the keys the AfterSelect handler compares against, so
 * renaming a node there needs the same change in the handler.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    [AppUI(Name = "CI510DeviceDetailForm", Type = typeof(CI510DeviceDetailForm))]
    public class CI510DeviceDetailForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These four resources are filled through AppResource before the form loads, because
        /// RenderUI and the handlers use them without null checks.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        [AppResource("CI510DeviceInfoPanel")]
        public CI510DeviceInfoPanel DeviceInfo;

        [AppResource("CI510DeviceConfigPanel")]
        public CI510DeviceConfigPanel DeviceConfig;

        [AppResource("CI510DeviceManagePanel")]
        public CI510DeviceManagePanel DeviceManage;

        [AppResource]
        public IAppSession AppSession;

        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.Panel panel;

        public void RenderUI()
        {
            // The form is pushed here and popped in CloseUI, so it is on GUIStack for as long as
            // it is open.
            GUIStack.Push(this);

            // The caller must set Tag before the form loads; when Tag is not a JToken, the panels
            // keep whatever Tag they had and still render.
            JToken deviceJToken = this.Tag as JToken;

            if (deviceJToken != null)
            {
                // All three panels get the same JToken reference rather than copies.
                DeviceConfig.Tag = deviceJToken;
                DeviceInfo.Tag = deviceJToken;
                DeviceManage.Tag = deviceJToken;
            }

            // Fill makes whichever panel currently sits in `panel` take that whole area.
            DeviceConfig.Dock = DockStyle.Fill;
            DeviceInfo.Dock = DockStyle.Fill;
            DeviceManage.Dock = DockStyle.Fill;
            DeviceConfig.RenderUI();
            DeviceInfo.RenderUI();
            DeviceManage.RenderUI();

        }

        public void CloseUI()
        {

            // Pop removes whatever is on top, which is this form only if everything pushed after
            // it has already been popped.
            GUIStack.Pop();
            GUIStack = null;

            // The panels are closed after the pop, and then the fields are cleared so the form no
            // longer refers to them.
            DeviceConfig.CloseUI();
            DeviceInfo.CloseUI();
            DeviceManage.CloseUI();
            DeviceConfig = null;
            DeviceInfo = null;
            DeviceManage = null;
        }

        private System.ComponentModel.IContainer components = null;

        public CI510DeviceDetailForm()
        {
            InitializeComponent();
        }

        // 进入设备详细页面时
        private void DeviceDetailForm_Load(object sender, EventArgs e)
        {

            // Load fires before the form is first shown, so the panels are filled before they
            // become visible.
            RenderUI();
        }

        // 离开设备详细页面时
        private void DeviceDetailForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This runs for any close, whether the user starts it or code does.
            CloseUI();
        }


        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
           

            // Each root node leads to its panel's first section; for example, both "Device
            // information" and its child "PLC" show the info panel scrolled to the PLC section.
            TreeNode node = e.Node;
            string nodeName = node.Name;

            // 设备信息
            if (nodeName == "deviceInfoRootNode")
            {
              

                // The panel is swapped only when a different one is showing; Controls.Clear
                // removes controls without disposing them, so a panel taken out stays alive in its
                // field and can be added back later.
                if (!panel.Controls.Contains(DeviceInfo))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceInfo);
                }

                DeviceInfo.ScrollToPLCInfo();

            }
            else if (nodeName == "plcInfoNode")
            {
                

                if (!panel.Controls.Contains(DeviceInfo))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceInfo);
                }

                DeviceInfo.ScrollToPLCInfo();

            }
            else if (nodeName == "ethInfoNode")
            {
                

                if (!panel.Controls.Contains(DeviceInfo))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceInfo);
                }

                // The Ethernet leaf shows the same info panel, scrolled to its Ethernet section
                // instead.
                DeviceInfo.ScrollToETHInfo();

            }
            // 设备配置
            else if (nodeName == "deviceConfigRootNode")
            {
                

                // The configuration root and its "Language and time zone" child both land on the
                // language section.
                if (!panel.Controls.Contains(DeviceConfig))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceConfig);
                }

                DeviceConfig.ScrollToLanguage();

            }
            else if (nodeName == "languageConfigNode")
            {

                if (!panel.Controls.Contains(DeviceConfig))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceConfig);
                }

                DeviceConfig.ScrollToLanguage();

            }
            else if (nodeName == "displayConfigNode")
            {
                
                if (!panel.Controls.Contains(DeviceConfig))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceConfig);
                }

                DeviceConfig.ScrollToDisplay();

            }
            else if (nodeName == "networkCardConfigNode")
            {
               

                if (!panel.Controls.Contains(DeviceConfig))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceConfig);
                }

                DeviceConfig.ScrollToETHGroup();

            }
            else if (nodeName == "passwordConfigNode")
            {
                

                if (!panel.Controls.Contains(DeviceConfig))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceConfig);
                }

                DeviceConfig.ScrollToPassword();

            }
            else if (nodeName == "communicationParametersNode")
            {
               

                if (!panel.Controls.Contains(DeviceConfig))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceConfig);
                }

                DeviceConfig.ScrollToCommunicationParameters();

            }
            else if (nodeName == "iOConfigurationNode")
            {
                

                if (!panel.Controls.Contains(DeviceConfig))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceConfig);
                }
                // The IO form comes from AppSession as a bean; ReadOnly is set to true only when
                // the device's IsHost is false, and this handler never sets it back.
                var ioForm = AppSession.GetAppBean("IOConfigurationForm").GetValue<IOConfigurationForm>();
                JToken deviceJToken = this.Tag as JToken;
                if (deviceJToken != null)
                {
                    bool isHost = deviceJToken.Value<bool>("IsHost");
                    if (!isHost)
                    {
                        ioForm.ReadOnly = true;
                    }
                    // The IO form gets the same Tag as this form and is rendered before
                    // ShowDialog, which blocks this handler until the user closes the dialog.
                    ioForm.Tag = this.Tag;
                    ioForm.RenderUI();
                    ioForm.ShowDialog(this);
                }

                // Moving the selection to "Configuration" raises AfterSelect again for the root
                // node, which scrolls to language. It also lets a later click on IO fire again,
                // since reselecting the node already selected raises nothing. This line also runs
                // when Tag is not a JToken and no dialog opened.
                treeView.SelectedNode = node.Parent;
            }
            // 设备管理
            else if (nodeName == "deviceManageRootNode")
            {
              

                if (!panel.Controls.Contains(DeviceManage))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceManage);
                }

                // The management root and its "Activation" child both land on the activation
                // section.
                DeviceManage.ScrollToProductAct();

            }
            else if (nodeName == "productActNode")
            {
                

                if (!panel.Controls.Contains(DeviceManage))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceManage);
                }

                DeviceManage.ScrollToProductAct();

            }
            else if (nodeName == "firmwareUpdateNode")
            {
               

                if (!panel.Controls.Contains(DeviceManage))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceManage);
                }

                DeviceManage.ScrollToFirmwareUpdate();

            }
            else if (nodeName == "deviceResetNode")
            {
             

                if (!panel.Controls.Contains(DeviceManage))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceManage);
                }

                DeviceManage.ScrollToDeviceReset();

            }else if(nodeName== "deviceLogNode")
            {

                if (!panel.Controls.Contains(DeviceManage))
                {
                    panel.Controls.Clear();
                    panel.Controls.Add(DeviceManage);
                }

                // "deviceLogNode" is the last leaf; a node name matching no branch changes
                // nothing.
                DeviceManage.ScrollToDeviceLog();
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CI510DeviceDetailForm));
            this.treeView = new System.Windows.Forms.TreeView();
            this.panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // treeView
            // 
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.Name = "treeView";
            this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            new System.Windows.Forms.TreeNode("Device information", new System.Windows.Forms.TreeNode[] { new System.Windows.Forms.TreeNode("PLC") { Name = "plcInfoNode" }, new System.Windows.Forms.TreeNode("Ethernet") { Name = "ethInfoNode" } }) { Name = "deviceInfoRootNode" },
            new System.Windows.Forms.TreeNode("Configuration", new System.Windows.Forms.TreeNode[] { new System.Windows.Forms.TreeNode("Language and time zone") { Name = "languageConfigNode" }, new System.Windows.Forms.TreeNode("Display") { Name = "displayConfigNode" }, new System.Windows.Forms.TreeNode("Network ports") { Name = "networkCardConfigNode" }, new System.Windows.Forms.TreeNode("Password") { Name = "passwordConfigNode" }, new System.Windows.Forms.TreeNode("Modbus") { Name = "communicationParametersNode" }, new System.Windows.Forms.TreeNode("IO") { Name = "iOConfigurationNode" } }) { Name = "deviceConfigRootNode" },
            new System.Windows.Forms.TreeNode("Management", new System.Windows.Forms.TreeNode[] { new System.Windows.Forms.TreeNode("Activation") { Name = "productActNode" }, new System.Windows.Forms.TreeNode("Firmware") { Name = "firmwareUpdateNode" }, new System.Windows.Forms.TreeNode("Reset and restart") { Name = "deviceResetNode" }, new System.Windows.Forms.TreeNode("Log") { Name = "deviceLogNode" } }) { Name = "deviceManageRootNode" }});
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // CI510DeviceDetailForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel);
            this.Controls.Add(this.treeView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "CI510DeviceDetailForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DeviceDetailForm_FormClosing);
            this.Load += new System.EventHandler(this.DeviceDetailForm_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
