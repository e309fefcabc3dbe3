/*
 * A tree node for a local LOC that lists the LOC's channel groups as child nodes and offers an
 * add-group menu item. RenderUI expects Tag to hold the parent record and swaps it for the LOC
 * record fetched by the parent's Id. It then builds the context menu and calls RefreshModuleList,
 * which closes and rebuilds the children from the group list. OnClick shows the shared browse page
 * for the LOC record in the explorer. The add item opens the group-add dialog, refreshes after
 * each Yes and is disabled once 16 groups exist. The ShieldEvent flag keeps OnClick and the add
 * handler from re-entering while one of them is running.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Drawing;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.GUI {

    [AppUI(Name = "LocalLOCTreeNode", Type = typeof(LocalLOCTreeNode))]
    public class LocalLOCTreeNode : TRTreeNode, IChannelGroupHubTreeNode, IAppUI {

        /// <summary>
        /// 添加IO模块按钮
        /// </summary>
        private ToolStripMenuItem AddModuleButton;

        /// <summary>
        /// 服务器端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 应用程序会话管理器
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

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
        /// 界面显示页面
        /// </summary>
        [AppResource("ChannelGroupHubBrowsePageControl")]
        public ChannelGroupHubBrowsePageControl PageControl;

        /// <summary>
        /// 日志管理器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 防止事件重复触发
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 构造LocalLOCTreeNode
        /// </summary>
        public LocalLOCTreeNode() {
            // Name and Text start as "LOC"; RenderUI later replaces Text with the translated
            // label.
            Name = "LOC";
            Text = "LOC";
            IsFolder = false;
            ImageKey = "LocalLOC";
            SelectedImageKey = "LocalLOC";
            CollapseImageKey = "LocalLOC";
            ExpandImageKey = "LocalLOC";
        }

        /// <summary>
        /// 根节点对象
        /// （继承IChannelGroupHubTreeNode）
        /// </summary>
        object IChannelGroupHubTreeNode.Tag {
            // Lets code that holds only the interface read the node's bound record.
            get {
                return this.Tag;
            }
        }

        /// <summary>
        /// 渲染UI界面
        /// </summary>
        public void RenderUI() {

            //读取GUI绑定的数据
            JToken param = Tag as JToken;
            if (param == null) {
                return;
            }

            //获取基本列表
            string channelCtrlId = param.Value<string>("Id");
            log.Debug("调用数据库模块获取通道控制器");
            // locJToken starts as the current Tag, so if the Success callback never sets it, the
            // node keeps the parent record and carries on. It becomes null only when the callback
            // yields something that is not a JToken, which clears Tag and skips the menu.
            JToken locJToken = Tag as JToken;
            ServerClient.CreateRequest("/LOC/GetLOCByParentId", channelCtrlId)
                .Success(locObject => {
                    log.Debug("数据库模块成功获取通道控制器");
                    locJToken = locObject as JToken;
                }).Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取通道控制器");
                }).Request();
            if (locJToken == null) {
                Tag = null;
                return;
            } else {
                Tag = locJToken;
            }

            //创建Context菜单
            string localLOCButton = LanguageHelper.Translate("${P600.Channel.GUI.Button.LocalLOC}");
            string addModuleButton = LanguageHelper.Translate("${P600.Channel.GUI.Button.AddIO}");
            Text = localLOCButton;
            ContextMenuStrip = new ContextMenuStrip();
            AddModuleButton = new ToolStripMenuItem();
            AddModuleButton.Text = addModuleButton;
            AddModuleButton.Image = ChannelResource.Add;
            AddModuleButton.Click += AddModuleButton_Click;
            ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                AddModuleButton
            });

            //读取IO模块列表
            RefreshModuleList();
            // Collapsed after filling, so the children stay hidden until the node is expanded.
            Collapse();
        }

        /// <summary>
        /// 关闭UI，清除资源引用
        /// （继承IAppUI）
        /// </summary>
        public void CloseUI() {
            // Each child that is an IAppUI releases its own references before the collection is
            // cleared.
            if (Nodes != null) {
                if (Nodes.Count > 0) {
                    foreach (TreeNode node in Nodes) {
                        IAppUI appUINode = node as IAppUI;
                        if (appUINode != null) {
                            appUINode.CloseUI();
                        }
                    }
                    Nodes.Clear();
                }
            }
            ServerClient = null;
            AppSession = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// 重写OnClick事件，在选中目标节点后触发
        /// </summary>
        public override void OnClick() {
            // Guards against re-entry; the flag is lowered again on both return paths.
            if (ShieldEvent) {
                return;
            }
            ShieldEvent = true;
            JToken param = Tag as JToken;
            if (param == null) {
                ShieldEvent = false;
                return;
            }

            //读取GUI绑定的数据
            PageControl.Tag = param;
            PageControl.RenderUI();
            PageControl.Dock = DockStyle.Fill;
            // The explorer is looked up through the session on each click rather than held in a
            // field.
            BaseTRExplorer explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            explorer.ShowControl(PageControl);

            ShieldEvent = false;
        }

        /// <summary>
        /// 刷新模块列表
        /// </summary>
        public void RefreshModuleList() {
            log.Debug("刷新通道分组列表...");

            //清空原列表
            if (Nodes != null) {
                // Children are closed and removed first, so a refresh with no Tag or a failed
                // request leaves the node with no children.
                if (Nodes.Count > 0) {
                    foreach (TreeNode node in Nodes) {
                        IAppUI appUINode = node as IAppUI;
                        if (appUINode != null) {
                            appUINode.CloseUI();
                        }
                    }
                    Nodes.Clear();
                }
            }

            //检查数据
            JToken selectedToken = Tag as JToken;
            if (selectedToken == null) {
                log.Debug("刷新完成");
                return;
            }

            //获取资源列表
            string channelCtrlId = selectedToken.Value<string>("Id");
            log.Debug("调用数据库模块获取通道分组列表");
            JArray groupJArray = null;
            // Groups are fetched by the LOC record's Id, which RenderUI placed in Tag.
            ServerClient.CreateRequest("/View/Channel/GetGroupList", channelCtrlId)
                .Success(moduleListObject => {
                    log.Debug("数据库模块成功获取通道分组列表");
                    groupJArray = moduleListObject as JArray;
                }).Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取通道分组列表");
                }).Request();

            //创建节点
            if (groupJArray != null && groupJArray.Count > 0) {
                foreach (JToken searchJToken in groupJArray) {
                    string category = searchJToken.Value<string>("Category");
                    string positionName = searchJToken.Value<string>("PositionName");
                    // Only a DX group at position "0" gets the DX node type. A DX group at "1", or
                    // a group of any other category, gets a plain ChannelGroupTreeNode; in both
                    // cases Tag is set before the child renders.
                    if (category == "DX" && positionName == "0") {
                        DXChannelGroupTreeNode node = AppSession.GetAppBean("DXChannelGroupTreeNode").GetValue<DXChannelGroupTreeNode>();
                        node.Tag = searchJToken;
                        node.RenderUI();
                        Nodes.Add(node);
                    } else {
                        ChannelGroupTreeNode node = AppSession.GetAppBean("ChannelGroupTreeNode").GetValue<ChannelGroupTreeNode>();
                        node.Tag = searchJToken;
                        node.RenderUI();
                        Nodes.Add(node);
                    }
                }
                // Sixteen is the limit for adding: 15 groups leave the button enabled and 16
                // disable it. An empty or failed list enables it.
                if (groupJArray.Count >= 16) {
                    AddModuleButton.Enabled = false;
                } else {
                    AddModuleButton.Enabled = true;
                }
            } else {
                AddModuleButton.Enabled = true;
            }
            log.Debug("刷新完成");
        }

        /// <summary>
        /// 点击添加IO模块按钮
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void AddModuleButton_Click(object sender, EventArgs e) {
            if (ShieldEvent) {
                return;
            }
            ShieldEvent = true;

            //检查数据
            JToken selectedToken = Tag as JToken;
            if (selectedToken == null) {
                ShieldEvent = false;
                return;
            }

            //创建界面
            ChannelGroupAddPageForm moduleAddPageForm = AppSession.GetAppBean("ChannelGroupAddPageForm").GetValue<ChannelGroupAddPageForm>();
            moduleAddPageForm.Tag = selectedToken;
            // The dialog is shown again after every Yes, with the children refreshed between
            // rounds inside BeginUpdate and EndUpdate so the tree redraws once. Any other result
            // ends the loop.
            while (moduleAddPageForm.ShowDialog(GUIStack.Peek()) == DialogResult.Yes) {
                TreeView.BeginUpdate();
                RefreshModuleList();
                this.Expand();
                TreeView.EndUpdate();
                OnClick();
                // Stops offering the dialog once 16 child nodes exist, matching the limit
                // RefreshModuleList applies to the button.
                if (Nodes.Count >= 16) {
                    break;
                }
            }
            // CloseUI on the form is called once, after the last round of the loop.
            moduleAddPageForm.CloseUI();

            ShieldEvent = false;
        }
    }

}
