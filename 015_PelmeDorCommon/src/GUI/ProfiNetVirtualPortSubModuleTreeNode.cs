/*
 * Tree node for a virtual port submodule whose JSON token sits in Tag. RenderUI builds the caption
 * from the module's Name and PositionName, and adds a translated virtual marker only for the
 * developer role. A click shows the injected browse page for the module in the explorer. The class
 * defines no context menu and no double-click handler, and ShieldEvent keeps clicks from acting
 * while the node renders or while a click is being handled.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// PROFINET端口虚拟子模块的GUI类
    /// </summary>
    [AppUI(Name = "ProfiNetVirtualPortSubModuleTreeNode", Type = typeof(ProfiNetVirtualPortSubModuleTreeNode))]
    public class ProfiNetVirtualPortSubModuleTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 应用程序会话模块
        /// </summary>
        [AppResource]
        public IAppSession AppSession;
        /// <summary>
        /// 服务器通信客户端模块
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 语言助手
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        /// <summary>
        /// GUI栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// 用户角色
        /// </summary>
        [AppResource("UserRole")]
        public int UserRole;

        /// <summary>
        /// PROFINET端口子模块浏览页面控件
        /// </summary>
        [AppResource("ProfiNetPortSubModuleBrowsePageControl")]
        public ProfiNetPortSubModuleBrowsePageControl PageControl;

        /// <summary>
        /// 屏蔽事件的标志
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            // The marker text is translated before the Tag check, so it is fetched even when the
            // method returns early.
            this.ShieldEvent = true;
            string virtualText = this.LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.Virtual}");
            JToken moduleJToken = this.Tag as JToken;
            if (moduleJToken == null) { this.ShieldEvent = false; return; }
            string name = moduleJToken.Value<string>("Name");
            string positionName = moduleJToken.Value<string>("PositionName");
            // Example: Name "P1" and PositionName "3" give "P1_3". When UserRole equals
            // UserRoleEnum.Developer, the caption becomes "P1_3(" plus the marker plus ")".
            StringBuilder text = new StringBuilder(name);
            text.Append("_");
            text.Append(positionName);
            if (this.UserRole == UserRoleEnum.Developer)
            {
                text.Append("(");
                text.Append(virtualText);
                text.Append(")");
            }
            this.Text = text.ToString();
            this.ShieldEvent = false;
        }
        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // Closes the browse page and drops it along with the other injected references.
            // UserRole is a plain value and is left as it is.
            if (this.PageControl != null)
            {
                this.PageControl.CloseUI();
                this.PageControl = null;
            }
            this.LanguageHelper = null;
            this.GUIStack = null;
            this.ServerClient = null;
            this.AppSession = null;
        }
        /// <summary>
        /// 鼠标单击操作
        /// </summary>
        public override void OnClick()
        {
            // Nothing is shown when the session returns no explorer, and the flag is cleared on
            // every path.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken moduleJToken = this.Tag as JToken;
                if (moduleJToken == null) { this.ShieldEvent = false; return; }
                BaseTRExplorer trExplorer = this.AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                if (trExplorer != null)
                {
                    this.PageControl.Tag = moduleJToken;
                    this.PageControl.RenderUI();
                    this.PageControl.Dock = DockStyle.Fill;
                    trExplorer.ShowControl(this.PageControl);
                }
                this.ShieldEvent = false;
            }
        }
        public ProfiNetVirtualPortSubModuleTreeNode() : base()
        {
            // The default caption holds until RenderUI replaces it, and one image key is used for
            // every state.
            this.IsFolder = false;

            this.ExpandImageKey = "ProfiNetPortSubModule";
            this.CollapseImageKey = "ProfiNetPortSubModule";
            this.ImageKey = "ProfiNetPortSubModule";
            this.SelectedImageKey = "ProfiNetPortSubModule";

            this.Name = "ProfiNetVirtualPortSubModuleTreeNode";
            this.Text = "ProfiNet PortSubmodule";
        }
    }
}
