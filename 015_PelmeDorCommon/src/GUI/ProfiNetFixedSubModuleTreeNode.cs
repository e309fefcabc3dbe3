/*
 * Shows one fixed PROFINET submodule as a leaf in the older tree, labelled from the JSON in Tag as
 * the GSD name followed by a bracketed, zero-padded Index. A single click, a double click and the
 * Edit menu item all open the same edit dialog. The Argument item opens the argument group form.
 * All of these share the ShieldEvent guard, so a click that arrives while a dialog is open does
 * nothing.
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

namespace PelmeDor.Common.GUI
{
    [AppUIAttribute(Name = "ProfiNetFixedSubModuleTreeNode", Type = typeof(ProfiNetFixedSubModuleTreeNode))]
    public class ProfiNetFixedSubModuleTreeNode : TRTreeNode, IAppUI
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
        /// Set while RenderUI or a dialog handler runs. The handlers return immediately when it is
        /// set.
        /// </summary>
        private bool ShieldEvent = false;

        public void RenderUI()
        {
            ShieldEvent = true;

            if(!(Tag is JToken SubModuleJToken)){
                ShieldEvent = false;
                return;
            }

            string rGSDName = SubModuleJToken.Value<string>("GSDName");
            string rIndex = SubModuleJToken.Value<string>("Index");
            string rIndexFixed = rIndex;
            int rIndexLength = rIndex.Length;
            // Indexes shorter than two characters are left-padded with '0'. For example, GSDName
            // "X" with Index "5" gives "X [05]", while Index "10" gives "X [10]".
            if(rIndexLength < 2){
                rIndexFixed = rIndex.PadLeft(2, '0');
            }
            Text = $"{rGSDName} [{rIndexFixed}]";

            this.ContextMenuStrip = new ContextMenuStrip();

            //编辑
            string rLabelEdit = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Edit}");
            //参数设置
            string rLabelArg = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Argument}");

            //右键菜单
            ToolStripMenuItem rButtonEdit = new ToolStripMenuItem();
            rButtonEdit.Text = rLabelEdit;
            // Each menu item also carries the node's JToken in its own Tag. The click handlers
            // read the node's Tag rather than the sender's.
            rButtonEdit.Tag = Tag;
            rButtonEdit.Click += new EventHandler(EditButton_Click);
            ToolStripMenuItem rButtonArg = new ToolStripMenuItem();
            rButtonArg.Text = rLabelArg;
            rButtonArg.Tag = Tag;
            rButtonArg.Click += new EventHandler(ArgButton_Click);
            ToolStripItem[] rItemList = {
                rButtonEdit,
                rButtonArg,
            };
            this.ContextMenuStrip.Items.AddRange(rItemList);

            ShieldEvent = false;
        }

        /// <summary>
        /// Only drops the injected references. This node holds no page control or child nodes that
        /// need closing.
        /// </summary>
        public void CloseUI()
        {
            LanguageHelper = null;

            GUIStack = null;

            ServerClient = null;

            AppSession = null;
        }

        /// <summary>
        /// Unlike ProfiNetFixedSubModule2TreeNode, a single click here opens the edit dialog
        /// instead of a browse page.
        /// </summary>
        public override void OnClick()
        {
            EditSubModule();
        }

        public override void OnDoubleClick()
        {
            EditSubModule();
        }

        //构造函数
        public ProfiNetFixedSubModuleTreeNode()
        {
            IsFolder = false;
            ExpandImageKey = "SubModule";
            CollapseImageKey = "SubModule";
            ImageKey = "SubModule";
            SelectedImageKey = "SubModule";
            Name = "ProfiNetFixedSubModuleTreeNode";
            Text = "ProfiNet Submodule";
        }

        /// <summary>
        /// Fetches the edit form from the session and shows it modally over the window on top of
        /// GUIStack. Because ShowDialog blocks, ShieldEvent is cleared only after the dialog
        /// closes.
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
            ProfiNetFixedSubModuleEditPageForm rEditForm = AppSession.GetAppBean("ProfiNetFixedSubModuleEditPageForm").GetValue<ProfiNetFixedSubModuleEditPageForm>();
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

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
