/*
 * Shows the read-only details of one fixed submodule and hosts a separate hub editing control in
 * its address area. RenderUI takes the submodule JSON from Tag, fills the name, position, serial
 * number and release boxes, and passes the same JSON to the hub control through its Tag before
 * rendering it. UpdateModule then hands the update to that hub control and returns its result, so
 * Tag must be set before RenderUI runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false), AppUI(Name = "ProfiNetFixedSubModule2UpdatePageControl", Type = typeof(ProfiNetFixedSubModule2UpdatePageControl))]
    public partial class ProfiNetFixedSubModule2UpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")] public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")] public IGUIStack GUIStack;
        /// <summary>
        /// Injected editing control that is placed inside addressPanel and gets this page's JSON
        /// through its Tag.
        /// </summary>
        [AppResource("ProfiNetVariableGroupHubEditPageControl")] public ProfiNetVariableGroupHubEditPageControl VariableGroupHubPageControl;

        public ProfiNetFixedSubModule2UpdatePageControl() : base()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            //从标签中获取FixedSubModule的JSON对象
            var fsi2Jtoken = Tag as JToken;
            // With no JSON in Tag the text boxes stay as they are, but the hub control below is
            // still rendered and added.
            if (fsi2Jtoken != null)
            {
                //准备需要显示的参数
                //数字签名
                string serialNumber = fsi2Jtoken.Value<string>("SerialNumber");
                //硬件版本
                string hardWareRelease = fsi2Jtoken.Value<string>("HardwareRelease");
                //软件版本
                string softwwareRelease = fsi2Jtoken.Value<string>("SoftwareRelease");
                //获取位置ID
                var positionId = fsi2Jtoken.Value<string>("PositionId");
                var positionName = fsi2Jtoken.Value<string>("PositionName");
                // Both position fields must be non-empty; otherwise nothing is shown and the hub
                // control keeps whatever Tag it had before.
                if (!string.IsNullOrEmpty(positionId) && !string.IsNullOrEmpty(positionName))
                {
                    //获取GSD名称
                    var name = fsi2Jtoken.Value<string>("GSDName");
                    //获取GSD说明
                    var info = fsi2Jtoken.Value<string>("GSDInfo");

                    //组合显示的参数并显示
                    //GUI名称
                    nameTB.Text = name;
                    positionTB.Text = positionName;
                    // The hub control reads the same submodule JSON, so its Tag is set here before
                    // its RenderUI call below.
                    VariableGroupHubPageControl.Tag = fsi2Jtoken;
                    //数字签名
                    this.serialNumberTB.Text = serialNumber;
                    //硬件版本
                    this.harewareRepleaseTB.Text = hardWareRelease;
                    //软件版本
                    this.softwwareReleaseTB.Text = softwwareRelease;
                    //GUI说明
                    infoRTB.Text = info;
                }
            }
            VariableGroupHubPageControl.RenderUI();
            // A zero margin together with Fill docking makes the hub control take the whole
            // address panel.
            Padding padding = new Padding();
            padding.All = 0;
            VariableGroupHubPageControl.Margin = padding;
            VariableGroupHubPageControl.Dock = DockStyle.Fill;
            this.addressPanel.Controls.Add(VariableGroupHubPageControl);
        }

        public void CloseUI()
        {
            LanguageHelper = null;
            GUIStack = null;
            // Only the three injected services are dropped; VariableGroupHubPageControl stays set,
            // so UpdateModule can still reach it.
            ServerClient = null;
        }

        public bool UpdateModule()
        {
             // The result is whatever UpdateHub reports; this page sends nothing itself.
             return VariableGroupHubPageControl.UpdateHub();
        }
    }
}
