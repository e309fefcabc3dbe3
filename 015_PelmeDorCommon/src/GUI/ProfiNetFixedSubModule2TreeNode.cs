/*
 * Shows one fixed PROFINET submodule as a leaf in the explorer tree, with the submodule's JSON
 * object held in Tag. RenderUI builds the label from GSDName and a zero-padded PositionName, then
 * attaches a three-item context menu. A single click shows the injected variable browse page for
 * this submodule in the explorer. A double click or the Edit item opens the update dialog, and the
 * Argument and Variable items open their own modal forms fetched from the session. Every handler
 * shares the ShieldEvent flag, so clicks that arrive while one is running, or while its dialog is
 * open, are ignored.
 */
using System;
using Mimevan.Tools;
using NLog;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using TorvoLin;
using System.Text;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// The hub node asks the session for this node by the name in AppUIAttribute. None of the
    /// AppResourceAttribute fields are set in this class, so they must already hold values before
    /// RenderUI or a click handler runs.
    /// </summary>
    [AppUIAttribute(Name = "ProfiNetFixedSubModule2TreeNode", Type = typeof(ProfiNetFixedSubModule2TreeNode))]
    public class ProfiNetFixedSubModule2TreeNode : TRTreeNode, IAppUI
    {
        [AppResourceAttribute]
        public IAppSession AppSession;

        [AppResourceAttribute]
        public IEventServerClient ServerClient;

        [AppResourceAttribute("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResourceAttribute("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Browse page that OnClick shows. Its Tag is overwritten with this submodule on every
        /// click, and CloseUI closes it and drops the reference.
        /// </summary>
        [AppResourceAttribute("ProfiNetVariable2BrowsePageControl")]
        public ProfiNetVariable2BrowsePageControl PageControl;

        /// <summary>
        /// Re-entrancy guard shared by RenderUI and every click handler. Each one sets it on entry
        /// and clears it on each return path, and the handlers return at once while it is set.
        /// </summary>
        private bool ShieldEvent = false;

        public void RenderUI()
        {
            ShieldEvent = true;

            // Without a JSON object in Tag the node keeps its constructor label and gets no
            // context menu.
            if(!(Tag is JToken SubModuleJToken)){
                ShieldEvent = false;
                return;
            }

            string rGSDName = SubModuleJToken.Value<string>("GSDName");
            string rPositionName = SubModuleJToken.Value<string>("PositionName") ?? string.Empty;
            string rPositionNameFixed = rPositionName;
            // A missing PositionName is treated as empty, so rendering completes and ShieldEvent
            // is cleared for later clicks on this node.
            int rPostionNameLength = rPositionName.Length;
            // Positions shorter than two characters are left-padded with '0'. For example, GSDName
            // "X" with PositionName "3" gives "X_03", "12" stays "X_12", and an empty position
            // becomes "X_00".
            if(rPostionNameLength < 2){
                rPositionNameFixed = rPositionName.PadLeft(2, '0');
            }
            StringBuilder rTextBuilder = new StringBuilder(rGSDName);
            rTextBuilder.Append("_");
            rTextBuilder.Append(rPositionNameFixed);
            Text = rTextBuilder.ToString();

            // A new menu replaces any earlier one, so a second RenderUI call does not add the
            // items twice.
            this.ContextMenuStrip = new ContextMenuStrip();

            //编辑
            string rEditButtonLabel = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Edit}");
            //参数设置
            string rArgButtonLabel = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Argument}");
            //变量管理
            string rVariableButtonLabel = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Variable}");

            //右键菜单
            ToolStripMenuItem rEditButton = new ToolStripMenuItem();
            rEditButton.Text = rEditButtonLabel;
            rEditButton.Click += new EventHandler(EditButton_Click);
            ToolStripMenuItem rArgButton = new ToolStripMenuItem();
            rArgButton.Text = rArgButtonLabel;
            rArgButton.Click += new EventHandler(ArgButton_Click);
            ToolStripMenuItem rVariableButton = new ToolStripMenuItem();
            rVariableButton.Text = rVariableButtonLabel;
            rVariableButton.Click += new EventHandler(VariableButton_Click);
            ToolStripItem[] rItemList = {
                rEditButton,
                rArgButton,
                rVariableButton,
            };
            this.ContextMenuStrip.Items.AddRange(rItemList);

            ShieldEvent = false;
        }

        public void CloseUI()
        {
            if(PageControl != null){
                PageControl.CloseUI();
                PageControl = null;
            }

            LanguageHelper = null;

            GUIStack = null;

            ServerClient = null;

            AppSession = null;
        }

        /// <summary>
        /// Points the shared PageControl at this submodule, re-renders it and docks it to fill,
        /// then has the explorer switch its content area to it.
        /// </summary>
        public override void OnClick()
        {
            if(ShieldEvent){
                return;
            }
            ShieldEvent = true;

            if(!(Tag is JToken SubModuleJToken)){
                ShieldEvent = false;
                return;
            }

            //切换到模块页面内容区
            BaseTRExplorer rTRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            // If the session yields no explorer, nothing is shown and the guard is released.
            if(rTRExplorer == null){
                ShieldEvent = false;
                return;
            }
            PageControl.Tag = SubModuleJToken;
            PageControl.RenderUI();
            PageControl.Dock = DockStyle.Fill;
            rTRExplorer.ShowControl(PageControl);

            ShieldEvent = false;
        }

        /// <summary>
        /// A double click leads to the same dialog as the Edit menu item.
        /// </summary>
        public override void OnDoubleClick()
        {
            EditSubModule();
        }

        public ProfiNetFixedSubModule2TreeNode()
        {
            IsFolder = false;
            ExpandImageKey = "ProfiNetSubModule";
            CollapseImageKey = "ProfiNetSubModule";
            ImageKey = "ProfiNetSubModule";
            SelectedImageKey = "ProfiNetSubModule";
            Name = "ProfiNetFixedSubModuleTreeNode";
            Text = "ProfiNet Submodule";
        }

        /// <summary>
        /// ShowDialog blocks until the form closes, so ShieldEvent stays set for the whole time the
        /// dialog is open. The form is owned by the window on top of GUIStack.
        /// </summary>
        private void EditSubModule()
        {
            if(ShieldEvent){
                return;
            }
            ShieldEvent = true;

            if(!(Tag is JToken SubModuleJToken)){
                ShieldEvent = false;
                return;
            }

            //创建编辑窗体
            ProfiNetFixedSubModule2UpdatePageForm rEditForm = AppSession.GetAppBean("ProfiNetFixedSubModule2UpdatePageForm").GetValue<ProfiNetFixedSubModule2UpdatePageForm>();
            // The form's Tag refers to the same JToken object as this node's Tag.
            rEditForm.Tag = SubModuleJToken;
            rEditForm.ShowDialog(GUIStack.Peek());

            ShieldEvent = false;
        }

        private void EditButton_Click(Object sender, EventArgs e)
        {
            EditSubModule();
        }

        /// <summary>
        /// Uses the same guarded modal pattern as EditSubModule, but opens the argument group form.
        /// </summary>
        private void ArgButton_Click(Object sender, EventArgs e)
        {
            if(ShieldEvent){
                return;
            }
            ShieldEvent = true;

            if(!(Tag is JToken SubModuleJToken)){
                ShieldEvent = false;
                return;
            }

            ProfiNetArgumentGroupEditPageForm rEditForm = AppSession.GetAppBean("ProfiNetArgumentGroupEditPageForm").GetValue<ProfiNetArgumentGroupEditPageForm>();
            rEditForm.Tag = SubModuleJToken;
            rEditForm.ShowDialog(GUIStack.Peek());

            ShieldEvent = false;
        }

        /// <summary>
        /// Opens the variable edit form modally. This is separate from the browse page that a
        /// single click shows.
        /// </summary>
        private void VariableButton_Click(Object sender, EventArgs e)
        {
            if(ShieldEvent){
                return;
            }
            ShieldEvent = true;

            if(!(Tag is JToken SubModuleJToken)){
                ShieldEvent = false;
                return;
            }

            ProfiNetVariable2EditPageForm rEditForm = AppSession.GetAppBean("ProfiNetVariable2EditPageForm").GetValue<ProfiNetVariable2EditPageForm>();
            rEditForm.Tag = SubModuleJToken;
            rEditForm.ShowDialog(GUIStack.Peek());

            ShieldEvent = false;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
