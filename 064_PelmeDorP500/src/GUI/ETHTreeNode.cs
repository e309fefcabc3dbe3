/*
 * Tree node for the network-port hub of one parent, plus the empty base class shared by the
 * per-port child nodes. RenderUI fetches all ports of the parent and adds a menu item per port
 * under the "Enable" context entry; for each enabled port it also adds a 4G or WLAN child node.
 * FlushETHNodeList later rebuilds the children from the enabled-only list, either when a menu item
 * reports a change or after the edit dialog closes. Clicking the hub shows the shared browse page
 * in the explorer, and double-click or Edit opens the list editor. Nothing happens in these paths
 * until Tag holds a JToken whose "Id" is the parent id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App;
using System;
using System.Collections.Generic;
using PelmeDor;
using NLog;
using Newtonsoft.Json.Linq;
using static TorvoLin.Common.TATK.TATKConfiguration;
using Mimevan.Tools.UI;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "ETHHubTreeNode", Type = typeof(ETHHubTreeNode))]
    public class ETHHubTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        #region 类变量
        static private Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// The browse page shown when the hub is clicked. The hub sets the page's Tag to its own
        /// configuration before each render of it.
        /// </summary>
        [AppResource("ETHListBrowsePageControl")]
        public ETHListBrowsePageControl PageControl;

        /// <summary>
        /// Context-menu entry whose drop-down holds one item per port. Each item can report an
        /// enable change back through FlushETHNodeList.
        /// </summary>
        private ToolStripMenuItem EnableETHButton;

        #endregion 类变量

        #region IAppUIRender 成员

        /// <summary>
        /// Uses /ETH/GetPortList with the bare parent id, so disabled ports also get a menu item;
        /// only enabled ports become child nodes.
        /// </summary>
        public void RenderUI()
        {
            JToken nodeConfigurationJToken = this.Tag as JToken;
            if (nodeConfigurationJToken != null)
            {
                string parentId = nodeConfigurationJToken.Value<string>("Id");
                //调用数据库模块获取网络端口列表
                log.Debug("调用数据库模块获取网络端口列表");
                JArray portJArray = null;
                // As with the other requests here, the array is read after Request() returns. On
                // failure portJArray stays null and nothing is added.
                this.ServerClient.CreateRequest("/ETH/GetPortList", parentId)
                .Success((object portListObject) =>
                {
                    log.Debug("数据库模块成功获取网络端口列表");
                    portJArray = portListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取网络端口列表");
                })
                .Request();

                if (portJArray != null && portJArray.Count > 0)
                {
                    foreach (JToken portJToken in portJArray)
                    {
                        // Each menu item is resolved by bean name, then tagged with its port and
                        // given the flush callback before it renders.
                        ETHToolStripMenuItem portMenu = this.AppSession.GetAppBean("ETHToolStripMenuItem").GetValue<ETHToolStripMenuItem>();
                        portMenu.Tag = portJToken;
                        // OnUpdateEnable is the way a menu item triggers a rebuild of this hub's
                        // child nodes.
                        portMenu.OnUpdateEnable = this.FlushETHNodeList;
                        portMenu.RenderUI();
                        this.EnableETHButton.DropDownItems.Add(portMenu);
                        // 如果该网络端口没有启用则不创建树节点对象
                        bool enable = portJToken.Value<bool>("Enable");
                        
                        // 处理网络端口节点数据
                        if (enable)
                        {
                            // Any type name other than exactly "4G", including null, yields a WLAN
                            // node. For example, "4G" gives FourGETHTreeNode and "WiFi" gives
                            // WLANETHTreeNode.
                            string portTypeName = portJToken.Value<string>("PortTypeName");
                            // 如果是4G模组的网络端口，创建4G网络端口节点对象。
                            if (portTypeName == "4G")
                            {
                                FourGETHTreeNode node = this.AppSession.GetAppBean("FourGETHTreeNode").GetValue<FourGETHTreeNode>();
                                node.Tag = portJToken;
                                node.RenderUI();
                                this.Nodes.Add(node);
                            }
                            // 否则是WLAN模组的网络端口，创建WLAN网络端口节点对象。
                            else
                            {
                                WLANETHTreeNode node = this.AppSession.GetAppBean("WLANETHTreeNode").GetValue<WLANETHTreeNode>();
                                node.Tag = portJToken;
                                node.RenderUI();
                                this.Nodes.Add(node);
                            }
                        }
                    }
                }
            }
        }

        #endregion IAppUIRender 成员

        #region IAppUICloser 成员

        /// <summary>
        /// Closes every ETHTreeNode child, then the browse page, then each ETHToolStripMenuItem in
        /// the drop-down, and finally drops its own references. Drop-down items of other types are
        /// skipped by the null-conditional call.
        /// </summary>
        public void CloseUI()
        {
            foreach (TreeNode node in this.Nodes)
            {
                ETHTreeNode ethTreeNode = node as ETHTreeNode;
                if (ethTreeNode != null)
                {
                    ethTreeNode.CloseUI();
                }

            }
            this.PageControl.CloseUI();
            foreach (ToolStripItem item in this.EnableETHButton.DropDownItems)
                (item as ETHToolStripMenuItem)?.CloseUI();
            this.PageControl = null;
            this.AppSession = null;
            this.ServerClient = null;
        }

        #endregion IAppUICloser 成员

        /// <summary>
        /// Points the shared browse page at this hub's configuration and renders it, then asks the
        /// explorer bean to show the page. With no Tag, nothing happens.
        /// </summary>
        public override void OnClick()
        {
            JToken nodeConfigurationJToken = this.Tag as JToken;

            if (nodeConfigurationJToken != null)
            {
                this.PageControl.Tag = nodeConfigurationJToken;
                this.PageControl.RenderUI();

                BaseTRExplorer trExplorer = this.AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                if (trExplorer != null)
                {
                    trExplorer.ShowControl(this.PageControl);
                }
            }
        }

        public override void OnDoubleClick()
        {
            this.ShowEditPortList();
        }

        /// <summary>
        /// Display texts come from LanguageHelper keys. The same "ETH" image key is used for all
        /// four image states, so the icon stays the same when the node is selected or expanded.
        /// </summary>
        public ETHHubTreeNode() : base()
        {
            string nodeNameStr = LanguageHelper.Translate("${P500.CPU.GUI.ETH.HubName}");
            string enableStr = LanguageHelper.Translate("${P500.CPU.GUI.ETH.Enable}");
            string buttonEdit = LanguageHelper.Translate("${P500.CPU.GUI.Button.Edit}");

            // Initialize node.
            this.Name = "ETHHubNode";
            this.Text = nodeNameStr;
            this.ImageKey = "ETH";
            this.SelectedImageKey = "ETH";
            this.CollapseImageKey = "ETH";
            this.ExpandImageKey = "ETH";
            this.IsFolder = false;

            // The context menu lists the Enable drop-down first and Edit second.
            this.ContextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem editToolStripMenuItem = new ToolStripMenuItem();
            editToolStripMenuItem.Text = buttonEdit;
            editToolStripMenuItem.Click += new System.EventHandler(this.UpdatePortListButton_Click);

            this.EnableETHButton = new ToolStripMenuItem(enableStr);
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { this.EnableETHButton, editToolStripMenuItem });
        }

        /// <summary>
        /// Rebuilds the child nodes. Existing ETHTreeNode children are closed and removed, the
        /// enabled-only list is requested, and each port is mapped to a 4G or WLAN node as in
        /// RenderUI. The drop-down menu items are left as they are.
        /// </summary>
        private void FlushETHNodeList()
        {
            log.Debug("刷新网络端口节点列表...");
            // BeginUpdate and EndUpdate bracket the rebuild only when the node is attached to a
            // tree view; they suppress repainting while nodes are cleared and added.
            TreeView treeView = this.TreeView;
            if (treeView != null)
            {
                treeView.BeginUpdate();
            }

            //清理子节点
            foreach (TreeNode node in this.Nodes)
            {
                // Children are closed before Clear so each one releases its references.
                ETHTreeNode ethTreeNode = node as ETHTreeNode;
                if (ethTreeNode != null)
                {
                    ethTreeNode.CloseUI();
                }
            }
            this.Nodes.Clear();

            JToken nodeConfigurationJToken = this.Tag as JToken;

            if (nodeConfigurationJToken != null)
            {
                string parentId = nodeConfigurationJToken.Value<string>("Id");
                //调用数据库模块获取网络端口列表
                log.Debug("调用数据库模块获取网络端口列表");
                JArray portJArray = null;
                // The request already filters on Enable, so the loop below adds a node for every
                // port returned, without checking Enable again.
                JToken requestJToken = new JObject();
                requestJToken["ParentId"] = parentId;
                requestJToken["Enable"] = true;
                this.ServerClient.CreateRequest("/ETH/GetPortListByEnable", requestJToken)
                .Success((object portListObject) =>
                {
                    log.Debug("数据库模块成功获取网络端口列表");
                    portJArray = portListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取网络端口列表");
                })
                .Request();

                if (portJArray != null && portJArray.Count > 0)
                {
                    foreach (JToken portJToken in portJArray)
                    {
                        {
                            string portTypeName = portJToken.Value<string>("PortTypeName");
                            // 如果是4G模组的网络端口，创建4G网络端口节点对象。
                            if (portTypeName == "4G")
                            {
                                FourGETHTreeNode node = this.AppSession.GetAppBean("FourGETHTreeNode").GetValue<FourGETHTreeNode>();
                                node.Tag = portJToken;
                                node.RenderUI();
                                this.Nodes.Add(node);
                            }
                            // 否则是WLAN模组的网络端口，创建WLAN网络端口节点对象。
                            else
                            {
                                WLANETHTreeNode node = this.AppSession.GetAppBean("WLANETHTreeNode").GetValue<WLANETHTreeNode>();
                                node.Tag = portJToken;
                                node.RenderUI();
                                this.Nodes.Add(node);
                            }
                        }
                    }
                }

                // The hub is expanded only when it has a Tag, so the newly added ports are
                // visible.
                this.Expand();
            }

            if (treeView != null)
            {
                treeView.EndUpdate();
            }

            // The browse page is re-rendered after EndUpdate so its grid matches the new set of
            // enabled ports.
            if (nodeConfigurationJToken != null)
            {
                this.PageControl.Tag = nodeConfigurationJToken;
                this.PageControl.RenderUI();
            }

            log.Debug("刷新完成");
        }

        /// <summary>
        /// Opens the list edit form modally with the hub's Tag, owned by the top of the GUI stack.
        /// After the dialog closes, it rebuilds the child nodes and re-renders the browse page.
        /// </summary>
        private void ShowEditPortList()
        {
            JToken nodeConfigurationJToken = this.Tag as JToken;
            // 设计配置界面对象的Tag属性
            if (nodeConfigurationJToken != null)
            {
                UpdateETHListPageForm form = this.AppSession.GetAppBean("UpdateETHListPageForm").GetValue<UpdateETHListPageForm>();
                form.Tag = nodeConfigurationJToken;
                form.ShowDialog(this.GUIStack.Peek());
                this.FlushETHNodeList();
                PageControl.Tag = nodeConfigurationJToken;
                PageControl.RenderUI();
            }
        }

        private void UpdatePortListButton_Click(object sender, EventArgs e)
        {
            this.ShowEditPortList();
        }
    }

    /// <summary>
    /// Common base for per-port nodes, which lets the hub close any child through one type.
    /// RenderUI and CloseUI do nothing unless a subclass overrides them.
    /// </summary>
    public class ETHTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        public virtual void RenderUI()
        {
        }

        public virtual void CloseUI()
        {
        }
    }
}
