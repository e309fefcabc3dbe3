/*
 * Tree node for one 4G network port. It shows the port's "Name" from its Tag, hands null to the
 * explorer on click, and opens the 4G port edit form on double-click or from its Edit menu item.
 * The hub sets Tag and calls RenderUI, and it calls CloseUI when it rebuilds or closes.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor;
using TorvoLin;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "FourGETHTreeNode", Type = typeof(FourGETHTreeNode))]
    public class FourGETHTreeNode : ETHTreeNode
    {
        static private Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        #region IAppUIRender 成员

        /// <summary>
        /// Until RenderUI runs with a Tag, the node keeps the constructor's placeholder text "4G
        /// ETH".
        /// </summary>
        public override void RenderUI()
        {
            JToken nodeConfigurationJToken = this.Tag as JToken;
            if (nodeConfigurationJToken != null)
            {
                string nodeNameStr = nodeConfigurationJToken.Value<string>("Name");
                this.Text = nodeNameStr;
            }
        }

        #endregion IAppUIRender 成员

        #region IAppUICloser 成员

        /// <summary>
        /// Drops the session and GUI stack references; after this, click and edit would have no
        /// session to resolve beans from.
        /// </summary>
        public override void CloseUI()
        {
            this.AppSession = null;
            this.GUIStack = null;
        }

        #endregion IAppUICloser 成员

        /// <summary>
        /// Passes null to ShowControl instead of a page, since port nodes have no browse page of
        /// their own.
        /// </summary>
        public override void OnClick()
        {
            BaseTRExplorer trExplorer = this.AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            if (trExplorer != null)
            {
                trExplorer.ShowControl(null);
            }
        }

        public override void OnDoubleClick()
        {
            this.ShowEditETH();
        }

        /// <summary>
        /// The "4GETH" image key is set for every image state, and a single translated Edit item
        /// makes up the context menu.
        /// </summary>
        public FourGETHTreeNode() : base()
        {
            string buttonEdit = LanguageHelper.Translate("${P500.CPU.GUI.Button.Edit}");
            // Initialize node.
            this.IsFolder = false;
            this.Name = "FourGETHTreeNode";
            this.Text = "4G ETH";
            this.ImageKey = "4GETH";
            this.SelectedImageKey = "4GETH";
            this.ExpandImageKey = "4GETH";
            this.CollapseImageKey = "4GETH";

            this.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            editToolStripMenuItem.Text = buttonEdit;
            editToolStripMenuItem.Click += new System.EventHandler(this.EditETHButton_Click);
            this.ContextMenuStrip.Items.Add(editToolStripMenuItem);
        }

        /// <summary>
        /// 展示网络端口编辑界面
        /// </summary>
        private void ShowEditETH()
        {
            // Nothing is refreshed after this dialog closes, so the node text keeps the previous
            // name until the hub renders it again.
            JToken nodeConfigurationJToken = this.Tag as JToken;
            // 设计配置界面对象的Tag属性
            if (nodeConfigurationJToken != null)
            {
                UpdateFourGETHPageForm form = this.AppSession.GetAppBean("UpdateFourGETHPageForm").GetValue<UpdateFourGETHPageForm>();
                form.Tag = nodeConfigurationJToken;
                form.ShowDialog(this.GUIStack.Peek());
            }
        }

        private void EditETHButton_Click(object sender, EventArgs e)
        {
            this.ShowEditETH();
        }
    }
}
