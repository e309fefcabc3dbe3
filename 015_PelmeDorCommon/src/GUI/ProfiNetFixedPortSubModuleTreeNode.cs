/*
 * A leaf tree node for a fixed port submodule. RenderUI builds its caption from the JToken in Tag,
 * and OnClick hands that same JToken to the injected browse page control, then shows the page in
 * the explorer that the app session supplies. The AppResource fields are filled from outside and
 * must be set before RenderUI or OnClick runs. CloseUI closes the page control and drops the
 * references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using System;
using System.Text;
using System.Windows.Forms;
using TorvoLin;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "ProfiNetFixedPortSubModuleTreeNode", Type = typeof(ProfiNetFixedPortSubModuleTreeNode))]
    public class ProfiNetFixedPortSubModuleTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("UserRole")]
        public int UserRole;

        [AppResource("ProfiNetPortSubModuleBrowsePageControl")]
        public ProfiNetPortSubModuleBrowsePageControl PageControl;

        /// <summary>
        /// Set while RenderUI or OnClick runs; OnClick does nothing while it is true, so the node
        /// cannot re-enter its own click handling during rendering.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// All four image keys are the same, so the icon does not change on expand, collapse or
        /// selection; the caption is a placeholder until RenderUI replaces it.
        /// </summary>
        public ProfiNetFixedPortSubModuleTreeNode()
        {
            this.IsFolder = false;
            this.ExpandImageKey = "ProfiNetPortSubModule";
            this.CollapseImageKey = "ProfiNetPortSubModule";
            this.ImageKey = "ProfiNetPortSubModule";
            this.SelectedImageKey = "ProfiNetPortSubModule";
            this.Name = "ProfiNetFixedPortSubModuleTreeNode";
            this.Text = "ProfiNet PortSubmodule";
        }

        public void RenderUI()
        {
            ShieldEvent = true;

            string fixedTitle = LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.Fixed}");

            // Without a JToken Tag the placeholder caption stays. Example: GSDName "DAP" and
            // PositionName "X1" give "DAP_X1", and for the developer role "DAP_X1(" plus the
            // translated fixed title plus ")"; a missing key yields an empty part, as in "_X1".
            if (this.Tag is JToken arg)
            {
                string gsdName = arg.Value<string>("GSDName");
                string positionName = arg.Value<string>("PositionName");

                StringBuilder nameStringBuilder = new StringBuilder(gsdName);
                nameStringBuilder.Append("_");
                nameStringBuilder.Append(positionName);

                if (UserRole == UserRoleEnum.Developer)
                {
                    nameStringBuilder.Append("(");
                    nameStringBuilder.Append(fixedTitle);
                    nameStringBuilder.Append(")");
                }

                this.Text = nameStringBuilder.ToString();
            }

            ShieldEvent = false;
        }

        public void CloseUI()
        {

            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }

            this.LanguageHelper = null;
            this.GUIStack = null;
            this.ServerClient = null;
            this.AppSession = null;
        }

        public override void OnClick()
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (this.Tag is JToken module)
                {
                    // If the explorer bean yields null the click is ignored, and the page
                    // control's Tag is replaced only once an explorer is available.
                    BaseTRExplorer baseTRExplorer = this.AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                    if (baseTRExplorer != null)
                    {
                        this.PageControl.Tag = module;
                        this.PageControl.RenderUI();

                        this.PageControl.Dock = DockStyle.Fill;
                        baseTRExplorer.ShowControl(this.PageControl);
                    }
                }

                ShieldEvent = false;
            }

        }
    }
}
