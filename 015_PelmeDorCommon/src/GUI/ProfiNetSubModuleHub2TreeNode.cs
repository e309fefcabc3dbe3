/*
 * Groups the submodules of one PROFINET module under a single tree node whose Tag holds the
 * module's JSON. RenderUI and RefreshSubModuleList both ask the event server's GetModuleList
 * endpoint for the submodules of the module's Id. They add one child per entry, choosing the
 * virtual, fixed or used node type from the entry's flags. A single click shows the injected list
 * browse page. A double click or the Add menu item runs a loop of the add dialog and rebuilds the
 * children after each close. RenderUI, BrowseSubModuleList and AddSubModule share ShieldEvent, so
 * a click that arrives while one of them runs is ignored.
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
    /// <summary>
    /// Shares IProfiNetSubModuleHubTreeNode with ProfiNetSubModuleHubTreeNode. This version builds
    /// the "2" variants of the child nodes.
    /// </summary>
    [AppUIAttribute(Name = "ProfiNetSubModuleHub2TreeNode", Type = typeof(ProfiNetSubModuleHub2TreeNode))]
    public class ProfiNetSubModuleHub2TreeNode : TRTreeNode, IAppUI, IProfiNetSubModuleHubTreeNode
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
        /// List page shown on a single click. BrowseSubModuleList re-targets it at this module
        /// every time, and CloseUI closes it.
        /// </summary>
        [AppResourceAttribute("ProfiNetSubModuleListBrowsePageControl")]
        public ProfiNetSubModuleListBrowsePageControl PageControl;

        /// <summary>
        /// Guard flag. Set on entry to RenderUI, BrowseSubModuleList and AddSubModule and cleared
        /// on each of their return paths; the latter two return at once while it is set.
        /// </summary>
        private bool ShieldEvent = false;

        public void RenderUI()
        {
            // The guard stays raised for the whole render, including the server round trip.
            ShieldEvent = true;
            //模块
            JToken rModule = Tag as JToken;
            if(rModule == null){
                ShieldEvent = false;
                return;
            }
            //模块Id
            string rId = rModule.Value<string>("Id");

            //基于语言资源的菜单标签
            String rMenuText = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Hub.Name}");
            //添加
            String rMenuAddButtonLabel = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Add}");

            //界面标签
            Text = rMenuText;

            //加载右键菜单
            ContextMenuStrip = new ContextMenuStrip();

            //右键菜单
            ToolStripMenuItem rMenuAddButton = new ToolStripMenuItem();
            rMenuAddButton.Text = rMenuAddButtonLabel;
            // The Add item leads into the same add loop as a double click.
            rMenuAddButton.Click += new EventHandler(AddButton_Click);

            //PROFINET子模块添加菜单项
            ContextMenuStrip.Items.Add(rMenuAddButton);

            //==================================
            //业务模块所支持的类型列表
            //==================================
            log.Debug("调用业务模块获取PROFINET子模块列表");
            // Only the Success callback fills this variable. The checks below read it as soon as
            // Request() returns, so the list is used only if the callback has run by then. An
            // error, or a reply that is not a JArray, leaves it null.
            JArray rModuleJArray = null;
            ServerClient.CreateRequest("/Business/ProfiNet/Sub/GetModuleList", rId)
                .Success((Object moduleListObject) => {
                    log.Debug("业务模块成功获取PROFINET子模块列表");
                    rModuleJArray = moduleListObject as JArray;
                })
                .Error((Exception ex) => {
                    log.Error(ex, "业务模块未能成功获取PROFINET子模块列表");
                })
                .Request();
            if(rModuleJArray == null){
                ShieldEvent = false;
                return;
            }
            // An empty list leaves the node without children. Both early returns release the
            // guard.
            if(rModuleJArray.Count < 1){
                ShieldEvent = false;
                return;
            }

            //加载PROFINET子模块/实例列表
            foreach(JToken module in rModuleJArray){
                // A flag that is missing reads as false. IsVirtual is tested first, so an entry
                // with both flags set becomes a virtual node, and one with neither becomes a used
                // node.
                bool rIsVirtual = module.Value<bool>("IsVirtual");
                bool rIsFixed = module.Value<bool>("IsFixed");
                if(rIsVirtual){
                    //虚拟模块
                    ProfiNetVirtualSubModule2TreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetVirtualSubModule2TreeNode").GetValue<ProfiNetVirtualSubModule2TreeNode>();
                    // The child gets the entry object itself as its Tag and is rendered before it
                    // is added, so it enters the tree with its label and menu already set.
                    rSubModuleTreeNode.Tag = module;
                    rSubModuleTreeNode.RenderUI();
                    //添加到下级子目录树
                    Nodes.Add(rSubModuleTreeNode);
                }else{
                    if(rIsFixed){
                        ProfiNetFixedSubModule2TreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetFixedSubModule2TreeNode").GetValue<ProfiNetFixedSubModule2TreeNode>();
                        rSubModuleTreeNode.Tag = module;
                        rSubModuleTreeNode.RenderUI();
                        //添加到下级子目录树
                        Nodes.Add(rSubModuleTreeNode);
                    }else{
                        ProfiNetUsedSubModule2TreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetUsedSubModule2TreeNode").GetValue<ProfiNetUsedSubModule2TreeNode>();
                        rSubModuleTreeNode.Tag = module;
                        rSubModuleTreeNode.RenderUI();
                        //添加到下级子目录树
                        Nodes.Add(rSubModuleTreeNode);
                    }
                }
            }
            ShieldEvent = false;
        }

        /// <summary>
        /// Children that implement IAppUICloser are closed, then all children are removed. After
        /// that the page control is closed and the injected references are dropped.
        /// </summary>
        public void CloseUI()
        {
            if(Nodes != null){
                if(Nodes.Count > 0){
                    foreach(TreeNode rChild in Nodes){
                        if(rChild is IAppUI rAppUI){
                            (rAppUI as IAppUICloser)?.CloseUI();
                        }
                    }
                    Nodes.Clear();
                }
            }

            if(PageControl != null){
                PageControl.CloseUI();
                PageControl = null;
            }

            GUIStack = null;

            LanguageHelper = null;

            ServerClient = null;

            AppSession = null;
        }

        /// <summary>
        /// A single click browses the module's submodule list, while a double click starts adding
        /// submodules.
        /// </summary>
        public override void OnClick()
        {
            BrowseSubModuleList();
        }

        public override void OnDoubleClick()
        {
            AddSubModule();
        }

        /// <summary>
        /// 刷新PROFINET子模块/实例目录树节点。
        /// </summary>
        public void RefreshSubModuleList()
        {
            // Unlike RenderUI, this first closes and removes the existing children, so repeated
            // calls do not pile up duplicates. It neither checks nor sets ShieldEvent, which is
            // what lets AddSubModule call it while holding the guard.
            if(Nodes != null){
                if(Nodes.Count > 0){
                    foreach(TreeNode rChild in Nodes){
                        if(rChild is IAppUI rAppUI){
                            (rAppUI as IAppUICloser)?.CloseUI();
                        }
                    }
                    Nodes.Clear();
                }
            }

            // If there is no module in Tag, the node is left empty.
            if(!(Tag is JToken rModule)){
                return;
            }
            //模块Id
            string rId = rModule.Value<string>("Id");

            //==================================
            //业务模块所支持的类型列表
            //==================================
            log.Debug("调用业务模块获取PROFINET子模块列表");
            JArray rModuleJArray = null;
            ServerClient.CreateRequest("/Business/ProfiNet/Sub/GetModuleList", rId)
                .Success((Object moduleListObject) => {
                    log.Debug("业务模块成功获取PROFINET子模块列表");
                    rModuleJArray = moduleListObject as JArray;
                })
                .Error((Exception ex) => {
                    log.Error(ex, "业务模块未能成功获取PROFINET子模块列表");
                })
                .Request();
            // A failed or empty fetch leaves the node childless, because the old children were
            // already removed above.
            if(rModuleJArray == null){
                return;
            }
            if(rModuleJArray.Count < 1){
                return;
            }

            //加载PROFINET子模块/实例列表
            foreach(JToken module in rModuleJArray){
                bool rIsVirtual = module.Value<bool>("IsVirtual");
                bool rIsFixed = module.Value<bool>("IsFixed");
                if(rIsVirtual){
                    ProfiNetVirtualSubModule2TreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetVirtualSubModule2TreeNode").GetValue<ProfiNetVirtualSubModule2TreeNode>();
                    rSubModuleTreeNode.Tag = module;
                    rSubModuleTreeNode.RenderUI();
                    Nodes.Add(rSubModuleTreeNode); //添加到下级子目录树
                }else{
                    if(rIsFixed){
                        ProfiNetFixedSubModule2TreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetFixedSubModule2TreeNode").GetValue<ProfiNetFixedSubModule2TreeNode>();
                        rSubModuleTreeNode.Tag = module;
                        rSubModuleTreeNode.RenderUI();
                        Nodes.Add(rSubModuleTreeNode); //添加到下级子目录树
                    }else{
                        ProfiNetUsedSubModule2TreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetUsedSubModule2TreeNode").GetValue<ProfiNetUsedSubModule2TreeNode>();
                        rSubModuleTreeNode.Tag = module;
                        rSubModuleTreeNode.RenderUI();
                        Nodes.Add(rSubModuleTreeNode); //添加到下级子目录树
                    }
                }
            }
            // Reached only after at least one child was added, so the node opens to show the fresh
            // list.
            Expand();
        }

        //构造函数
        public ProfiNetSubModuleHub2TreeNode()
        {
            // These defaults last until RenderUI replaces Text with the translated hub label. Name
            // is the same string the older hub uses.
            Name = "ProfiNetSubModuleHubTreeNode";
            Text = "ProfiNet Sub Module Hub";

            IsFolder = false;
            ImageKey = "ProfiNetSubModuleHub";
            CollapseImageKey = "ProfiNetSubModuleHub";
            ExpandImageKey = "ProfiNetSubModuleHub";
            SelectedImageKey = "ProfiNetSubModuleHub";
        }

        //浏览子元素列表
        private void BrowseSubModuleList()
        {
            if(ShieldEvent){
                return;
            }
            ShieldEvent = true;

            if(!(Tag is JToken rModule)){
                ShieldEvent = false;
                return;
            }

            // The page is re-rendered for this module before ShowControl switches the explorer's
            // content area to it.
            PageControl.Tag = rModule;
            PageControl.RenderUI();
            //切换到页面内容区
            PageControl.Dock = DockStyle.Fill;
            BaseTRExplorer rTRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            rTRExplorer.ShowControl(PageControl);

            ShieldEvent = false;
        }

        //添加元素
        private void AddSubModule()
        {
            if(ShieldEvent){
                return;
            }
            ShieldEvent = true;

            if(!(Tag is JToken rModule)){
                ShieldEvent = false;
                return;
            }

            //获取父窗体
            Control rOwner = GUIStack.Peek();

            //模态对话框返回值
            var rResult = DialogResult.Yes;
            //添加PROFINET子模块表单
            ProfiNetSubModuleAddPageForm rSubModuleListAddForm = AppSession.GetAppBean("ProfiNetSubModuleAddPageForm").GetValue<ProfiNetSubModuleAddPageForm>();
            // One form instance is configured and rendered once, then reused for every round of
            // the loop below.
            rSubModuleListAddForm.Tag = rModule;
            rSubModuleListAddForm.RenderUI();
            //只要是返回Yes则继续添加模块表单
            do{
                //这里不直接渲染目录树是因为涉及删除覆盖操作
                rResult = rSubModuleListAddForm.ShowDialog(rOwner);

                //当前节点的TreeView
                TreeView rTHTreeView = TreeView;

                //注意别三下两除二的操作导致目录丢失和闪烁
                rTHTreeView?.BeginUpdate();
                //树目录重新加载
                RefreshSubModuleList();
                // The refresh runs after every close, including the final one that ends the loop.
                // For example, closing with Yes, Yes and then Cancel shows the form three times
                // and rebuilds the children three times. BeginUpdate and EndUpdate hold off
                // repainting while the children are cleared and rebuilt, and both are skipped when
                // the node is not in a TreeView.
                rTHTreeView?.EndUpdate();
            }while(rResult == DialogResult.Yes);

            //释放资源
            rSubModuleListAddForm.CloseUI();
            // The form is closed and disposed once the loop ends. The next AddSubModule call
            // fetches a form from the session again.
            rSubModuleListAddForm.Dispose();

            ShieldEvent = false;
        }

        private void AddButton_Click(Object sender, EventArgs e)
        {
            AddSubModule();
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
