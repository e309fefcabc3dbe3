/*
 * Tree node for a subscriber topic. It is labelled from the JToken in Tag by the same rule as the
 * other topic nodes: Name, or TOPIC plus OrderNumber when Name is missing or empty, e.g. TOPIC3.
 * Unlike the producer and system nodes, it has no context menu, no double-click handler and no
 * page control of its own.
 */
using System;
using System.Windows.Forms;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "SytavikMQTTSUBTopicTreeNode", Type = typeof(SytavikMQTTSUBTopicTreeNode))]
    public class SytavikMQTTSUBTopicTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IAppSession AppSession;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public SytavikMQTTSUBTopicTreeNode()
            : base()
        {
            this.Name = "SytavikSUBTopicNode";
            this.Text = "Sytavik Subscriber Topic";
            this.IsFolder = false;

            this.ExpandImageKey = "Topic";
            this.CollapseImageKey = "Topic";

            this.ImageKey = "Topic";
            this.SelectedImageKey = "Topic";
        }

        public void RenderUI()
        {
            JToken topicData = Tag as JToken;
            if (topicData != null)
            {
                string name = topicData.Value<string>("Name");
                if (name == null || name.Length < 1)
                {
                    string orderNumber = topicData.Value<string>("OrderNumber");

                    name = "TOPIC" + orderNumber;
                }
                Text = name;
            }
        }

        /// <summary>
        /// AppSession is the only reference this node holds, and OnClick needs it, so no click may
        /// follow this call.
        /// </summary>
        public void CloseUI()
        {
            this.AppSession = null;
        }

        public override void OnClick()
        {
            // The explorer is looked up by bean name on every click. A null result skips the call.
            BaseTRExplorer explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            if (explorer != null)
            {
                // Passes null where the producer and system nodes pass their browse page control.
                explorer.ShowControl(null);
            }
        }
    }
}
