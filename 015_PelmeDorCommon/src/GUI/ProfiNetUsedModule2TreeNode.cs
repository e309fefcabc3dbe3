/*
 * Shows one used PROFINET module as a tree node whose caption is GSDName, an underscore and a
 * two-digit PositionName. Its children are sub-modules, found by two chained requests: first the
 * sub-module hub by the module id, then the sub-module list by the hub id. A click shows the
 * sub-module browse page, while a double-click or the Edit item opens the update dialog and then
 * refetches the module to refresh Tag and caption. The Add item loops an add form tagged with the
 * hub, and the Delete item sends the removal on a worker thread, then refreshes the parent hub's
 * module list on the GUI thread. ShieldEvent blocks these actions from running while another one,
 * or RenderUI, is in progress.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// Exposed as a bean; implements IProfiNetSubModuleHubTreeNode, unlike the hub node, which
    /// implements IProfiNetModuleHubTreeNode.
    /// </summary>
    [AppUI(Name = "ProfiNetUsedModule2TreeNode", Type = typeof(ProfiNetUsedModule2TreeNode))]
    public class ProfiNetUsedModule2TreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, IProfiNetSubModuleHubTreeNode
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
        /// 子模块列表浏览页面控件
        /// </summary>
        [AppResource("ProfiNetSubModuleList2BrowsePageControl")]
        public ProfiNetSubModuleList2BrowsePageControl PageControl;

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// ShieldEvent stays true for the whole render, so clicks and menu items that arrive
        /// meanwhile are ignored. It is cleared again at the end and on the early return.
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;
            JToken moduleJToken = Tag as JToken;
            if (moduleJToken == null)
            {
                ShieldEvent = false;
                return;
            }

            string moduleId = moduleJToken.Value<string>("Id");
            string gsdName = moduleJToken.Value<string>("GSDName");
            string positionName = moduleJToken.Value<string>("PositionName");

            // The position is left-padded to two digits only when shorter. For example, GSDName
            // "G" with PositionName "3" gives "G_03", while "12" and "123" stay unpadded.
            string slotText = positionName;
            int subSlotIndexLength = positionName.Length;

            if (subSlotIndexLength < 2)
            {
                slotText = positionName.PadLeft(2, '0');
            }

            StringBuilder sb = new StringBuilder(gsdName);
            sb.Append("_");
            sb.Append(slotText);

            Text = sb.ToString();

            string addButtonText = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Add}");
            string editButtonText = LanguageHelper.Translate("${ProfiNet.GUI.Module.Button.Edit}");
            string deleteButtonText = LanguageHelper.Translate("${ProfiNet.GUI.Module.Button.Delete}");

            ContextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem addButton = new ToolStripMenuItem();
            addButton.Text = addButtonText;
            addButton.Click += AddButton_Click;
            ToolStripMenuItem editButton = new ToolStripMenuItem();
            editButton.Text = editButtonText;
            editButton.Click += EditButton_Click;
            ToolStripMenuItem deleteButton = new ToolStripMenuItem();
            deleteButton.Text = deleteButtonText;
            deleteButton.Click += DeleteButton_Click;

            // Menu order is Add, Edit, Delete; each item leads to one of the private handlers
            // below.
            ContextMenuStrip.Items.AddRange(new ToolStripItem[] { addButton, editButton, deleteButton });

            // Children are built by the same method that rebuilds them later, so the first render
            // and later refreshes give the same tree.
            RefreshSubModuleList();

            ShieldEvent = false;
        }

        /// <summary>
        /// Same teardown order as the hub node. After this call the injected resources are null and
        /// the node cannot be used again.
        /// </summary>
        public void CloseUI()
        {
            if (Nodes != null)
            {
                if (Nodes.Count > 0)
                {
                    foreach (TreeNode node in Nodes)
                    {
                        // Only children that implement both IAppUI and IAppUICloser are closed,
                        // but Clear removes all of them.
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
                PageControl = null;
            }

            LanguageHelper = null;
            GUIStack = null;
            ServerClient = null;
            AppSession = null;
        }

        public override void OnClick()
        {
            BrowseSubModuleList();
        }

        public override void OnDoubleClick()
        {
            EditModule();
        }

        /// <summary>
        /// Always closes and removes existing children first, then rebuilds them. If either request
        /// fails or returns nothing, the node is left with no children and is not expanded.
        /// </summary>
        public void RefreshSubModuleList()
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

            JToken moduleJToken = Tag as JToken;
            if (moduleJToken == null)
            {
                return;
            }

            string moduleId = moduleJToken.Value<string>("Id");

            log.Debug("调用数据库模块获取PROFIENT子模块集线器");          

            JToken hubJToken = null;

            // First step: the module id leads to its sub-module hub object. Only the hub's "Id" is
            // needed for the next request.
            ServerClient.CreateRequest("/ProfiNet/Sub/Module/GetHubByParentId", moduleId)
                .Success(delegate (object subModuleHubObject)
                {
                    log.Debug("数据库模块成功获取PROFIENT子模块集线器");
                    hubJToken = subModuleHubObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取PROFIENT子模块集线器");
                })
                .Request();

            // Without a hub there is nothing to list, so the node keeps no children.
            if (hubJToken == null)
            {
                return;
            }

            string hubId = hubJToken.Value<string>("Id");

            log.Debug("调用业务模块获取PROFINET子模块列表");         

            JArray subModuleJArray = null;

            // Second step: the hub id gives the sub-module list. As with the first request, the
            // result is read right after Request() returns.
            ServerClient.CreateRequest("/Business/ProfiNet/Sub/GetModuleList", hubId)
                .Success(delegate (object subModuleListObject) {
                    log.Debug("业务模块成功获取PROFINET子模块列表");
                    subModuleJArray = subModuleListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "业务模块未能成功获取PROFINET子模块列表");

                })
                .Request();

            if (subModuleJArray == null)
            {
                return;
            }

            if (subModuleJArray.Count < 1)
            {
                return;
            }

            // IsVirtual is tested before IsFixed, so a sub-module with both flags true becomes a
            // virtual node. Only when neither flag is true does it become a used sub-module node.
            foreach (JToken subModuleJToken in subModuleJArray)
            {
                bool isVirtual = subModuleJToken.Value<bool>("IsVirtual");
                bool isFixed = subModuleJToken.Value<bool>("IsFixed");

                if (isVirtual)
                {
                    // Tag is set before RenderUI so the child can build itself from the sub-module
                    // JSON.
                    ProfiNetVirtualSubModule2TreeNode subModuleNode = AppSession.GetAppBean("ProfiNetVirtualSubModule2TreeNode").GetValue<ProfiNetVirtualSubModule2TreeNode>();
                    subModuleNode.Tag = subModuleJToken;
                    subModuleNode.RenderUI();

                    Nodes.Add(subModuleNode);
                }
                else if (isFixed)
                {
                    ProfiNetFixedSubModule2TreeNode subModuleNode = AppSession.GetAppBean("ProfiNetFixedSubModule2TreeNode").GetValue<ProfiNetFixedSubModule2TreeNode>();
                    subModuleNode.Tag = subModuleJToken;
                    subModuleNode.RenderUI();

                    Nodes.Add(subModuleNode);
                }
                else
                {
                    ProfiNetUsedSubModule2TreeNode subModuleNode = AppSession.GetAppBean("ProfiNetUsedSubModule2TreeNode").GetValue<ProfiNetUsedSubModule2TreeNode>();
                    subModuleNode.Tag = subModuleJToken;
                    subModuleNode.RenderUI();

                    Nodes.Add(subModuleNode);
                }
            }

            Expand();
        }

        /// <summary>
        /// Placeholder caption and image keys. RenderUI replaces the caption with the GSDName and
        /// slot text.
        /// </summary>
        public ProfiNetUsedModule2TreeNode()
        {
            this.IsFolder = false;
            this.ExpandImageKey = "ProfiNetModule";
            this.CollapseImageKey = "ProfiNetModule";
            this.ImageKey = "ProfiNetModule";
            this.SelectedImageKey = "ProfiNetModule";
            this.Name = "ProfiNetUsedModuleTreeNode";
            this.Text = "ProfiNet Module";
        }

        /// <summary>
        /// Opens the update form modally with the current module JSON and ignores its result.
        /// Afterwards it refetches the module by id, whatever the user did. On success both Tag and
        /// caption are replaced; on failure an error is logged and the old Tag and caption remain.
        /// </summary>
        private void EditModule()
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                JToken moduleJToken = Tag as JToken;
                if (moduleJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                string moduleId = moduleJToken.Value<string>("Id");

                ProfiNetModule2UpdatePageForm moduleUpdatePageForm = AppSession.GetAppBean("ProfiNetModule2UpdatePageForm").GetValue<ProfiNetModule2UpdatePageForm>();
                moduleUpdatePageForm.Tag = moduleJToken;
                // The dialog's owner is the top of the GUI stack, so the update form stays modal
                // to the current screen.
                moduleUpdatePageForm.ShowDialog(GUIStack.Peek());

                log.Debug("调用业务模块获取PROFINET模块");            

                JToken moduleJToken1 = null;

                ServerClient.CreateRequest("/Business/ProfiNet/GetModule", moduleId)
                    .Success(delegate (object moduleObject1) { 
                        log.Debug("业务模块成功获取PROFINET模块");
                        moduleJToken1 = moduleObject1 as JToken;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "业务模块未能成功获取PROFINET模块");
                    })
                    .Request();

                // A failed fetch clears ShieldEvent before returning so later edits are still
                // possible.
                if(moduleJToken1 == null)
                {
                    log.Error("无法获取PROFINET模块");
                    ShieldEvent = false;
                    return;
                }

                Tag = null;
                // Later clicks, edits and deletes read the fresh module JSON from Tag.
                Tag = moduleJToken1;

                string gsdName = moduleJToken1.Value<string>("GSDName");
                string positionName = moduleJToken1.Value<string>("PositionName");

                string slotText = positionName;
                int subSlotIndexLength = positionName.Length;

                // Same two-digit padding as RenderUI, so the caption after an edit matches a fresh
                // render.
                if (subSlotIndexLength < 2)
                {
                    slotText = positionName.PadLeft(2, '0');
                }

                StringBuilder sb = new StringBuilder(gsdName);
                sb.Append("_");
                sb.Append(slotText);

                Text = sb.ToString();

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Reuses the single injected sub-module page control, re-tagging it with this module and
        /// re-rendering it on each click. ShieldEvent is reset on both exits.
        /// </summary>
        private void BrowseSubModuleList()
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                JToken moduleJToken = Tag as JToken;
                if (moduleJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                PageControl.Tag = moduleJToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;

                BaseTRExplorer tRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                tRExplorer.ShowControl(PageControl);
                
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Looks up the sub-module hub the same way RefreshSubModuleList does. If no hub comes
        /// back, it returns without showing a form.
        /// </summary>
        private void AddSubModule()
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                JToken moduleJToken = Tag as JToken;
                if (moduleJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                string moduleId = moduleJToken.Value<string>("Id");

                log.Debug("调用数据库模块获取PROFIENT子模块集线器");
               

                JToken hubJToken = null;

                ServerClient.CreateRequest("/ProfiNet/Sub/Module/GetHubByParentId", moduleId)
                    .Success(delegate (object subModuleHubObject)
                    {
                        log.Debug("数据库模块成功获取PROFIENT子模块集线器");
                        hubJToken = subModuleHubObject as JToken;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFIENT子模块集线器");
                    })
                    .Request();

                if(hubJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                Control containerControl = GUIStack.Peek();
                // Starting at Yes makes the add dialog appear at least once. It is shown again for
                // as long as it returns Yes.
                DialogResult dr = DialogResult.Yes;
                ProfiNetSubModuleAddPageForm subModuleAddPageForm = AppSession.GetAppBean("ProfiNetSubModuleAddPageForm").GetValue<ProfiNetSubModuleAddPageForm>();
                // The add form receives the hub JSON, not the module JSON that the update form
                // gets.
                subModuleAddPageForm.Tag = hubJToken;
                subModuleAddPageForm.RenderUI();

                while (dr == DialogResult.Yes)
                {
                    dr = subModuleAddPageForm.ShowDialog(containerControl);

                    // Without a TreeView, the node is detached and the refresh runs without
                    // BeginUpdate and EndUpdate.
                    TreeView treeView = this.TreeView;
                    if (treeView != null)
                    {
                        treeView.BeginUpdate();//添加模块更新列表前加上这段可解决界面刷新问题
                    }

                    // The children are rebuilt after every showing, whatever the dialog returned.
                    RefreshSubModuleList();

                    if (treeView != null)
                    {
                        treeView.EndUpdate();
                    }
                }

                // The form is rendered once before the loop and closed and disposed only after the
                // loop ends.
                subModuleAddPageForm.CloseUI();
                subModuleAddPageForm.Dispose();

                ShieldEvent = false;
            }
        }


        private void AddButton_Click(object sender, EventArgs e)
        {
            AddSubModule();
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            EditModule();
        }

        /// <summary>
        /// The delete request runs on a new thread so the GUI thread is not blocked. ShieldEvent is
        /// cleared straight after the thread starts, so it covers only the launch, not the request
        /// itself.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                JToken moduleJToken = Tag as JToken;
                if (moduleJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                string moduleId = moduleJToken.Value<string>("Id");

                log.Debug("调用异步任务模块删除PROFINET模块");
                Thread thread = new Thread(new ThreadStart(delegate {
                    // The GUI update below runs after Request() whether the Success or the Error
                    // delegate was called.
                    ServerClient.CreateRequest("/Actuator/ProfiNet/DeleteModule", moduleId)
                        .Success(delegate (object result)
                        {
                            log.Debug("异步任务模块成功删除PROFINET模块");
                        })
                        .Error(delegate (Exception ex)
                        {
                            log.Error(ex, "异步任务模块未能成功删除PROFINET模块");
                        })
                        .Request();

                    // Invoke runs the refresh on the thread that owns RootGUI, the thread that may
                    // change tree nodes.
                    GUIStack.RootGUI.Invoke(new ThreadStart(delegate
                    {
                        TreeNode parentNode = Parent;
                        if (parentNode == null)
                        {
                            return;
                        }
                        // Only a parent that implements IProfiNetModuleHubTreeNode is refreshed;
                        // otherwise the tree is left as it is.
                        if (parentNode is IProfiNetModuleHubTreeNode)
                        {
                            IProfiNetModuleHubTreeNode appUI = parentNode as IProfiNetModuleHubTreeNode;
                            if (appUI == null)
                            {
                                return;
                            }

                            // The parent's refresh closes and removes every module node, this one
                            // included, and rebuilds them from the server. The module therefore
                            // disappears from the tree only if the server no longer lists it.
                            appUI.RefreshModuleList();
                        }
                    }));
                }));
                thread.Start();
                ShieldEvent = false;
            }
        }
    }
}
