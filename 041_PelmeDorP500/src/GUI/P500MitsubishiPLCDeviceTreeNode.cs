/*
 * Tree node for a Mitsubishi PLC device whose Tag holds the device JSON. A click hands that JSON
 * to the injected variable browse page, renders it and shows it in the explorer registered in the
 * session as TRExplorer. The context menu adds a variables item that opens the browse form as a
 * modal dialog for the same device. Both paths do nothing when Tag is not a JToken.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GUI;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "P500MitsubishiPLCDeviceTreeNode", Type = typeof(P500MitsubishiPLCDeviceTreeNode))]
    public class P500MitsubishiPLCDeviceTreeNode : P500PLCDeviceTreeNode
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("MitsubishiPLCVariableBrowsePageControl")]
        public MitsubishiPLCVariableBrowsePageControl PageControl;

        #region IGUIService接口实现
        /// <summary>
        /// Closes the base node first, then closes and releases the injected page control.
        /// </summary>
        public override void CloseUI()
        {
            base.CloseUI();
            PageControl.CloseUI();
            PageControl = null;
        }
        #endregion

        #region 重写ITreeViewNode接口实现
        public override void OnClick()
        {
            JToken deviceBean = Tag as JToken;
            if (deviceBean != null)
            {
                // Tag is assigned before RenderUI so that the render step works on the clicked
                // device.
                PageControl.Tag = deviceBean;
                PageControl.RenderUI();
                // If no explorer is registered, the page is still rendered but not shown.
                BaseTRExplorer er = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                if (er != null)
                {
                    er.ShowControl(PageControl);
                }
            }
        }
        #endregion

        #region 构造方法
        public P500MitsubishiPLCDeviceTreeNode()
        {
            // The label comes from the language helper using the ${PLC.GUI.Button.Variables} key.
            string variableListButtonText = TATKConfiguration.LanguageHelper.Translate("${PLC.GUI.Button.Variables}");
            ToolStripMenuItem variableListButton = new ToolStripMenuItem();
            variableListButton.Text = variableListButtonText;
            variableListButton.Click += VariableListButton_Click;

            // Edit and delete come from the base class; the variables item is added last, so it
            // sits at the bottom of the menu.
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { 
                EditDeviceButton, DeleteDeviceButton,variableListButton });
        }
        #endregion
        
        #region 自定义方法
        private void VariableListButton_Click(object sender, EventArgs e)
        {
            JToken deviceView = Tag as JToken;
            if (deviceView != null)
            {
                // The form is fetched from the session on each click and shown modally, with the
                // top of GUIStack as its owner.
                MitsubishiPLCVariableBrowsePageForm form = AppSession.GetAppBean("MitsubishiPLCVariableBrowsePageForm").GetValue<MitsubishiPLCVariableBrowsePageForm>();
                form.Tag = deviceView;
                form.ShowDialog(GUIStack.Peek());
            }
        }
        #endregion
    }
}
