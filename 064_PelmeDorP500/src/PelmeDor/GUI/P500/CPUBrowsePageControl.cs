/*
 * Shows a controller's settings read-only. RenderUI takes the JToken stored in the control's Tag,
 * reads its Name, DeviceType, OPCUAEnable, OPCUAPort and Description values, and writes them into
 * text boxes whose layout and captions come from the form's resources. The host must supply
 * LanguageHelper and set Tag before calling RenderUI. CloseUI drops the helper, so RenderUI has to
 * run before CloseUI.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using NLog;
using TorvoLin;

namespace PelmeDor.GUI.P500
{
    /// <summary>
    /// 控制器配置浏览窗体
    /// </summary>
    [AppUI(Name = "CPUBrowsePageControl", Type = typeof(CPUBrowsePageControl))]
    public class CPUBrowsePageControl : UserControl, IAppUI , IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Filled through the AppResource attribute. RenderUI calls it before it looks at Tag, so
        /// it must be set even when there is no data to show.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        private IContainer components = null;

        private Label nameLB;
        private Label descLB;
        private RichTextBox descRTB;
        private Label deviceTypeLB;
        private TextBox deviceTypeTB;
        private Label opcuaPortLB;
        private TextBox opcuaPortTB;
        private Panel contentPanel;
        private TextBox nameTB;
        private Label opcuaEnableLB;
        private TextBox opcuaEnableTB;
        private TableLayoutPanel contentTLP;

        public CPUBrowsePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            // 语言处理
            string yesTr = LanguageHelper.Translate("${P500.CPU.GUI.Yes}");
            string noTr = LanguageHelper.Translate("${P500.CPU.GUI.No}");

            // 数据解析
            JToken deviceJToken = this.Tag as JToken;
            // A Tag that is not a JToken leaves every box with the text it already had.
            if (deviceJToken != null)
            {
                // 控制器设备名称
                string deviceName = deviceJToken.Value<string>("Name");

                // 控制器设备类型编码
                string deviceTypeCode = deviceJToken.Value<string>("DeviceType");

                // OPCUA开启状态
                bool opcEnable = deviceJToken.Value<bool>("OPCUAEnable");

                // OPCUA端口号
                string opcPort = deviceJToken.Value<string>("OPCUAPort");

                // 描述
                string desc = deviceJToken.Value<string>("Description");
                // The flag is shown as translated text: OPCUAEnable true shows the Yes
                // translation, and false shows No.
                string opcEnableText = noTr;
                if (opcEnable)
                {
                    opcEnableText = yesTr;
                }

                deviceTypeTB.Text = deviceTypeCode;
                nameTB.Text = deviceName;
                opcuaPortTB.Text = opcPort;
                opcuaEnableTB.Text = opcEnableText;
                descRTB.Text = desc;
            }
        }

        /// <summary>
        /// 清理UI
        /// </summary>
        public void CloseUI()
        {
            LanguageHelper = null;
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on explicit disposal, not when called with disposing
            // false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化界面组件
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CPUBrowsePageControl));
            this.nameLB = new Label();
            this.descLB = new Label();
            this.descRTB = new RichTextBox();
            this.deviceTypeLB = new Label();
            this.deviceTypeTB = new TextBox();
            this.opcuaPortLB = new Label();
            this.opcuaPortTB = new TextBox();
            this.contentPanel = new Panel();
            this.opcuaEnableTB = new TextBox();
            this.opcuaEnableLB = new Label();
            this.nameTB = new TextBox();
            this.contentTLP = new TableLayoutPanel();
            this.contentPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // descLB
            // 
            resources.ApplyResources(this.descLB, "descLB");
            this.descLB.Name = "descLB";
            // 
            // descRTB
            // 
            resources.ApplyResources(this.descRTB, "descRTB");
            this.descRTB.Name = "descRTB";
            this.descRTB.ReadOnly = true;
            // 
            // deviceTypeLB
            // 
            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
            // 
            // opcuaPortLB
            // 
            resources.ApplyResources(this.opcuaPortLB, "opcuaPortLB");
            this.opcuaPortLB.Name = "opcuaPortLB";
            // 
            // opcuaPortTB
            // 
            resources.ApplyResources(this.opcuaPortTB, "opcuaPortTB");
            this.opcuaPortTB.Name = "opcuaPortTB";
            this.opcuaPortTB.ReadOnly = true;
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.opcuaEnableTB);
            this.contentPanel.Controls.Add(this.opcuaEnableLB);
            this.contentPanel.Controls.Add(this.nameTB);
            this.contentPanel.Controls.Add(this.nameLB);
            this.contentPanel.Controls.Add(this.deviceTypeLB);
            this.contentPanel.Controls.Add(this.deviceTypeTB);
            this.contentPanel.Controls.Add(this.opcuaPortLB);
            this.contentPanel.Controls.Add(this.opcuaPortTB);
            this.contentPanel.Controls.Add(this.descLB);
            this.contentPanel.Controls.Add(this.descRTB);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // opcuaEnableTB
            // 
            resources.ApplyResources(this.opcuaEnableTB, "opcuaEnableTB");
            this.opcuaEnableTB.Name = "opcuaEnableTB";
            this.opcuaEnableTB.ReadOnly = true;
            // 
            // opcuaEnableLB
            // 
            resources.ApplyResources(this.opcuaEnableLB, "opcuaEnableLB");
            this.opcuaEnableLB.Name = "opcuaEnableLB";
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ReadOnly = true;
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.contentPanel, 0, 0);
            this.contentTLP.Name = "contentTLP";
            // 
            // CPUBrowsePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentTLP);
            this.Name = "CPUBrowsePageControl";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
