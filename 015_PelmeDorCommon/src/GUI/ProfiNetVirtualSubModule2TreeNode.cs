/*
 * Shows one virtual PROFINET submodule as a leaf node, backed by the JToken in Tag. RenderUI names
 * the node from GSDName and PositionName and adds edit, argument and variable menu items, with no
 * delete. A click shows the variable browse control in the explorer. Editing opens the
 * fixed-submodule update form and does not reload the token or node text afterwards. The
 * ShieldEvent flag blocks nested handling while a handler or RenderUI runs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GUI {

    [AppUI(Name = "ProfiNetVirtualSubModule2TreeNode", Type = typeof(ProfiNetVirtualSubModule2TreeNode))]
    public class ProfiNetVirtualSubModule2TreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser {

        public ProfiNetVirtualSubModule2TreeNode() {
            this.IsFolder = false;
            this.ExpandImageKey = "ProfiNetSubModule";
            this.CollapseImageKey = "ProfiNetSubModule";
            this.ImageKey = "ProfiNetSubModule";
            this.SelectedImageKey = "ProfiNetSubModule";
            this.Name = "ProfiNetVirtualSubModuleTreeNode";
            this.Text = "ProfiNet Submodule";
        }

        [AppResource] public IAppSession AppSession;
        [AppResource] public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;
        [AppResource("LanguageHelper")] public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")] public TorvoLin.IGUIStack GUIStack;
        [AppResource("ProfiNetVariable2BrowsePageControl")] public ProfiNetVariable2BrowsePageControl PageControl;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Re-entrancy guard shared by RenderUI and every handler; each exit path, including the
        /// evend label, resets it.
        /// </summary>
        private bool ShieldEvent = false;


        /// <summary>
        /// Does nothing unless Tag holds a JToken; otherwise sets the text and replaces the context
        /// menu.
        /// </summary>
        public void RenderUI() {
            ShieldEvent = true;
            if (!(this.Tag is JToken sourceToken)) {
                ShieldEvent = false;
                return;
            }

            string gsdName = sourceToken.Value<string>("GSDName");
            string positionName = sourceToken.Value<string>("PositionName") ?? string.Empty;
            string positionNameEdit = positionName;

            // PositionName "7" becomes "07", and a missing one becomes "00", giving text such as
            // "ModB_07".
            if (positionName.Length < 2) {
                positionNameEdit = positionName.PadLeft(2, '0');
            }

            StringBuilder nodeText = new StringBuilder(gsdName);
            nodeText.Append("_");
            nodeText.Append(positionNameEdit);
            this.Text = nodeText.ToString();

            // A fresh strip each time keeps repeated renders from piling up items.
            this.ContextMenuStrip = new ContextMenuStrip();

            // 获取多语言文本
            string editText = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Edit}");
            string argText = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Argument}");
            string varText = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Variable}");

            ToolStripMenuItem editButton = new ToolStripMenuItem();
            editButton.Text = editText;
            editButton.Click += EditButton_Click;

            ToolStripMenuItem argButton = new ToolStripMenuItem();
            argButton.Text = argText;
            argButton.Click += ArgButton_Click;

            ToolStripMenuItem variableButton = new ToolStripMenuItem();
            variableButton.Text = varText;
            variableButton.Click += VariableButton_Click;

            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editButton, argButton, variableButton });
            ShieldEvent = false;
        }

        /// <summary>
        /// Closes the browse control and releases the services; handlers need them, so none should
        /// run after this.
        /// </summary>
        public void CloseUI() {
            if (this.PageControl != null) {
                this.PageControl.CloseUI();
                this.PageControl = null;
            }
            LanguageHelper = null;
            GUIStack = null;
            ServerClient = null;
            AppSession = null;
        }

        /// <summary>
        /// Passes the token to the browse control, re-renders it and docks it into the explorer; a
        /// missing explorer bean makes the click do nothing.
        /// </summary>
        public override void OnClick() {
            if (ShieldEvent) return;
            else ShieldEvent = true;

            if (!(this.Tag is JToken sourceToken)) goto evend;

            var moduleExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            if (moduleExplorer == null) goto evend;

            this.PageControl.Tag = sourceToken;
            this.PageControl.RenderUI();
            this.PageControl.Dock = DockStyle.Fill;
            moduleExplorer.ShowControl(this.PageControl);

        evend:
            ShieldEvent = false;
        }

        public override void OnDoubleClick() {
            this.EditSubModule();
        }

        /// <summary>
        /// Shared by double-click and the Edit menu item; the form gets the same token object, and
        /// the node text is not rebuilt after it closes.
        /// </summary>
        private void EditSubModule() {
            if (ShieldEvent) return;
            else ShieldEvent = true;

            if (!(this.Tag is JToken sourceToken)) goto evend;

            var updatePageForm = AppSession.GetAppBean("ProfiNetFixedSubModule2UpdatePageForm").GetValue<ProfiNetFixedSubModule2UpdatePageForm>();
            updatePageForm.Tag = sourceToken;
            // The modal dialog keeps ShieldEvent set until it closes, with GUIStack.Peek() as its
            // owner window.
            updatePageForm.ShowDialog(GUIStack.Peek());

        evend:
            ShieldEvent = false;
        }

        private void EditButton_Click(object sender, EventArgs e) {
            this.EditSubModule();
        }

        /// <summary>
        /// Opens the argument group editor modally for this token; a Tag that is not a JToken only
        /// clears the guard.
        /// </summary>
        private void ArgButton_Click(object sender, EventArgs e) {
            if (ShieldEvent) return;
            else ShieldEvent = true;

            if (!(this.Tag is JToken sourceToken)) goto evend;

            var argGroupEdit = AppSession.GetAppBean("ProfiNetArgumentGroupEditPageForm").GetValue<ProfiNetArgumentGroupEditPageForm>();
            argGroupEdit.Tag = sourceToken;
            argGroupEdit.ShowDialog(GUIStack.Peek());

        evend:
            ShieldEvent = false;
        }

        /// <summary>
        /// Opens the variable editor modally for this token, with the same guard handling as the
        /// argument editor.
        /// </summary>
        private void VariableButton_Click(object sender, EventArgs e) {
            if (ShieldEvent) return;
            else ShieldEvent = true;

            if (!(this.Tag is JToken sourceToken)) goto evend;

            var variableEdit = AppSession.GetAppBean("ProfiNetVariable2EditPageForm").GetValue<ProfiNetVariable2EditPageForm>();
            variableEdit.Tag = sourceToken;
            variableEdit.ShowDialog(GUIStack.Peek());

        evend:
            ShieldEvent = false;
        }

    }
}
