/*
 * Tree node for a system topic whose JToken data sits in Tag. A single click puts the token into
 * SytavikMQTTSystemVariableListBrowsePageControl and shows it in the explorer. A double click or
 * the single context menu item opens the update form modally, then re-renders that control.
 * RenderUI sets the label from Name, or from TOPIC plus OrderNumber when Name is empty. CloseUI
 * clears every reference the handlers use, so it must come last.
 */
using System;
using System.Windows.Forms;
using NLog;
using Newtonsoft.Json.Linq;
using TorvoLin;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// Tree node for a system topic. It behaves like the producer node but edits through
    /// UpdateSytavikMQTTSystemVariableListPageForm.
    /// </summary>
    [AppUI(Name = "SytavikMQTTSystemTopicTreeNode", Type = typeof(SytavikMQTTSystemTopicTreeNode))]
    public class SytavikMQTTSystemTopicTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// GUIStack.Peek() supplies the owner window for the modal update form.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// This browse control is filled on a single click and re-rendered after each edit dialog
        /// closes.
        /// </summary>
        [AppResource("SytavikMQTTSystemVariableListBrowsePageControl")]
        public SytavikMQTTSystemVariableListBrowsePageControl PageControl;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public SytavikMQTTSystemTopicTreeNode()
            : base()
        {
            String open = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${MQTT.GUI.Button.Variables}");

            this.Name = "SytavikSystemTopicNode";
            this.Text = "Sytavik System Topic";
            this.IsFolder = false;

            this.ExpandImageKey = "Topic";
            this.CollapseImageKey = "Topic";

            this.ImageKey = "Topic";
            this.SelectedImageKey = "Topic";

            //为节点添加右键处理功能
            this.ContextMenuStrip = new ContextMenuStrip();
            // The menu has one item, which takes the same edit path as a double click.
            ToolStripMenuItem variableListMenuItem = new ToolStripMenuItem();
            variableListMenuItem.Text = open;
            variableListMenuItem.Click += new EventHandler(VariableListButton_Click);

            this.ContextMenuStrip.Items.Add(variableListMenuItem);
        }


        /// <summary>
        /// Nothing changes unless Tag holds a JToken. For example, Name "" with OrderNumber 5
        /// yields the label TOPIC5.
        /// </summary>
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
        /// PageControl.CloseUI runs before the field is cleared. After this the click handlers and
        /// a repeated call would meet null references, so this must be the final call.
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
                // The form gets this topic's token before ShowDialog so it opens on this topic.
                // ShowDialog blocks until the form closes.
                UpdateSytavikMQTTSystemVariableListPageForm dialogForm = AppSession.GetAppBean("UpdateSytavikMQTTSystemVariableListPageForm").GetValue<UpdateSytavikMQTTSystemVariableListPageForm>();
                dialogForm.Tag = nodeData;
                dialogForm.ShowDialog(GUIStack.Peek());
                // Re-renders the browse control after the modal form returns, so it can reflect
                // what the form changed.
                PageControl.RenderUI();
            }
        }

        private void ShowBrowseVariableList()
        {
            JToken nodeData = Tag as JToken;
            if (nodeData != null)
            {
                // Tag is assigned before RenderUI so the control draws this topic rather than the
                // previous one.
                PageControl.Tag = nodeData;
                PageControl.RenderUI();
                // The explorer is looked up by bean name on each click. A null result skips
                // ShowControl, but the control has already been re-rendered.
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
