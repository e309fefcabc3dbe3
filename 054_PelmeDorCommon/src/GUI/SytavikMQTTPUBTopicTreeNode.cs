/*
 * Tree node for a producer topic whose data arrives as a JToken in Tag. RenderUI labels the node
 * from that token. A single click loads the token into the browse page control and shows it in the
 * explorer. A double click or the context menu item opens the variable list form as a modal
 * dialog, then re-renders the page control once the dialog closes. CloseUI releases the session,
 * stack and page control references, so it has to follow every other call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "SytavikMQTTPUBTopicTreeNode", Type = typeof(SytavikMQTTPUBTopicTreeNode))]
    public class SytavikMQTTPUBTopicTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IAppSession AppSession;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// This browse control is filled by a single click and refreshed after each edit dialog.
        /// </summary>
        [AppResource("SytavikMQTTVariableListBrowsePageControl")]
        public SytavikMQTTVariableListBrowsePageControl PageControl;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public SytavikMQTTPUBTopicTreeNode()
            : base()
        {
            String open = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${MQTT.GUI.Button.Variables}");

            this.Name = "SytavikPUBTopicNode";
            this.Text = "Sytavik Producer Topic";
            this.IsFolder = false;

            this.ExpandImageKey = "Topic";
            this.CollapseImageKey = "Topic";

            this.ImageKey = "Topic";
            this.SelectedImageKey = "Topic";

            //为节点添加右键处理功能
            this.ContextMenuStrip = new ContextMenuStrip();
            // The menu has one item, which runs the same edit path as a double click.
            ToolStripMenuItem variableListMenuItem = new ToolStripMenuItem();
            variableListMenuItem.Text = open;
            variableListMenuItem.Click += new EventHandler(VariableListButton_Click);

            this.ContextMenuStrip.Items.Add(variableListMenuItem);
        }

        /// <summary>
        /// Nothing changes unless Tag holds a JToken. A missing or empty Name falls back to TOPIC
        /// plus OrderNumber, e.g. OrderNumber 2 gives TOPIC2, and a missing OrderNumber leaves just
        /// TOPIC.
        /// </summary>
        public void RenderUI()
        {
            JToken nodeData = Tag as JToken;
            if (nodeData != null)
            {
                string name = nodeData.Value<string>("Name");
                if (name == null || name.Length < 1)
                {
                    string orderNumber = nodeData.Value<string>("OrderNumber");

                    name = "TOPIC" + orderNumber;
                }
                Text = name;
            }
        }

        /// <summary>
        /// PageControl is closed before its field is cleared. Afterwards the click handlers would
        /// find AppSession, GUIStack and PageControl null, and a second call would find PageControl
        /// null, so this must be the node's last call.
        /// </summary>
        public void CloseUI()
        {
            this.AppSession = null;
            this.GUIStack = null;
            PageControl.CloseUI();
            PageControl = null;
        }

        public override void OnClick()
        {
            ShowBrowseVariableList();
        }

        public override void OnDoubleClick()
        {
            ShowEditVariableList();
        }

        private void ShowEditVariableList()
        {
            JToken nodeData = Tag as JToken;
            if (nodeData != null)
            {
                // The form is fetched by bean name on each edit and given this topic's token
                // before ShowDialog, which blocks until the user closes it. GUIStack.Peek()
                // supplies the owner window.
                SytavikMQTTVariableListBrowsePageForm dialogForm = AppSession.GetAppBean("SytavikMQTTVariableListBrowsePageForm").GetValue<SytavikMQTTVariableListBrowsePageForm>();
                dialogForm.Tag = nodeData;
                dialogForm.ShowDialog(GUIStack.Peek());
                // Runs only after the dialog returns, so the browse control can reflect what the
                // form changed.
                PageControl.RenderUI();
            }
        }

        private void ShowBrowseVariableList()
        {
            JToken nodeData = Tag as JToken;
            if (nodeData != null)
            {
                // Tag is set before RenderUI so the control draws this topic, not the previously
                // selected one. The explorer shows it only when the TRExplorer bean resolves to a
                // non-null value.
                PageControl.Tag = nodeData;
                PageControl.RenderUI();
                BaseTRExplorer explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                if (explorer != null)
                {
                    explorer.ShowControl(PageControl);
                }
            }
        }

        private void VariableListButton_Click(object sender, EventArgs e)
        {
            ShowEditVariableList();
        }
    }
}
