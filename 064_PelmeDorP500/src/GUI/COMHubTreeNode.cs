/*
 * Builds the serial-port hub node in the tree, under a resource whose Tag JToken carries an "Id".
 * RenderUI fetches every port of that resource. It adds one toggle menu item per port to the
 * context menu and one child COMTreeNode for each port already enabled. Toggling a port's menu
 * item calls back into COMEnableChanged, which rebuilds the child nodes from a server query for
 * enabled ports only and re-renders the shared page control. CloseUI releases the page control,
 * the menu items and the injected services, so no other method can be used afterwards.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using PelmeDor;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "COMHubTreeNode", Type = typeof(COMHubTreeNode))]
    public class COMHubTreeNode : TRTreeNode, IAppUI
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// app会话实例
        /// </summary>
        [AppResource]
        public Mimevan.Tools.App.Local.IAppSession AppSession;
        /// <summary>
        /// 事件服务客户端实例
        /// </summary>
		[AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;
        /// <summary>
        /// 串行端口视图控件
        /// </summary>
        [AppResource("COMListBrowsePageControl")]
        public COMListBrowsePageControl PageControl;

        /// <summary>
        /// Context-menu entry whose drop-down holds one COMToolStripMenuItem per port; RenderUI
        /// fills it and CloseUI walks it to release each item.
        /// </summary>
        private ToolStripMenuItem EnableCOMButton;

        /// <summary>
        /// 构造方法
        /// </summary>
        public COMHubTreeNode()
        {
            string txt = LanguageHelper.Translate("${P500.CPU.GUI.COM.HubName}");
            string txt_EnableCOMButton = LanguageHelper.Translate("${P500.CPU.GUI.COM.Enable}");
            this.Name = "COMHubNode";
            this.IsFolder = false;
            this.ImageKey = "COM";
            this.SelectedImageKey = "COM";
            this.CollapseImageKey = "COM";
            this.ExpandImageKey = "COM";
            this.Text = txt;
            // The hub's context menu is created here and holds only the enable entry, with port
            // items added later as its drop-down children.
            this.ContextMenuStrip = new ContextMenuStrip();

            this.EnableCOMButton = new ToolStripMenuItem();
            this.EnableCOMButton.Text = txt_EnableCOMButton;

            this.ContextMenuStrip.Items.Add(this.EnableCOMButton);
        }

        #region 树节点方法
        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            // Nothing is rendered unless the Tag is a JToken; its "Id" selects which resource's
            // ports are requested.
            JToken node = this.Tag as JToken;
            if (node != null)
            {
                string resourceId = node.Value<string>("Id");
                log.Debug("调用数据库模块获取串行端口列表");
                JArray portJArray = null;
                ServerClient
                    .CreateRequest("/COM/GetPortList", resourceId)
                    .Success(portListObject =>
                    {
                        log.Debug("数据库模块成功获取串行端口列表");
                        portJArray = portListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取串行端口列表");
                    })
                    .Request();

                // portJArray is read right after Request() returns, so ports are listed only if
                // the Success callback has already stored an array by then; after an error it
                // stays null and neither menu items nor child nodes are added.
                if (portJArray != null && portJArray.Count > 0)
                {
                    foreach (JToken port in portJArray)
                    {
                        // The menu item and the tree node for a port share the same JToken as Tag,
                        // so when the menu item flips "Enable" on it, that change is visible
                        // through the tree node's Tag as well.
                        COMToolStripMenuItem portmenu = AppSession.GetAppBean("COMToolStripMenuItem").GetValue<COMToolStripMenuItem>();
                        portmenu.Tag = port;
                        // Wiring the callback is what lets a toggle in the submenu rebuild this
                        // hub's children.
                        portmenu.OnUpdateEnable = this.COMEnableChanged;
                        portmenu.RenderUI();
                        this.EnableCOMButton.DropDownItems.Add(portmenu);

                        bool isUse = port.Value<bool>("Enable");
                        if (isUse)
                        {
                            //显示已启用的串行端口
                            COMTreeNode portTreeNode = AppSession.GetAppBean("COMTreeNode").GetValue<COMTreeNode>();
                            portTreeNode.Tag = port;
                            portTreeNode.RenderUI();
                            this.Nodes.Add(portTreeNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // Order matters: the page control is closed and detached first, then each drop-down
            // entry that is a COMToolStripMenuItem drops its callback into this node, then the
            // session and client are released; OnClick, RenderUI and FlushCOMNodeList all
            // dereference these fields afterwards.
            this.PageControl.CloseUI();
            this.PageControl = null;
            foreach (ToolStripMenuItem item in EnableCOMButton.DropDownItems)
            {
                COMToolStripMenuItem comMenuItem = item as COMToolStripMenuItem;
                if (comMenuItem != null)
                {
                    comMenuItem.CloseUI();
                }
            }
            this.AppSession = null;
            this.ServerClient = null;
        }

        public override void OnClick()
        {
            // The same PageControl instance is reused on every click: its Tag is reset to the
            // hub's JToken and it is re-rendered before being handed to the explorer; if the
            // explorer bean is null it is rendered but not shown.
            JToken node = this.Tag as JToken;
            if (node != null)
            {
                this.PageControl.Tag = node;
                this.PageControl.RenderUI();

                BaseTRExplorer trExplorer = AppSession.GetAppBean("BaseTRExplorer").GetValue<BaseTRExplorer>();
                trExplorer?.ShowControl(this.PageControl);
            }
        }

        #endregion 树节点方法

        /// <summary>
        /// 刷新串行端口节点列表
        /// </summary>
        public void FlushCOMNodeList()
        {
            log.Debug("刷新串行端口节点列表...");
            //清空顶级节点的所有子节点
            foreach (TreeNode cpuNode in this.Nodes)
            {
                COMTreeNode pageNode = cpuNode as COMTreeNode;
                if (pageNode != null)
                {
                    pageNode.CloseUI();
                }
            }
            this.Nodes.Clear();

            JToken node = this.Tag as JToken;
            if (node != null)
            {
                string resourceId = node.Value<string>("Id");
                log.Debug("调用数据库模块获取串行端口列表");
                JArray portJArray = null;
                // Unlike RenderUI, the request body asks only for ports with ParentId equal to
                // this resource and Enable true, so only enabled ports come back; the drop-down
                // menu items are left as they are and still list all ports.
                JToken getJToken = new JObject();
                getJToken["ParentId"] = resourceId;
                getJToken["Enable"] = true;
                ServerClient
                    .CreateRequest("/COM/GetPortListByEnable", getJToken)
                    .Success(portListObject =>
                    {
                        log.Debug("数据库模块成功获取串行端口列表");
                        portJArray = portListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取串行端口列表");
                    })
                    .Request();

                if (portJArray != null && portJArray.Count > 0)
                {
                    foreach (JToken port in portJArray)
                    {
                        //显示已启用的串行端口
                        COMTreeNode portTreeNode = AppSession.GetAppBean("COMTreeNode").GetValue<COMTreeNode>();
                        portTreeNode.Tag = port;
                        portTreeNode.RenderUI();
                        this.Nodes.Add(portTreeNode);
                    }
                }
                // The hub is expanded after a refresh so the rebuilt children are visible, but
                // only when the Tag was a JToken.
                this.Expand();
            }

            log.Debug("刷新完成");
        }

        /// <summary>
        /// 串行端口启用状态更改
        /// </summary>
        private void COMEnableChanged()
        {
            // Example: a port whose Enable was false is clicked in the submenu; the menu item
            // sends Enable true and sets it on the shared JToken, then this method refetches the
            // enabled list, and the port appears as a new child before the page control is
            // re-rendered.
            FlushCOMNodeList();

            JToken node = this.Tag as JToken;
            if (node != null)
            {
                this.PageControl.Tag = node;
                this.PageControl.RenderUI();
            }
        }

    }
}
