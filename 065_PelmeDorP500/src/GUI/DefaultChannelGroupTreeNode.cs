/*
 * Tree node for a channel group of the default module kind. It takes its module record from a
 * JToken in Tag. RenderUI sets the label to type name, underscore, order number. A click fills the
 * injected DefaultChannelListBrowsePageControl with that module and asks the explorer to show it.
 * A double click or the context menu item opens the default edit form modally and refreshes the
 * page afterwards. CloseUI closes the page control before clearing the injected fields.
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
    [AppUI(Name = "DefaultChannelGroupTreeNode", Type = typeof(DefaultChannelGroupTreeNode))]
    public class DefaultChannelGroupTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

#pragma warning disable 649  // 禁止报warning: never assigned PageControl
        [AppResource("DefaultChannelListBrowsePageControl")]
        public DefaultChannelListBrowsePageControl PageControl;
#pragma warning restore 649

        public void RenderUI()
        {
            // 渲染通道组的名字
            if (Tag is JToken moduleJToken)
            {
                // Missing keys come back as null and add nothing to the builder, so a record with
                // only OrderNumber "5" is labelled "_5". A Tag that is not a JToken leaves the
                // label unchanged.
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
            // CloseUI is called on the page control while the reference is still held, because the
            // line after clears it.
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

        public DefaultChannelGroupTreeNode()
        {
            // This uses the static helper rather than an injected field, because injected fields
            // are assigned only after the constructor returns. The label stays "Channel Group"
            // until RenderUI runs.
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
                // Tag is set before RenderUI because the page control loads its channels from its
                // own Tag. When no explorer bean is found, the page is rendered but not displayed.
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
                // ShowDialog blocks until the form closes, owned by the window on top of the GUI
                // stack. Only after that is the browse page reloaded, from the module it was last
                // given.
                UpdateDefaultChannelListPageForm updateModuleTypeChannelListPageForm = AppSession.GetAppBean("UpdateDefaultChannelListPageForm").GetValue<UpdateDefaultChannelListPageForm>();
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
