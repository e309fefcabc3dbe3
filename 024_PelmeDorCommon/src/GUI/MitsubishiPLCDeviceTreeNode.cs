/*
 * Shows a PLC device's details when its tree node is clicked: OnClick passes the node's JSON Tag
 * to the injected page control, renders it, then asks the session's TRExplorer bean to display it.
 * The context menu holds the base edit and delete buttons plus a variables entry that opens a
 * modal browse form bound to the same Tag. CloseUI closes the base node first, then the page
 * control, and clears the reference.
 */
using System;
using System.Windows.Forms;

using NLog;
using Newtonsoft.Json.Linq;

using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

using TorvoLin;


using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI{
    [AppUI(Name = "MitsubishiPLCDeviceTreeNode", Type = typeof(MitsubishiPLCDeviceTreeNode))]
	public class MitsubishiPLCDeviceTreeNode : PLCDeviceTreeNode{
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("MitsubishiPLCVariableBrowsePageControl")]
        public MitsubishiPLCVariableBrowsePageControl PageControl;

        public override void CloseUI() {
            base.CloseUI();
            
            // After this the field is null, so an OnClick arriving after CloseUI would fail on
            // PageControl.
            PageControl.CloseUI();
            PageControl = null;
        }

        public override void OnClick() {
            JToken deviceJToken = Tag as JToken;
            // A null or non-JToken Tag makes the click do nothing; otherwise the Tag is set before
            // RenderUI so the render call already sees this device.
            if(deviceJToken != null) {
                PageControl.Tag = deviceJToken;
                PageControl.RenderUI();

                BaseTRExplorer explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                // If the TRExplorer bean yields no explorer, the page is rendered but never shown.
                if(explorer != null) {
                    explorer.ShowControl(PageControl);
                }
            }
        }

        public MitsubishiPLCDeviceTreeNode() : base() {
            String VariableListText = TATKConfiguration.LanguageHelper.Translate("${PLC.GUI.Button.Variables}");
            ToolStripMenuItem VariableListButton = new ToolStripMenuItem();
            VariableListButton.Text = VariableListText;
            VariableListButton.Click += new EventHandler(VariableListButton_Click);

            // Adding the three items in one call fixes the menu order: edit, delete, variables.
            ContextMenuStrip.Items.AddRange(new ToolStripItem[] { EditDeviceButton, DeleteDeviceButton, VariableListButton });

        }

        private void VariableListButton_Click(Object sender, EventArgs e) {
            JToken deviceJToken = Tag as JToken;
            // The modal form is only opened when the Tag holds device JSON, and it is parented to
            // the window on top of GUIStack.
            if(deviceJToken != null) {
                MitsubishiPLCVariableBrowsePageForm pageForm =
                    AppSession.GetAppBean("MitsubishiPLCVariableBrowsePageForm").GetValue<MitsubishiPLCVariableBrowsePageForm>();

                pageForm.Tag = deviceJToken;
                pageForm.ShowDialog(GUIStack.Peek());
            }
        }
    }
}
