/*
 * Shows a PLC device as a tree node and opens its variable-browsing views. The device JSON is held
 * in the node's Tag. A click passes that JSON to the injected page control, renders it, and shows
 * it through the "TRExplorer" app bean. The context menu also offers a variables item that opens a
 * modal form for the same device. CloseUI closes the page control and drops the reference to it.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using PelmeDor.Common.GUI;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 西门子PLC TreeNode页面
    /// </summary>
    [AppUI(Name = "SiemensPLCDeviceTreeNode", Type = typeof(SiemensPLCDeviceTreeNode))]
    public class SiemensPLCDeviceTreeNode : PLCDeviceTreeNode
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("SiemensPLCVariableBrowsePageControl")]
        public SiemensPLCVariableBrowsePageControl PageControl;

        public override void CloseUI()
        {
            base.CloseUI();
            this.PageControl.CloseUI();
            // Order matters: the control is closed while the reference is still set, and only then
            // dropped.
            this.PageControl = null;
        }

        public override void OnClick()
        {
            JToken device = this.Tag as JToken;
            // A node whose Tag is not a JToken does nothing on click.
            if(device != null)
            {
                this.PageControl.Tag = device;
                this.PageControl.RenderUI();

                var trexplorer = this.AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                // If the explorer bean yields null, the control has still been rendered but is not
                // shown anywhere.
                if(trexplorer != null)
                {
                    trexplorer.ShowControl(this.PageControl);
                }
            }
        }

        public SiemensPLCDeviceTreeNode()
        {
			// The label is translated once, when the node is built, so the menu keeps the language
			// current at that moment.
			string PLC_GUI_Button_Variables = TATKConfiguration.LanguageHelper.Translate("${PLC.GUI.Button.Variables}");

            ToolStripMenuItem VariableListButton = new ToolStripMenuItem();
            VariableListButton.Text = PLC_GUI_Button_Variables;
            VariableListButton.Click += new EventHandler(VariableListButton_Click);
            // The item order here is the menu order: the inherited edit and delete items come
            // first, then variables.
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[]{
                EditDeviceButton,
                DeleteDeviceButton,
                VariableListButton
             });
        }

        private void VariableListButton_Click(Object sender, EventArgs e)
        {
            JToken device = this.Tag as JToken;
            if(device != null)
            {
                var form = this.AppSession.GetAppBean("SiemensPLCVariableBrowsePageForm").GetValue<SiemensPLCVariableBrowsePageForm>();
                form.Tag = device;
                // The dialog is modal and owned by whatever window is on top of the GUI stack.
                form.ShowDialog(this.GUIStack.Peek());
            }
        }
    }
}
