/*
 * Tree node for one DI510 channel group. It reads its module record from Tag, which holds a
 * JToken, and routes user actions to two channel-list views. RenderUI labels the node with the
 * module's type name and order number. A click fills the injected browse page with the same module
 * and shows it in the explorer. A double click or the context menu item opens a modal edit form,
 * then refreshes that page. CloseUI closes the page control before dropping every injected
 * reference.
 */
using Mimevan.Tools.App.Local;
using NLog;
using System.Text;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.GUI {
    [AppUI(Name = "DI510ChannelGroupTreeNode", Type = typeof(DI510ChannelGroupTreeNode))]
    public class DI510ChannelGroupTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

#pragma warning disable 649  // 禁止报warning: never assigned PageControl
        [AppResource("DI510ChannelListBrowsePageControl")]
        public DI510ChannelListBrowsePageControl PageControl;
#pragma warning restore 649

        public void RenderUI()
        {
            // Nothing happens unless Tag holds a JToken. A missing key reads as null, and
            // StringBuilder adds nothing for null, so type name "X" with order number "2" gives
            // "X_2", while a record lacking both gives "_".
            if (Tag is JToken moduleJToken)
            {
                string moduleType = moduleJToken.Value<string>("ModuleTypeName");
                string orderNumber = moduleJToken.Value<string>("OrderNumber");
                StringBuilder newText = new StringBuilder(moduleType);
                newText.Append("_");
                newText.Append(orderNumber);
                this.Text = newText.ToString();
            }
        }

        public void CloseUI()
        {
            PageControl.CloseUI();
            PageControl = null;
            GUIStack = null;
            ServerClient = null;
            AppSession = null;
        }

        public override void OnClick()
        {
            ShowBrowseChannelList();
        }

        public override void OnDoubleClick()
        {
            ShowEditChannelList();
        }

        public DI510ChannelGroupTreeNode()
        {
            // Translation uses the static TATKConfiguration helper, since injected fields can only
            // be assigned after the constructor has run. The "Channel Group" text is a placeholder
            // until RenderUI replaces it.
            string moduleChannelText = TATKConfiguration.LanguageHelper.Translate("${P500.Channel.GUI.Button.Channels}");

            Name = "ChannelGroupNode";
            Text = "Channel Group";
            IsFolder = false;
            ImageKey = "ChannelGroup";
            SelectedImageKey = "ChannelGroup";
            ExpandImageKey = "ChannelGroup";
            CollapseImageKey = "ChannelGroup";

            // 通道右键菜单_通道列表
            ContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem channelListButton = new ToolStripMenuItem();
            channelListButton.Text = moduleChannelText;
            channelListButton.Click += ChannelListButton_Click;
            ContextMenuStrip.Items.Add(channelListButton);
        }

        private void ShowBrowseChannelList()
        {
            // 切换TRExplorer视图到通道列表界面
            if (this.Tag is JToken moduleJToken)
            {
                // The page control reads its module from its own Tag inside RenderUI, so Tag has
                // to be set before that call. If the explorer lookup returns null, the page is
                // filled but not shown.
                PageControl.Tag = moduleJToken;
                PageControl.RenderUI();
                var trExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                if (trExplorer != null)
                {
                    trExplorer.ShowControl(PageControl);
                }
            }
        }

        private void ShowEditChannelList()
        {
            if (this.Tag is JToken moduleJToken)
            {
                // The form is modal and owned by the top of the GUI stack, so the page refresh
                // after it runs only once the dialog has closed. The refresh uses the Tag that
                // ShowBrowseChannelList last gave the page control.
                UpdateDI510ChannelListPageForm updateModuleTypeChannelListPageForm = AppSession.GetAppBean("UpdateDI510ChannelListPageForm").GetValue<UpdateDI510ChannelListPageForm>();
                updateModuleTypeChannelListPageForm.Tag = moduleJToken;
                updateModuleTypeChannelListPageForm.ShowDialog(GUIStack.Peek());
                PageControl.RenderUI();
            }
        }

        private void ChannelListButton_Click(object sender, System.EventArgs e)
        {
            ShowEditChannelList();
        }
    }
}
