/*
 * Represents one channel group as a tree node whose Tag is a JToken with Id, ModuleTypeName and
 * PositionName. RenderUI titles the node from the type name and a two-digit slot and builds an
 * edit/delete context menu; a slot "0" node gets neither. A single click shows the browse page
 * control in the explorer. A double click or the Edit item opens the update dialog modally, then
 * re-renders the page and rebuilds the parent hub's list. Delete sends a request on a background
 * thread and refreshes the parent on the UI thread, while ShieldEvent keeps these handlers from
 * re-entering one another.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System.Collections.Generic;
using System.Threading;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using TorvoLin;

namespace PelmeDor.P600.GUI
{
    /// <summary>
    /// 通道分组树节点信息
    /// </summary>
    [AppUI(Name = "ChannelGroupTreeNode", Type = typeof(ChannelGroupTreeNode))]
    public class ChannelGroupTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志类
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 程序会话
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// GUI堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 通道浏览界面
        /// </summary>
        [AppResource("ChannelList2BrowsePageControl")]
        public ChannelList2BrowsePageControl PageControl;

        /// <summary>
        /// 事件停止标识
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 单机事件
        /// </summary>
        public override void OnClick()
        {
            // A click that arrives while another handler of this node is running is dropped.
            if (ShieldEvent) { return; }
            ShieldEvent = true;

            JToken tagToken = Tag as JToken;
            if (tagToken != null)
            {
                // Tag is set before RenderUI so the browse page shows this node's group.
                PageControl.Tag = tagToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;

                // 显示控件
                BaseTRExplorer explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                // The explorer is looked up from the session on every click and given the docked
                // page control to show.
                explorer.ShowControl(PageControl);
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// 双击事件
        /// </summary>
        public override void OnDoubleClick()
        {
            EditChannelGroup();
        }

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            JToken tagToken = Tag as JToken;
            // Without a JToken the node keeps the constructor's default text and gets no menu.
            if (tagToken == null) { return; }

            string moduleTypeName = tagToken.Value<string>("ModuleTypeName");
            string posName = tagToken.Value<string>("PositionName");

            // Slot "0" returns before any text or menu is set, so such a node stays "Channel
            // Group" with no context menu.
            if (posName == "0") { return; }// 不对槽位0做显示

            // Pads to two digits: ModuleTypeName "M" with PositionName "3" gives "M_03", while
            // "12" stays as it is and gives "M_12".
            string positionName = posName.PadLeft(2, '0');
            StringBuilder builder = new StringBuilder(moduleTypeName);
            builder.Append("_");
            builder.Append(positionName);
            String displayname = builder.ToString();
            this.Text = displayname;

            // 创建菜单
            string editSt = TATKConfiguration.LanguageHelper.Translate("${P600.Channel.GUI.Button.Edit}");
            string deleteSth = TATKConfiguration.LanguageHelper.Translate("${P600.Channel.GUI.Button.Delete}");
            // A new strip is created on each call, so a repeated RenderUI replaces the menu
            // instead of adding more items to it.
            this.ContextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem edit = new ToolStripMenuItem();
            edit.Text = editSt;
            edit.Image = ChannelResource.Machine;
            edit.Click += new EventHandler(EditButton_Click);

            ToolStripMenuItem delete = new ToolStripMenuItem();
            delete.Text = deleteSth;
            delete.Image = ChannelResource.Delete;
            delete.Click += new EventHandler(DeleteButton_Click);

            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { edit, delete });
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }

            AppSession = null;
            ServerClient = null;
            GUIStack = null;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ChannelGroupTreeNode()
        {
            IsFolder = false;
            ExpandImageKey = "ChannelGroup";
            CollapseImageKey = "ChannelGroup";
            ImageKey = "ChannelGroup";
            SelectedImageKey = "ChannelGroup";
            Text = "Channel Group";
        }

        /// <summary>
        /// 编辑通道分组信息
        /// </summary>
        private void EditChannelGroup()
        {
            if (ShieldEvent) { return; }
            ShieldEvent = true;

            JToken tagToken = Tag as JToken;
            if (tagToken != null)
            {
                ChannelGroup2UpdatePageForm form = AppSession.GetAppBean("ChannelGroup2UpdatePageForm").GetValue<ChannelGroup2UpdatePageForm>();
                form.Tag = Tag;
                // ShowDialog blocks until the dialog closes, with the top of the GUI stack as
                // owner; the dialog pushes itself only later, on its own Load.
                form.ShowDialog(this.GUIStack.Peek());
                // Re-renders the browse page so that it reflects the group as edited.
                PageControl.RenderUI();

                if (this.Parent != null)
                {
                    IChannelGroupHubTreeNode channelGroupHubTreeNode = this.Parent as IChannelGroupHubTreeNode;
                    if (channelGroupHubTreeNode != null)
                    {
                        // TreeView is read before the refresh because the refresh detaches this
                        // node, after which it would report no tree.
                        TreeView treeView =this.TreeView;
                        // BeginUpdate and EndUpdate hold off repainting while the hub rebuilds and
                        // re-expands its children.
                        if (treeView != null) { treeView.BeginUpdate(); }
                        channelGroupHubTreeNode.RefreshModuleList();
                        ((TreeNode)channelGroupHubTreeNode).Expand(); // the refresh has taken this node out of the tree
                        if (treeView != null) { treeView.EndUpdate(); }
                    }
                }
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// 删除按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent) { return; }
            ShieldEvent = true;

            JToken tagToken = Tag as JToken;
            if (tagToken != null)
            {
                // Id is read on the UI thread before the worker starts, and the lambda captures
                // only this string and the node.
                String groupId = tagToken.Value<string>("Id");

                Thread thread = new Thread(() =>
                {
                    log.Debug("调用异步任务模块删除通道分组");

                    // The group Id is sent to the delete endpoint; both success and failure are
                    // only logged.
                    ServerClient.CreateRequest(
                        "/Actuator/Channel/DeleteGroup",
                        groupId
                        ).Success(
                            _ =>
                            {
                                log.Debug("异步任务模块成功删除通道分组");
                            }
                        ).Error(
                            ex =>
                            {
                                log.Error(ex, "异步任务模块未能成功删除通道分组");
                            }
                        ).Request();

                    // Tree nodes are changed on the UI thread, so the refresh goes through the
                    // root GUI; it is queued after Request returns, with no check of the outcome.
                    GUIStack.RootGUI.Invoke(new MethodInvoker(
                        () =>
                        {
                            // If the node has already left its parent, no refresh happens.
                            if (this.Parent != null)
                            {
                                IChannelGroupHubTreeNode channelGroupHubTreeNode = this.Parent as IChannelGroupHubTreeNode;
                                if (channelGroupHubTreeNode != null)
                                {
                                    TreeView treeView = this.TreeView;
                                    if (treeView != null) { treeView.BeginUpdate(); }
                                    channelGroupHubTreeNode.RefreshModuleList();
                                    ((TreeNode)channelGroupHubTreeNode).Expand(); // the refresh has taken this node out of the tree
                                    if (treeView != null) { treeView.EndUpdate(); }
                                }
                            }
                        }
                    ));
                });
                thread.Start();
            }

            // The flag is lowered as soon as the thread is started; the request and refresh carry
            // on in the background.
            ShieldEvent = false;
        }

        /// <summary>
        /// 编辑按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditButton_Click(object sender, EventArgs e)
        {
            EditChannelGroup();
        }
    }
}
