/*
 * Shows a PROFINET module hub as a tree node. The hub JSON comes from Tag, the module list comes
 * from an event-server request, and one child node is added per module. RenderUI and
 * RefreshModuleList both read the list variable straight after Request(), so they rely on the
 * Success callback having run before Request() returns. A click shows the injected browse page in
 * the explorer. A double-click or the context-menu item opens the add form repeatedly, rebuilding
 * the children after each dialog. The ShieldEvent flag keeps browse and add from re-entering each
 * other, and CloseUI tears down children, the page control and injected resources.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// Registered under its own name so AppSession can create it as a bean. The AppResource fields
    /// are filled from outside, so they must be set before RenderUI or any click handler runs.
    /// </summary>
    [Obsolete]
    [AppUI(Name = "ProfiNetModuleHubTreeNode", Type = typeof(ProfiNetModuleHubTreeNode))]
    public class ProfiNetModuleHubTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, IProfiNetModuleHubTreeNode
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 应用会话
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言助手
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
 
        /// <summary>
        /// 用户界面堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 模块列表浏览页面控件
        /// </summary>
        [AppResource("ProfiNetModuleListBrowsePageControl")]
        public ProfiNetModuleListBrowsePageControl PageControl;

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Sets the translated caption and a one-item context menu, then adds children. Any early
        /// return leaves the caption and menu set but adds no children and skips Expand. It does
        /// not clear existing children, so clearing on repeat calls is left to RefreshModuleList.
        /// </summary>
        public void RenderUI()
        {            
            // Tag must hold the hub JSON object; only its "Id" value is used to ask for modules.
            JToken hubToken = Tag as JToken;
            if (hubToken == null)
            {
                return;
            }

            string hubId = hubToken.Value<string>("Id");

            string text = LanguageHelper.Translate("${ProfiNet.GUI.Module.Hub.Name}");
            string addButtonText = LanguageHelper.Translate("${ProfiNet.GUI.Module.Button.Add}");

            Text = text;

            ContextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem addButton = new ToolStripMenuItem();
            addButton.Text = addButtonText;
            addButton.Click += AddButton_Click;
            ContextMenuStrip.Items.Add(addButton);

            log.Debug("调用业务模块获取PROFINET模块列表");           

            // Captured by the Success delegate. It stays null if the Error delegate runs instead,
            // or if no JArray comes back, and both cases end the method below.
            JArray moduleJArray = null;

            ServerClient.CreateRequest("/Business/ProfiNet/GetModuleList", hubId)
                .Success(delegate (object moduleListObject) {
                    log.Debug("业务模块成功获取PROFINET模块列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "业务模块未能成功获取PROFINET模块列表");
                })
                .Request();

            if (moduleJArray == null)
            {
                return;
            }

            if (moduleJArray.Count < 1)
            {
                return;
            }

            // IsFixed picks the child type. A true value gives a fixed-module node, and anything
            // else gives a used-module node.
            foreach (JToken moduleJToken in moduleJArray)
            {
                bool isFixed = moduleJToken.Value<bool>("IsFixed");

                if (isFixed)
                {
                    // Each child is a fresh bean from AppSession. Tag is set before its RenderUI
                    // because the child builds itself from Tag.
                    ProfiNetFixedModuleTreeNode fixedModuleNode = AppSession.GetAppBean("ProfiNetFixedModuleTreeNode").GetValue<ProfiNetFixedModuleTreeNode>();
                    fixedModuleNode.Tag = moduleJToken;
                    fixedModuleNode.RenderUI();

                    Nodes.Add(fixedModuleNode);
                }
                else
                {
                    ProfiNetUsedModuleTreeNode usedModuleNode = AppSession.GetAppBean("ProfiNetUsedModuleTreeNode").GetValue<ProfiNetUsedModuleTreeNode>();
                    usedModuleNode.Tag = moduleJToken;
                    usedModuleNode.RenderUI();

                    Nodes.Add(usedModuleNode);
                }
            }

            // Expand is reached only when at least one module was added.
            Expand();
        }

        /// <summary>
        /// Closes children first, then the page control, and then nulls the injected resources.
        /// After this the node cannot render, refresh or handle clicks again.
        /// </summary>
        public void CloseUI()
        {
            if (Nodes != null)
            {
                if (Nodes.Count > 0)
                {
                    foreach (TreeNode node in Nodes)
                    {
                        // Only children that implement both IAppUI and IAppUICloser are closed;
                        // every child is still removed by Clear.
                        if (node is IAppUI appUI)
                        {
                            (appUI as IAppUICloser)?.CloseUI();
                        }                        
                    }
                    Nodes.Clear();
                }
            }
            if (PageControl != null)
            {
                PageControl.CloseUI();
                // Nulling the page control keeps a second CloseUI from closing it again.
                PageControl = null;
            }

            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
            AppSession = null;
        }

        public override void OnClick()
        {
            BrowseModuleList();
        }

        public override void OnDoubleClick()
        {
            AddModule();
        }

        /// <summary>
        /// Same fetch as RenderUI, but it first closes and removes the old children so repeated
        /// calls do not duplicate them. Caption and menu are left as they are. This is the method
        /// reached through IProfiNetModuleHubTreeNode when a child module is deleted.
        /// </summary>
        public void RefreshModuleList()
        {
            if (Nodes != null)
            {
                if (Nodes.Count > 0)
                {
                    foreach (TreeNode node in Nodes)
                    {
                        if (node is IAppUI appUI)
                        {
                            (appUI as IAppUICloser)?.CloseUI();
                        }
                    }
                    Nodes.Clear();
                }
            }

            JToken hubJToken = Tag as JToken;
            if (hubJToken == null)
            {
                return;
            }

            string hubId = hubJToken.Value<string>("Id");

            log.Debug("调用业务模块获取PROFINET模块列表");

            JArray moduleJArray = null;

            ServerClient.CreateRequest("/Business/ProfiNet/GetModuleList", hubId)
                .Success(delegate (object moduleListObject) {
                    log.Debug("业务模块成功获取PROFINET模块列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "业务模块未能成功获取PROFINET模块列表");
                })
                .Request();

            if (moduleJArray == null)
            {
                return;
            }

            if (moduleJArray.Count < 1)
            {
                return;
            }

            foreach (JToken moduleJToken in moduleJArray)
            {
                bool isFixed = moduleJToken.Value<bool>("IsFixed");

                if (isFixed)
                {
                    ProfiNetFixedModuleTreeNode fixedModuleNode = AppSession.GetAppBean("ProfiNetFixedModuleTreeNode").GetValue<ProfiNetFixedModuleTreeNode>();
                    fixedModuleNode.Tag = moduleJToken;
                    fixedModuleNode.RenderUI();

                    Nodes.Add(fixedModuleNode);
                }
                else
                {
                    ProfiNetUsedModuleTreeNode usedModuleNode = AppSession.GetAppBean("ProfiNetUsedModuleTreeNode").GetValue<ProfiNetUsedModuleTreeNode>();
                    usedModuleNode.Tag = moduleJToken;
                    usedModuleNode.RenderUI();

                    Nodes.Add(usedModuleNode);
                }
            }

            Expand();
        }

        /// <summary>
        /// Placeholder caption until RenderUI replaces it with the translated hub name.
        /// </summary>
        public ProfiNetModuleHubTreeNode()
        {
            this.IsFolder = false;
            this.ExpandImageKey = "ProfiNetModuleHub";
            this.CollapseImageKey = "ProfiNetModuleHub";
            this.ImageKey = "ProfiNetModuleHub";
            this.SelectedImageKey = "ProfiNetModuleHub";
            this.Name = "ProfiNetModuleTreeNodeHub";
            this.Text = "ProfiNet Module Hub";
        }

        /// <summary>
        /// Reuses the single injected page control, re-tagging and re-rendering it on every click.
        /// ShieldEvent is cleared on every exit path so later clicks still work.
        /// </summary>
        private void BrowseModuleList()
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                JToken hubJToken = Tag as JToken;
                if (hubJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                PageControl.Tag = hubJToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;

                BaseTRExplorer tRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                tRExplorer.ShowControl(PageControl);
                
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Renders the add form once and shows it modally for as long as it returns Yes. After each
        /// showing it rebuilds the children. Any other result, such as Cancel, ends the loop, after
        /// which the form is closed and disposed.
        /// </summary>
        private void AddModule()
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                JToken hubJToken = this.Tag as JToken;
                if (hubJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                // The top of the GUI stack is used as the dialog owner.
                Control containerControl = GUIStack.Peek();
                ProfiNetModuleAddPageForm moduleAddPageForm = AppSession.GetAppBean("ProfiNetModuleAddPageForm").GetValue<ProfiNetModuleAddPageForm>();
                moduleAddPageForm.Tag = hubJToken;
                moduleAddPageForm.RenderUI();

                // Starting at Yes guarantees the dialog is shown at least once.
                DialogResult dr = DialogResult.Yes;

                while (dr == DialogResult.Yes)
                {
                    dr = moduleAddPageForm.ShowDialog(containerControl);

                    // TreeView is null when the node is not attached to a tree. In that case the
                    // refresh runs without batching redraws.
                    TreeView treeView = this.TreeView;
                    if (treeView != null)
                    {
                        treeView.BeginUpdate();
                    }

                    RefreshModuleList();

                    if (treeView != null)
                    {
                        treeView.EndUpdate();
                    }
                }

                moduleAddPageForm.CloseUI();
                moduleAddPageForm.Dispose();

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// The context-menu path leads to the same add flow as a double-click.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            AddModule();
        }
    }
}
