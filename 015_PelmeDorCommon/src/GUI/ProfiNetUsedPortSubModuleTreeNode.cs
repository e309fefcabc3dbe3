/*
 * Tree node for one port submodule that the hub classes as neither virtual nor fixed; its JSON
 * token sits in Tag. RenderUI captions the node as GSDName_PositionName and adds Edit and Delete
 * menu items. A click shows the injected browse page for the module, and a double click or Edit
 * opens the update form, then refetches the module by Id to refresh Tag and caption. Delete asks
 * the server to remove the module and then has the parent hub rebuild its children, while
 * ShieldEvent blocks these actions during rendering or another action.
 */
using System;
using System.Collections.Generic;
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
    /// PROFINET端口使用子模块的GUI类
    /// </summary>
    [AppUI(Name = "ProfiNetUsedPortSubModuleTreeNode", Type = typeof(ProfiNetUsedPortSubModuleTreeNode))]
    public class ProfiNetUsedPortSubModuleTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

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
            this.ShieldEvent = true;
            JToken moduleJToken = this.Tag as JToken;
            if (moduleJToken == null) { this.ShieldEvent = false; return; }
            // Caption example: GSDName "A" and PositionName "3" give "A_3". A null part adds
            // nothing, so a missing GSDName gives "_3".
            string gsdName = moduleJToken.Value<string>("GSDName");
            string positionName = moduleJToken.Value<string>("PositionName");
            StringBuilder text = new StringBuilder(gsdName);
            text.Append("_");
            text.Append(positionName);
            this.Text = text.ToString();

            string editContextMenuText = this.LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.Button.Edit}");
            string deleteContextMenuText = this.LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Delete}");
            // The menu is rebuilt on each render and holds Edit, then Delete.
            this.ContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem editMenuItem = new ToolStripMenuItem();
            editMenuItem.Text = editContextMenuText;
            editMenuItem.Click += this.EditButton_Click;
            ToolStripMenuItem deleteMenuItem = new ToolStripMenuItem();
            deleteMenuItem.Text = deleteContextMenuText;
            deleteMenuItem.Click += this.DeleteButton_Click;
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editMenuItem, deleteMenuItem});
            this.ShieldEvent = false;
        }

        /// <summary>
        /// Closes and releases the injected browse page, then drops the other injected services.
        /// </summary>
        public void CloseUI()
        {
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
            // The page is shown only when the session returns an explorer; the flag is cleared on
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
        /// <summary>
        /// 鼠标双击操作
        /// </summary>
        public override void OnDoubleClick()
        {
            EditPortSubModule();
        }
        public ProfiNetUsedPortSubModuleTreeNode() : base()
        {
            // The default caption holds until RenderUI replaces it. All four image keys are the
            // same, so the icon stays fixed.
            this.IsFolder = false;

            this.ExpandImageKey = "ProfiNetPortSubModule";
            this.CollapseImageKey = "ProfiNetPortSubModule";
            this.ImageKey = "ProfiNetPortSubModule";
            this.SelectedImageKey = "ProfiNetPortSubModule";

            this.Name = "ProfiNetUsedPortSubModuleTreeNode";
            this.Text = "ProfiNet PortSubmodule";
        }

        /// <summary>
        /// 编辑PROFINET端口子模块
        /// </summary>
        private void EditPortSubModule()
        {
            // The update form is shown modally and its result is not checked; the module is
            // refetched by Id afterwards in every case, so the caption follows what the server
            // holds. If the fetch fails, the old Tag and caption stay and an error is logged.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken moduleJToken = this.Tag as JToken;
                if (moduleJToken == null) { this.ShieldEvent = false; return; }
                string moduleId = moduleJToken.Value<string>("Id");
                ProfiNetPortSubModuleUpdatePageForm profiNetPortSubModuleUpdatePageForm = this.AppSession.GetAppBean("ProfiNetPortSubModuleUpdatePageForm").GetValue<ProfiNetPortSubModuleUpdatePageForm>();
                profiNetPortSubModuleUpdatePageForm.Tag = moduleJToken;
                profiNetPortSubModuleUpdatePageForm.ShowDialog(this.GUIStack.Peek());
                log.Debug("调用业务模块获取PROFINET端口子模块");
                JToken moduleJToken1 = null;
                // The result is read right after Request() returns, so a failed or non-JToken
                // reply leaves moduleJToken1 null.
                this.ServerClient.CreateRequest("/Business/ProfiNet/Port/Sub/GetModule", moduleId).Success((object moduleObject1) =>
                {
                    log.Debug("业务模块成功获取PROFINET端口子模块");
                    moduleJToken1 = moduleObject1 as JToken;
                }).Error((Exception ex) => {
                    log.Error(ex, "业务模块未能成功获取PROFINET端口子模块");
                }).Request();
                if (moduleJToken1 == null)
                {
                    log.Error("无法获取PROFINET端口子模块");
                }
                else
                {
                    this.Tag = null;
                    // The fresh token replaces Tag, so later clicks, edits and deletes use the
                    // updated data.
                    this.Tag = moduleJToken1;
                    string gsdName = moduleJToken1.Value<string>("GSDName");
                    string positionName = moduleJToken1.Value<string>("PositionName");
                    StringBuilder text = new StringBuilder(gsdName);
                    text.Append("_");
                    text.Append(positionName);
                    this.Text = text.ToString();
                }
                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// 编辑按钮按下回调函数
        /// </summary>
        private void EditButton_Click(object sender, EventArgs e)
        {
            this.EditPortSubModule();
        }

        /// <summary>
        /// 删除按钮按下回调函数
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // The outcome of the delete request is only logged. The parent hub is refreshed either
            // way, so the tree shows whatever list the server then returns.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken moduleJToken = this.Tag as JToken;
                if (moduleJToken == null) { this.ShieldEvent = false; return; }
                string moduleId = moduleJToken.Value<string>("Id");
                log.Debug("调用业务模块删除PROFINET端口子模块");
                this.ServerClient.CreateRequest("/Business/ProfiNet/Port/Sub/DeleteModule", moduleId).Success((object _) =>
                {
                    log.Debug("业务模块成功删除PROFINET端口子模块");
                }).Error((Exception ex) => {
                    log.Error(ex, "业务模块未能成功删除PROFINET端口子模块");
                }).Request();
                // Refreshing the hub closes and removes every IAppUI child, this node included.
                // After that call this node holds no injected services and is out of the tree, and
                // only the flag reset follows.
                TreeNode parentTreeNode = this.Parent;
                if (parentTreeNode != null)
                {
                    if(parentTreeNode is IProfiNetPortSubModuleHubTreeNode)
                    {
                        IProfiNetPortSubModuleHubTreeNode profiNetPortSubModuleHubTreeNode = parentTreeNode as IProfiNetPortSubModuleHubTreeNode;
                        if (profiNetPortSubModuleHubTreeNode != null)
                        {
                            profiNetPortSubModuleHubTreeNode.RefreshPortSubModuleList();
                        }
                    }
                }
                this.ShieldEvent = false;
            }
        }
    }
}
