/*
 * Shows one used PROFINET submodule as a leaf node in a tree, backed by the JToken stored in Tag.
 * RenderUI sets the node text from the token's GSDName and PositionName and builds a four-item
 * context menu. A click shows the variable browse control for the token in the explorer. Editing,
 * arguments and variables open modal forms, and deleting sends a server request on a worker thread
 * and then asks the parent hub node to reload. The ShieldEvent flag is shared by every handler and
 * makes it ignore input while another handler, or RenderUI, is running.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// Leaf node for a used submodule; RenderUI must run after Tag holds the submodule token, or
    /// the node keeps its default text and has no context menu.
    /// </summary>
    [AppUI(Name = "ProfiNetUsedSubModule2TreeNode", Type = typeof(ProfiNetUsedSubModule2TreeNode))]
    public class ProfiNetUsedSubModule2TreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        public ProfiNetUsedSubModule2TreeNode()
        {
            this.IsFolder = false;
            this.ExpandImageKey = "ProfiNetSubModule";
            this.CollapseImageKey = "ProfiNetSubModule";
            this.ImageKey = "ProfiNetSubModule";
            this.SelectedImageKey = "ProfiNetSubModule";
            this.Name = "ProfiNetUsedSubModuleTreeNode";
            this.Text = "ProfiNet Submodule";
        }

        /// <summary>
        /// Services this node depends on, marked AppResource; CloseUI drops all of them.
        /// </summary>
        [AppResource] public IAppSession AppSession;
        [AppResource] public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;
        [AppResource("LanguageHelper")] public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")] public TorvoLin.IGUIStack GUIStack;
        [AppResource("ProfiNetVariable2BrowsePageControl")] public ProfiNetVariable2BrowsePageControl PageControl;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Re-entrancy guard: each handler returns at once while it is true, and every path out of
        /// a handler, including the evend label, sets it back to false.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Rebuilds the node text and context menu from the token in Tag; a Tag that is not a
        /// JToken leaves the node untouched.
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;
            if (!(this.Tag is JToken sourceToken))
            {
                ShieldEvent = false;
                return;
            }

            string gsdName = sourceToken.Value<string>("GSDName");
            string positionName = sourceToken.Value<string>("PositionName") ?? string.Empty;
            string positionNameEdit = positionName;

            // Positions shorter than two characters are zero-padded, so GSDName "ModA" with
            // PositionName "3" gives "ModA_03", and a missing PositionName gives "ModA_00"; "12"
            // or "123" are used as they are.
            if (positionName.Length < 2)
            {
                positionNameEdit = positionName.PadLeft(2, '0');
            }

            // A missing GSDName gives an empty prefix, such as "_03".
            StringBuilder nodeText = new StringBuilder(gsdName);
            nodeText.Append("_");
            nodeText.Append(positionNameEdit);
            this.Text = nodeText.ToString();

            // 获取多语言文本
            string editText = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Edit}");
            string argText = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Argument}");
            string varText = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Variable}");
            string delText = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Delete}");

            // A new strip replaces any earlier one, so calling RenderUI again does not duplicate
            // menu items.
            this.ContextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem editButton = new ToolStripMenuItem();
            editButton.Text = editText;
            editButton.Click += EditButton_Click;

            ToolStripMenuItem argButton = new ToolStripMenuItem();
            argButton.Text = argText;
            argButton.Click += ArgButton_Click;

            ToolStripMenuItem variableButton = new ToolStripMenuItem();
            variableButton.Text = varText;
            variableButton.Click += VariableButton_Click;

            ToolStripMenuItem deleteButton = new ToolStripMenuItem();
            deleteButton.Text = delText;
            deleteButton.Click += DeleteButton_Click;

            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editButton, argButton, variableButton, deleteButton });

            ShieldEvent = false;
        }

        /// <summary>
        /// Closes the shared browse control first, then releases the services; the handlers rely on
        /// these fields, so they should not run after this.
        /// </summary>
        public void CloseUI()
        {
            if (this.PageControl != null)
            {
                this.PageControl.CloseUI();
                this.PageControl = null;
            }
            LanguageHelper = null;
            GUIStack = null;
            ServerClient = null;
            AppSession = null;
        }

        /// <summary>
        /// Hands the token to the browse control, re-renders it and shows it filled into the
        /// explorer area.
        /// </summary>
        public override void OnClick()
        {
            if (ShieldEvent) return;
            else ShieldEvent = true;

            if (!(this.Tag is JToken sourceToken)) goto evend;

            // If the explorer bean does not resolve, the click does nothing.
            var moduleExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            if (moduleExplorer == null) goto evend;

            this.PageControl.Tag = sourceToken;
            this.PageControl.RenderUI();
            this.PageControl.Dock = DockStyle.Fill;
            moduleExplorer.ShowControl(this.PageControl);

        evend:
            ShieldEvent = false;
        }

        public override void OnDoubleClick()
        {
            this.EditSubModule();
        }

        /// <summary>
        /// Opens the update form modally, then fetches the submodule again by its Id to refresh Tag
        /// and the node text.
        /// </summary>
        private void EditSubModule()
        {
            if (ShieldEvent) return;
            else ShieldEvent = true;

            if (!(this.Tag is JToken sourceToken)) goto evend;

            string jtokenId = sourceToken.Value<string>("Id");

            var updatePageForm = AppSession.GetAppBean("ProfiNetSubModule2UpdatePageForm").GetValue<ProfiNetSubModule2UpdatePageForm>();
            updatePageForm.Tag = sourceToken;
            // ShowDialog blocks until the form closes, so ShieldEvent stays set for the whole
            // edit.
            updatePageForm.ShowDialog(GUIStack.Peek());

            log.Debug("调用业务模块获取PROFINET子模块");
            JToken moduleJToken = null;
            // moduleJToken stays null unless the Success callback has set it by the time Request
            // returns.
            ServerClient.CreateRequest("/Business/ProfiNet/Sub/GetModule", jtokenId)
                .Success((moduleObject) =>
                {
                    log.Debug("业务模块成功获取PROFINET子模块");
                    moduleJToken = moduleObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功获取PROFINET子模块");
                })
                .Request();

            // On failure the node keeps its old Tag and text.
            if (moduleJToken == null)
            {
                log.Error("无法获取PROFINET子模块");
                goto evend;
            }

            this.Tag = null;
            this.Tag = moduleJToken;

            // 从控制器返回中获取刷新后的数据以刷新UI
            string refGsdName = moduleJToken.Value<string>("GSDName");
            string refPositionName = moduleJToken.Value<string>("PositionName") ?? string.Empty;
            string refPositionNameEdit = refPositionName;

            if (refPositionName.Length < 2)
            {
                refPositionNameEdit = refPositionName.PadLeft(2, '0');
            }

            StringBuilder refNodeText = new StringBuilder(refGsdName);
            refNodeText.Append("_");
            refNodeText.Append(refPositionNameEdit);
            this.Text = refNodeText.ToString();

        evend:
            ShieldEvent = false;
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            this.EditSubModule();
        }

        private void ArgButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent) return;
            else ShieldEvent = true;

            if (!(this.Tag is JToken sourceToken)) goto evend;

            var argGroupEdit = AppSession.GetAppBean("ProfiNetArgumentGroupEditPageForm").GetValue<ProfiNetArgumentGroupEditPageForm>();
            argGroupEdit.Tag = sourceToken;
            argGroupEdit.ShowDialog(GUIStack.Peek());

        evend:
            ShieldEvent = false;
        }

        private void VariableButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent) return;
            else ShieldEvent = true;

            if (!(this.Tag is JToken sourceToken)) goto evend;

            var variableEdit = AppSession.GetAppBean("ProfiNetVariable2EditPageForm").GetValue<ProfiNetVariable2EditPageForm>();
            variableEdit.Tag = sourceToken;
            variableEdit.ShowDialog(GUIStack.Peek());

        evend:
            ShieldEvent = false;
        }

        /// <summary>
        /// Sends the delete for this submodule's Id without blocking the UI thread.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent) return;
            else ShieldEvent = true;

            if (!(this.Tag is JToken sourceToken)) goto evend;

            string jtokenId = sourceToken.Value<string>("Id");

            log.Debug("调用异步任务模块删除PROFINET已用子模块");
            // The request runs on a new thread; the refresh below runs after Request returns,
            // whether it succeeded or failed.
            Thread refreshTask = new Thread(new ThreadStart(() =>
            {
                ServerClient.CreateRequest("/Actuator/ProfiNet/Sub/DeleteModule", jtokenId)
                .Success((_) =>
                {
                    log.Debug("异步任务模块成功删除PROFINET已用子模块");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "异步任务模块未能成功删除PROFINET已用子模块");
                })
                .Request();

                // Tree nodes belong to the UI thread, so the parent refresh is marshalled there
                // through the root window.
                GUIStack.RootGUI.Invoke(new ThreadStart(() => 
                {
                    
                    TreeNode parentNode = Parent;
                    if (parentNode == null) return;

                    // Only a parent that implements the hub interface is asked to reload its
                    // submodule list; any other parent is left alone.
                    if (parentNode is IProfiNetSubModuleHubTreeNode)
                    {
                        IProfiNetSubModuleHubTreeNode profiNetSubModuleHubTreeNode = parentNode as IProfiNetSubModuleHubTreeNode;
                        if (profiNetSubModuleHubTreeNode == null) return;

                        profiNetSubModuleHubTreeNode.RefreshSubModuleList();
                    }
                }));
            }));
            refreshTask.Start();


            // The guard is cleared as soon as the thread starts, not when the delete ends, so the
            // node accepts input again while the delete runs.
            evend:
            ShieldEvent = false;
        }

    }
}
