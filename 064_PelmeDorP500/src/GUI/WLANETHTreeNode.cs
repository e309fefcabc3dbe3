/*
 * Tree node for one WLAN network port. It takes its text from the port's "Name" in Tag and hands
 * null to the explorer on click. Double-click is forwarded to the parent hub, which opens the
 * editor for the whole port list.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "WLANETHTreeNode", Type = typeof(WLANETHTreeNode))]
    public class WLANETHTreeNode : ETHTreeNode
    {
        static private Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Replaces the placeholder "WLAN ETH" with the port's name only when Tag holds a JToken.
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

        public override void CloseUI()
        {
            this.AppSession = null;
        }

        public override void OnClick()
        {
            BaseTRExplorer trExplorer = this.AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            if (trExplorer != null)
            {
                trExplorer.ShowControl(null);
            }
        }

        /// <summary>
        /// Expects the parent to be the ETHHubTreeNode that added this node as its child.
        /// </summary>
        public override void OnDoubleClick()
        {
            ETHHubTreeNode parentNode = this.Parent as ETHHubTreeNode;
            parentNode.OnDoubleClick();
        }
        /// <summary>
        /// Uses the same "ETH" icon as the hub for all states and sets no context menu.
        /// </summary>
        public WLANETHTreeNode() : base()
        {
            // Initialize node.
            this.IsFolder = false;
            this.Name = "WLANETHTreeNode";
            this.Text = "WLAN ETH";
            this.ImageKey = "ETH";
            this.SelectedImageKey = "ETH";
            this.ExpandImageKey = "ETH";
            this.CollapseImageKey = "ETH";
        }
    }
}
