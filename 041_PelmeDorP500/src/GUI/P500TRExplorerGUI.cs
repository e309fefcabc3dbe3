/*
 * Concrete device tree nodes, registered as app beans under the names the hub's FlushDeviceList
 * resolves. Both take the base class's edit and delete items and add a Variables item that opens a
 * variable list form modally with the node's Tag. The Siemens node also shows an injected variable
 * browse control in the explorer when clicked, while the Modbus node's click override is empty.
 */
using Mimevan.Tools.UI.Local;
using System;
using System.Collections.Generic;
using PelmeDor.Common.GUI;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "P500SiemensPLCDeviceTreeNode", Type = typeof(P500SiemensPLCDeviceTreeNode))]
    public class P500SiemensPLCDeviceTreeNode : P500PLCDeviceTreeNode
    {

        [Mimevan.Tools.App.Local.AppResource("SiemensPLCVariableBrowsePageControl")]
        public SiemensPLCVariableBrowsePageControl PageControl;

        /// <summary>
        /// Base resources are released first, then the injected browse control is closed and its
        /// reference dropped.
        /// </summary>
        public override void CloseUI()
        {
            base.CloseUI();
            PageControl.CloseUI();
            PageControl = null;
        }

        /// <summary>
        /// The browse control is re-tagged with this device and rendered before being shown in the
        /// explorer bean named TRExplorer, if one resolves.
        /// </summary>
        public override void OnClick()
        {
            Newtonsoft.Json.Linq.JToken args = Tag as Newtonsoft.Json.Linq.JToken;
            if (args != null)
            {
                PageControl.Tag = args;
                PageControl.RenderUI();
                BaseTRExplorer trExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                if (trExplorer != null)
                {
                    trExplorer.ShowControl(PageControl);
                }
            }
        }
        public P500SiemensPLCDeviceTreeNode()
        {
            string VariableListName = TATKConfiguration.LanguageHelper.Translate("${PLC.GUI.Button.Variables}");

            System.Windows.Forms.ToolStripMenuItem variableListButton = new System.Windows.Forms.ToolStripMenuItem();
            variableListButton.Text = VariableListName;
            variableListButton.Click += VariableListButton_Click;
            // Menu order is Edit, Delete, Variables; the first two items were created by the base
            // constructor, which has already run.
            ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { EditDeviceButton, DeleteDeviceButton, variableListButton });
        }

        private void VariableListButton_Click(object sender, EventArgs e)
        {
            Newtonsoft.Json.Linq.JToken args = Tag as Newtonsoft.Json.Linq.JToken;
            if (args != null)
            {
                SiemensPLCVariableBrowsePageForm p500SiemensPLCVariableListPageForm = AppSession.GetAppBean("SiemensPLCVariableBrowsePageForm").GetValue<SiemensPLCVariableBrowsePageForm>();
                p500SiemensPLCVariableListPageForm.Tag = args;
                p500SiemensPLCVariableListPageForm.ShowDialog(GUIStack.Peek());
            }

        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }

    [AppUI(Name = "ModBusRTUSlaveDeviceTreeNode", Type = typeof(ModBusRTUSlaveDeviceTreeNode))]
    public class ModBusRTUSlaveDeviceTreeNode : P500PLCDeviceTreeNode
    {
        /// <summary>
        /// The empty body means clicking a Modbus node triggers nothing from this class.
        /// </summary>
        public override void OnClick()
        {
        }
        public ModBusRTUSlaveDeviceTreeNode()
        {
            string VariableListName = TATKConfiguration.LanguageHelper.Translate("${PLC.GUI.Button.Variables}");

            System.Windows.Forms.ToolStripMenuItem variableListButton = new System.Windows.Forms.ToolStripMenuItem();
            variableListButton.Text = VariableListName;
            variableListButton.Click += VariableListButton_Click;
            ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { EditDeviceButton, DeleteDeviceButton, variableListButton });
        }

        private void VariableListButton_Click(object sender, EventArgs e)
        {
            Newtonsoft.Json.Linq.JToken args = Tag as Newtonsoft.Json.Linq.JToken;
            if (args != null)
            {
                // The variable form is resolved as a plain Form and receives the node's Tag, the
                // same device JToken checked above.
                System.Windows.Forms.Form p500MitsubishiPLCVariableListPageForm = AppSession.GetAppBean("ModBusSlaveVariableListPageForm").GetValue<System.Windows.Forms.Form>();
                p500MitsubishiPLCVariableListPageForm.Tag = Tag;
                p500MitsubishiPLCVariableListPageForm.ShowDialog(GUIStack.Peek());
            }

        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }






}
