/*
 * Tree node that groups the submodules of one PROFINET port and builds its children from the
 * server. RenderUI sets the translated caption and an Add context menu, then fetches the module
 * list for the port Id held in Tag. It creates one child per entry (virtual, fixed or used), each
 * taken from the application session, given its JSON as Tag and rendered before it is added. A
 * click shows the injected list page for the port in the explorer. A double click or the Add menu
 * opens the add form in a loop that rebuilds the children after every pass, and the ShieldEvent
 * flag keeps these actions from starting while rendering or while another action runs.
 */
using System;

using System.Data;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// PROFINET端口子模块中心针的GUI类
    /// </summary>
    [AppUI(Name = "ProfiNetPortSubModuleHubTreeNode", Type = typeof(ProfiNetPortSubModuleHubTreeNode))]
    public class ProfiNetPortSubModuleHubTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, IProfiNetPortSubModuleHubTreeNode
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
        /// PROFINET端口子模块列表浏览页面控件
        /// </summary>
        [AppResource("ProfiNetPortSubModuleListBrowsePageControl")]
        public ProfiNetPortSubModuleListBrowsePageControl PageControl;
        /// <summary>
        /// 屏蔽事件的标志
        /// </summary>
        private bool ShieldEvent;
        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            // The flag is set first so that clicks arriving while the node is being built do
            // nothing. Every return path below clears it again; otherwise the node would ignore
            // all later clicks.
            this.ShieldEvent = true;
            JToken portJToken = this.Tag as JToken;
            if (portJToken == null) { this.ShieldEvent = false; return; }
            string portId = portJToken.Value<string>("Id");
            string hubText = this.LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.Hub.Name}");
            string addContextMenuText = this.LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.Button.Add}");
            this.Text = hubText;
            // A new menu is built on each render, holding the single Add item wired to
            // AddButton_Click.
            this.ContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem addMenuItem = new ToolStripMenuItem();
            addMenuItem.Text = addContextMenuText;
            addMenuItem.Click += this.AddButton_Click;
            this.ContextMenuStrip.Items.Add(addMenuItem);
            log.Debug("调用业务模块获取PROFINET端口子模块列表");
            JArray moduleJArray = null;
            // The port Id is the request argument, and the list is read right after Request()
            // returns. A failed or non-array reply leaves moduleJArray null and the hub without
            // children.
            this.ServerClient.CreateRequest("/Business/ProfiNet/Port/Sub/GetModuleList", portId).Success((object moduleListObject) =>
            {
                log.Debug("业务模块成功获取PROFINET端口子模块列表");
                moduleJArray = moduleListObject as JArray;
            }).Error((Exception ex) => {
                log.Error(ex, "业务模块未能成功获取PROFINET端口子模块列表");
            }).Request();
            if (moduleJArray == null) { this.ShieldEvent = false; return; }
            if (moduleJArray.Count < 1) { this.ShieldEvent = false; return; }
            // Unlike RefreshPortSubModuleList, this loop adds to the existing children without
            // closing or clearing them first.
            foreach (JToken moduleJToken in moduleJArray)
            {
                bool isVirtual = moduleJToken.Value<bool>("IsVirtual");
                bool isFixed = moduleJToken.Value<bool>("IsFixed");
                // IsVirtual takes precedence over IsFixed, so an entry with both set to true
                // becomes a virtual node. IsVirtual false with IsFixed true gives a fixed node,
                // and both false gives a used node.
                if (isVirtual)
                {
                    // Each child is fetched from the session by name and receives its own module
                    // token as Tag. It renders before it joins the tree, so its caption is ready
                    // when it first appears.
                    ProfiNetVirtualPortSubModuleTreeNode profiNetVirtualPortSubModuleTreeNode = this.AppSession.GetAppBean("ProfiNetVirtualPortSubModuleTreeNode").GetValue<ProfiNetVirtualPortSubModuleTreeNode>();
                    profiNetVirtualPortSubModuleTreeNode.Tag = moduleJToken;
                    profiNetVirtualPortSubModuleTreeNode.RenderUI();
                    this.Nodes.Add(profiNetVirtualPortSubModuleTreeNode);
                }
                else
                {
                    if (isFixed)
                    {
                        ProfiNetFixedPortSubModuleTreeNode profiNetFixedPortSubModuleTreeNode = this.AppSession.GetAppBean("ProfiNetFixedPortSubModuleTreeNode").GetValue<ProfiNetFixedPortSubModuleTreeNode>();
                        profiNetFixedPortSubModuleTreeNode.Tag = moduleJToken;
                        profiNetFixedPortSubModuleTreeNode.RenderUI();
                        this.Nodes.Add(profiNetFixedPortSubModuleTreeNode);
                    }
                    else
                    {
                        ProfiNetUsedPortSubModuleTreeNode profiNetUsedPortSubModuleTreeNode = this.AppSession.GetAppBean("ProfiNetUsedPortSubModuleTreeNode").GetValue<ProfiNetUsedPortSubModuleTreeNode>();
                        profiNetUsedPortSubModuleTreeNode.Tag = moduleJToken;
                        profiNetUsedPortSubModuleTreeNode.RenderUI();
                        this.Nodes.Add(profiNetUsedPortSubModuleTreeNode);
                    }
                }
            }
            // Reached only when at least one child was added.
            this.Expand();
            this.ShieldEvent = false;
        }
        

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // Each child that implements IAppUI is closed before the collection is cleared, so the
            // children drop their own references first. Then this node drops its injected
            // services.
            if(this.Nodes != null)
            {
                if(this.Nodes.Count>0)
                {
                    foreach(TreeNode node in Nodes)
                    {
                        if (node is IAppUI)
                        {
                            IAppUI appUI = (node as IAppUI);
                            if (appUI != null)
                            {
                                appUI.CloseUI();
                            }
                        }
                    }
                    this.Nodes.Clear();
                }
            }
            this.GUIStack = null;
            this.LanguageHelper = null;
            this.ServerClient = null;
            this.AppSession = null;
        }
        /// <summary>
        /// 鼠标单击操作
        /// </summary>
        public override void OnClick()
        {
            // The list page is shown only when ShieldEvent is clear; the same guard applies to the
            // double-click action.
            this.BrowsePortSubModuleList();
        }
        /// <summary>
        /// 鼠标双击操作
        /// </summary>
        public override void OnDoubleClick()
        {
            this.AddPortSubModule();
        }
        /// <summary>
        /// 刷新PROFINET端口子模块列表
        /// </summary>
        public void RefreshPortSubModuleList()
        {
            // Rebuilds the children from scratch: existing children are closed and removed, then
            // the same fetch and classification as RenderUI runs. It does not touch ShieldEvent,
            // so it also works when AddPortSubModule calls it with the flag set, or when a child's
            // delete handler calls it through the hub interface.
            if (this.Nodes != null)
            {
                if (this.Nodes.Count > 0)
                {
                    foreach (TreeNode node in this.Nodes)
                    {
                        if (node is IAppUI)
                        {
                            IAppUI appUI = (node as IAppUI);
                            if (appUI != null)
                            {
                                appUI.CloseUI();
                            }
                        }
                    }
                    this.Nodes.Clear();
                }
            }
            JToken portJToken = this.Tag as JToken;
            if (portJToken == null) return;
            string portId = portJToken.Value<string>("Id");
            log.Debug("调用业务模块获取PROFINET端口子模块列表");
            JArray moduleJArray = null;
            this.ServerClient.CreateRequest("/Business/ProfiNet/Port/Sub/GetModuleList", portId).Success((object moduleListObject) =>
            {
                log.Debug("业务模块成功获取PROFINET端口子模块列表");
                moduleJArray = moduleListObject as JArray;
            }).Error((Exception ex) => {
                log.Error(ex, "业务模块未能成功获取PROFINET端口子模块列表");
            }).Request();
            // A failed fetch leaves the hub empty, because the old children were already removed
            // above.
            if (moduleJArray == null) return;
            if (moduleJArray.Count < 1) return;
            foreach (JToken moduleJToken in moduleJArray)
            {
                bool isVirtual = moduleJToken.Value<bool>("IsVirtual");
                bool isFixed = moduleJToken.Value<bool>("IsFixed");
                if (isVirtual)
                {
                    ProfiNetVirtualPortSubModuleTreeNode profiNetVirtualPortSubModuleTreeNode = this.AppSession.GetAppBean("ProfiNetVirtualPortSubModuleTreeNode").GetValue<ProfiNetVirtualPortSubModuleTreeNode>();
                    profiNetVirtualPortSubModuleTreeNode.Tag = moduleJToken;
                    profiNetVirtualPortSubModuleTreeNode.RenderUI();
                    this.Nodes.Add(profiNetVirtualPortSubModuleTreeNode);
                }
                else
                {
                    if (isFixed)
                    {
                        ProfiNetFixedPortSubModuleTreeNode profiNetFixedPortSubModuleTreeNode = this.AppSession.GetAppBean("ProfiNetFixedPortSubModuleTreeNode").GetValue<ProfiNetFixedPortSubModuleTreeNode>();
                        profiNetFixedPortSubModuleTreeNode.Tag = moduleJToken;
                        profiNetFixedPortSubModuleTreeNode.RenderUI();
                        this.Nodes.Add(profiNetFixedPortSubModuleTreeNode);
                    }
                    else
                    {
                        ProfiNetUsedPortSubModuleTreeNode profiNetUsedPortSubModuleTreeNode = this.AppSession.GetAppBean("ProfiNetUsedPortSubModuleTreeNode").GetValue<ProfiNetUsedPortSubModuleTreeNode>();
                        profiNetUsedPortSubModuleTreeNode.Tag = moduleJToken;
                        profiNetUsedPortSubModuleTreeNode.RenderUI();
                        this.Nodes.Add(profiNetUsedPortSubModuleTreeNode);
                    }
                }
            }
            this.Expand();
        }
        /// <summary>
        /// The default name and caption hold until RenderUI replaces the caption. All four image
        /// keys are the same, so the icon does not change when the node is expanded or selected.
        /// </summary>
        public ProfiNetPortSubModuleHubTreeNode() : base()
        {
            this.Name = "ProfiNetPortSubModuleHubTreeNode";
            this.Text = "ProfiNet Port Sub Module Hub";
            this.IsFolder = false;
            this.ImageKey = "ProfiNetPortSubModuleHub";
            this.CollapseImageKey = "ProfiNetPortSubModuleHub";
            this.ExpandImageKey = "ProfiNetPortSubModuleHub";
            this.SelectedImageKey = "ProfiNetPortSubModuleHub";
        }
        /// <summary>
        /// 浏览PROFINET端口子模块列表
        /// </summary>
        private void BrowsePortSubModuleList()
        {
            // The injected list page is reused: its Tag is pointed at this port and it re-renders.
            // The explorer from the session then shows it filling the available area.
            if(!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken portJToken = this.Tag as JToken;
                if (portJToken == null) { this.ShieldEvent = false; return; }
                this.PageControl.Tag = portJToken;
                this.PageControl.RenderUI();
                this.PageControl.Dock = DockStyle.Fill;
                BaseTRExplorer trExplorer = this.AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                trExplorer.ShowControl(this.PageControl);
                this.ShieldEvent = false;
            }
        }
        /// <summary>
        /// 添加PROFINET端口子模块
        /// </summary>
        private void AddPortSubModule()
        {
            // The add form is rendered once and then shown again for as long as it returns Yes.
            // After each close, including the last, the children are rebuilt between BeginUpdate
            // and EndUpdate, so the tree redraws once per pass. Any other result ends the loop,
            // and the form is then closed and disposed.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken portJToken = this.Tag as JToken;
                if (portJToken == null) { this.ShieldEvent = false; return; }
                // The form on top of the GUI stack becomes the owner of the add dialog.
                Control parentForm = this.GUIStack.Peek();
                DialogResult dialogResult = DialogResult.Yes;
                ProfiNetPortSubModuleAddPageForm profiNetPortSubModuleAddPageForm = this.AppSession.GetAppBean("ProfiNetPortSubModuleAddPageForm").GetValue<ProfiNetPortSubModuleAddPageForm>();
                profiNetPortSubModuleAddPageForm.Tag = portJToken;
                profiNetPortSubModuleAddPageForm.RenderUI();
                do
                {
                    dialogResult = profiNetPortSubModuleAddPageForm.ShowDialog(parentForm);
                    // TreeView is null when the node is not in a tree; in that case the rebuild
                    // runs without suspending drawing.
                    TreeView treeView = this.TreeView;
                    if (treeView != null) treeView.BeginUpdate();
                    this.RefreshPortSubModuleList();
                    if (treeView != null) treeView.EndUpdate();
                }
                while (dialogResult == DialogResult.Yes);
                // Cleanup happens only after the loop ends, so one form instance serves every
                // pass.
                profiNetPortSubModuleAddPageForm.CloseUI();
                profiNetPortSubModuleAddPageForm.Dispose();
                this.ShieldEvent = false;
            }
        }
        /// <summary>
        /// 添加按钮按下回调函数
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            // Takes the same path as a double click, including the ShieldEvent guard.
            this.AddPortSubModule();
        }
    }
}
