/*
 * Represents one channel group module under a hub node in the tree. It shows the module's name
 * from its JToken Tag, opens edit and channel list dialogs, and deletes the module through server
 * requests. Dialog forms come from AppSession beans and are shown modally, owned by the top of
 * GUIStack. After an edit or a delete, the parent hub's FlushModuleList rebuilds its children, so
 * the node expects a ChannelGroupHubTreeNode as its Parent. The context menu built in the
 * constructor routes Edit to OnDoubleClick, Channels to a form chosen by ModuleType, and Delete to
 * a server-side pre-check followed by the delete request.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// Registers the node with the UI framework under this name, so RenderUI and CloseUI are called
    /// through the IAppUIRender and IAppUICloser interfaces.
    /// </summary>
    [AppUI(
        Name = "ChannelGroupTreeNode",
        Type = typeof(ChannelGroupTreeNode))]
    public class ChannelGroupTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Resolved by the resource name "GUIStack"; Peek supplies the owner window for every
        /// dialog this node opens.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A single click does nothing on its own and is forwarded to the parent hub, which decides
        /// what a click shows.
        /// </summary>
        public override void OnClick()
        {
            ChannelGroupHubTreeNode channelGroupHubTreeNode = Parent as ChannelGroupHubTreeNode;
            channelGroupHubTreeNode.OnClick();
        }

        public override void OnDoubleClick()
        {
            // The form gets the node's own Tag token, not a copy, unlike the channel list path,
            // which passes a deep clone.
            ChannelGroupPageForm form = AppSession.GetAppBean("ChannelGroupPageForm").GetValue<ChannelGroupPageForm>();
            form.Tag = Tag;
            // ShowDialog blocks until the form closes, so the refresh below runs only after
            // editing ends.
            form.ShowDialog(GUIStack.Peek());

            // 刷新节点内容
            ChannelGroupHubTreeNode channelGroupHubTreeNode = Parent as ChannelGroupHubTreeNode;
            // Rebuilding the hub's children replaces the nodes under it, and Expand keeps the
            // rebuilt list visible.
            channelGroupHubTreeNode.FlushModuleList();
            channelGroupHubTreeNode.Expand();
        }

        public void RenderUI()
        {
            // If Tag is not a JToken, the text keeps its constructor default "Channel Group".
            if (Tag is JToken moduleInfo)
            {
                string name = moduleInfo.Value<string>("Name");
                Text = name;
            }
        }

        public void CloseUI()
        {
            // Only AppSession is released; the methods that open forms read it again, so they
            // depend on it being set.
            AppSession = null;
        }

        public ChannelGroupTreeNode()
        {
            //该菜单栏有编辑，删除等操作
            string editButtonText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Edit}");
            string channelListText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Channels}");
            string deleteButtonText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Delete}");

            // Each node builds its own ContextMenuStrip, and the labels are translated once at
            // construction, so a language change does not reach nodes that already exist.
            ContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem editButton = new ToolStripMenuItem();
            editButton.Text = editButtonText;
            editButton.Image = P700ChannelResource.Machine;
            editButton.Click += EditButton_Click;

            ToolStripMenuItem channelListButton = new ToolStripMenuItem();
            channelListButton.Text = channelListText;
            channelListButton.Image = P700ChannelResource.List;
            channelListButton.Click += ChannelListButton_Click;

            ToolStripMenuItem deleteButton = new ToolStripMenuItem();
            deleteButton.Text = deleteButtonText;
            deleteButton.Image = P700ChannelResource.Delete;
            deleteButton.Click += DeleteButton_Click;

            // The menu order is Edit, Channels, Delete.
            ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                    editButton,channelListButton,deleteButton
            });

            IsFolder = false;
            // All four image keys are "IOModule", so the icon stays the same when the node
            // expands, collapses or is selected.
            ExpandImageKey = "IOModule";
            CollapseImageKey = "IOModule";
            ImageKey = "IOModule";
            SelectedImageKey = "IOModule";
            Text = "Channel Group";
        }

        /// <summary>
        /// Opens the same editor as OnDoubleClick but does not refresh the parent hub afterwards.
        /// </summary>
        public void Edit()
        {
            ChannelGroupPageForm form = AppSession.GetAppBean("ChannelGroupPageForm").GetValue<ChannelGroupPageForm>();
            form.Tag = Tag;
            form.ShowDialog(GUIStack.Peek());
        }

        //删除扩展模块
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            log.Debug("删除扩展模块...");
            if (Tag is JToken moduleInfo)
            {
                // Set only by the Success callback, so it stays false when the check fails, and
                // deletion then goes ahead.
                bool flag = false;
                log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                ServerClient
                    .CreateRequest("/Global2/BeforeDeleteGroupJudge", null)
                    .Success(delegate (object result)
                    {
                        flag = (bool)result;
                        log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                    })
                    .Request();
                // A true result blocks deletion and shows the prompt; the node is left unchanged.
                if (flag)
                {
                    MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后进行删除操作");
                    return;
                }

                // The server deletes the module by its "Id" field.
                string id = moduleInfo.Value<string>("Id");
                log.Debug("调用业务模块删除扩展模块");
                // A failed delete is only logged, and the hub is refreshed either way.
                ServerClient
                    .CreateRequest("/Business/ChannelGroup/DeleteModule", id)
                    .Success(delegate (object _)
                    {
                        log.Debug("业务模块成功删除扩展模块");
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "业务模块未能成功删除扩展模块");
                    })
                    .Request();

                // 刷新节点内容
                if (Parent is ChannelGroupHubTreeNode channelGroupHubTreeNode)
                {
                    // BeginUpdate and EndUpdate wrap the rebuild so the tree redraws once rather
                    // than once for each child.
                    channelGroupHubTreeNode.TreeView.BeginUpdate();
                    channelGroupHubTreeNode.FlushModuleList();
                    channelGroupHubTreeNode.Expand();
                    channelGroupHubTreeNode.TreeView.EndUpdate();
                }
            }
            // Also logged when Tag is not a JToken and nothing was deleted.
            log.Debug("删除完成");
        }

        //查看IO通道
        private void ChannelListButton_Click(object sender, EventArgs e)
        {
            if (Tag is JToken moduleInfo)
            {
                // ModuleType is compared as a string, so a numeric JSON value is matched by its
                // text form.
                string moduleType = moduleInfo.Value<string>("ModuleType");

                // 深克隆模块信息，防止中途修改丢失
                JToken formModuleInfo = moduleInfo.DeepClone();

                //显示主通道列表
                if (moduleType == "7" || moduleType == "1" || moduleType == "3")
                {
                    // Types "7", "1" and "3" open the default list. For example, "8" opens
                    // RangeChannelListPageForm, "5" opens AI710ChannelListPageForm, and any other
                    // value such as "2" opens nothing.
                    DefaultChannelListPageForm channelListPageForm = AppSession.GetAppBean("DefaultChannelListPageForm").GetValue<DefaultChannelListPageForm>();
                    channelListPageForm.Tag = formModuleInfo;
                    channelListPageForm.ShowDialog(GUIStack.Peek());
                }
                //高速模块列表
                else if (moduleType == "8" || moduleType == "9")
                {
                    RangeChannelListPageForm channelListPage = AppSession.GetAppBean("RangeChannelListPageForm").GetValue<RangeChannelListPageForm>();
                    channelListPage.Tag = formModuleInfo;
                    channelListPage.ShowDialog(GUIStack.Peek());
                }
                //AI710模块列表
                else if (moduleType == "5")
                {
                    AI710ChannelListPageForm channelListPage = AppSession.GetAppBean("AI710ChannelListPageForm").GetValue<AI710ChannelListPageForm>();
                    channelListPage.Tag = formModuleInfo;
                    channelListPage.ShowDialog(GUIStack.Peek());
                }
            }
        }

        //编辑扩展模块
        private void EditButton_Click(object sender, EventArgs e)
        {
            // 弹出编辑器，内部处理操作
            OnDoubleClick();
        }
    }
}
