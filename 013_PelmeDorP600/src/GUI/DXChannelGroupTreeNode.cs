/*
 * Represents the slot "0" channel group node, the counterpart of ChannelGroupTreeNode, since
 * RenderUI titles the node and builds its menu only when PositionName is "0". Clicking shows the
 * DX browse page control in the explorer. The single Edit item opens the DX update dialog modally
 * and re-renders the page afterwards. This node has no delete item and no double-click override,
 * and editing does not refresh the parent node.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using TorvoLin;

namespace PelmeDor.P600.GUI
{
    /// <summary>
    /// 通道分组树节点信息
    /// </summary>
    [AppUI(Name = "DXChannelGroupTreeNode", Type = typeof(DXChannelGroupTreeNode))]
    public class DXChannelGroupTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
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
        [AppResource("DXChannelList2BrowsePageControl")]
        public DXChannelList2BrowsePageControl PageControl;

        /// <summary>
        /// 事件停止标识
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 单机事件
        /// </summary>
        public override void OnClick()
        {
            // Re-entry guard shared by OnClick and EditChannelGroup; a click during either is
            // dropped.
            if (ShieldEvent) { return; }
            ShieldEvent = true;

            JToken tagToken = Tag as JToken;
            if (tagToken != null)
            {
                // Tag is set before RenderUI so the page renders this node's group.
                PageControl.Tag = tagToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;

                // 显示控件
                BaseTRExplorer explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                explorer.ShowControl(PageControl);
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            JToken tagToken = Tag as JToken;
            if (tagToken == null) { return; }

            string moduleTypeName = tagToken.Value<string>("ModuleTypeName");
            string posName = tagToken.Value<string>("PositionName");

            // Only slot "0" is shown; any other PositionName keeps the default text and gets no
            // menu.
            if (posName != "0") { return; } // 只对槽位0做显示

            // PadLeft turns "0" into "00", so ModuleTypeName "M" is shown as "M_00".
            string positionName = posName.PadLeft(2, '0');
            StringBuilder builder = new StringBuilder(moduleTypeName);
            builder.Append("_");
            builder.Append(positionName);
            String displayname = builder.ToString();
            this.Text = displayname;

            // 创建菜单
            string editSt = TATKConfiguration.LanguageHelper.Translate("${P600.Channel.GUI.Button.Edit}");
            // The menu holds only the edit item, and a fresh strip is built on each RenderUI.
            this.ContextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem edit = new ToolStripMenuItem();
            edit.Text = editSt;
            edit.Image = ChannelResource.Machine;
            edit.Click += new EventHandler(EditButton_Click);
            this.ContextMenuStrip.Items.Add(edit);
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // Releases the page control once and drops the session references; later calls skip
            // the release.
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
        public DXChannelGroupTreeNode()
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
                DXChannelGroup2UpdatePageForm form = AppSession.GetAppBean("DXChannelGroup2UpdatePageForm").GetValue<DXChannelGroup2UpdatePageForm>();
                form.Tag = tagToken;
                // Blocks until the dialog closes, with the form on top of the GUI stack as owner.
                form.ShowDialog(this.GUIStack.Peek());
                // Refreshes the browse page with the edited data; the tree itself is not rebuilt.
                PageControl.RenderUI();
            }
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
