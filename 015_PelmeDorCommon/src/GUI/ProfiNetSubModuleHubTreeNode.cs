/*
 * Older hub node, marked Obsolete, that groups a PROFINET module's submodules in the tree with the
 * module's JSON in Tag. It fetches the submodule list for the module's Id from the event server's
 * GetModuleList endpoint. For each entry it adds a virtual, fixed or used child node, using the
 * node types without the "2" suffix. A single click shows the injected list browse page. A double
 * click or the Add menu item loops the add dialog and rebuilds the children after each close,
 * while ShieldEvent keeps a click from starting one of these paths while another is running.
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
    /// Obsolete makes the compiler warn wherever this type is referenced. The type is still
    /// registered through AppUIAttribute.
    /// </summary>
    [Obsolete]
    [AppUIAttribute(Name = "ProfiNetSubModuleHubTreeNode", Type = typeof(ProfiNetSubModuleHubTreeNode))]
    public class ProfiNetSubModuleHubTreeNode : TRTreeNode, IAppUI, IProfiNetSubModuleHubTreeNode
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
        /// Browse page for the module's submodules. It is pointed at this module on every single
        /// click and closed by CloseUI.
        /// </summary>
        [AppResourceAttribute("ProfiNetSubModuleListBrowsePageControl")]
        public ProfiNetSubModuleListBrowsePageControl PageControl;

        /// <summary>
        /// Guard flag set by RenderUI, BrowseSubModuleList and AddSubModule for as long as each
        /// runs. The two click paths return immediately while it is set.
        /// </summary>
        private bool ShieldEvent = false;

        public void RenderUI()
        {

            // The guard covers the whole render, including the server round trip.
            ShieldEvent = true;
            JToken rModule = Tag as JToken;
            if(rModule == null){
                ShieldEvent = false;
                return;
            }
            string rId = rModule.Value<string>("Id");

            //==================================
            //语言资源处理
            //==================================
            String rMenuText = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Hub.Name}");
            // Both labels come from the language resources, so the node's Text changes from the
            // constructor default to the translated hub name.
            String rMenuButtonLabel = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Button.Add}");

            //界面标签
            Text = rMenuText;

            //加载右键菜单
            ContextMenuStrip = new ContextMenuStrip();

            //右键菜单
            ToolStripMenuItem rSubModuleListAddButton = new ToolStripMenuItem();
            rSubModuleListAddButton.Text = rMenuButtonLabel;
            rSubModuleListAddButton.Click += new EventHandler(AddButton_Click);

            ContextMenuStrip.Items.Add(rSubModuleListAddButton);

            //==================================
            //业务模块所支持的类型列表
            //==================================
            log.Debug("调用业务模块获取PROFINET子模块列表");
            // Only the Success callback assigns this variable, and the null check runs right after
            // Request() returns. A server error, or a reply that is not a JArray, therefore ends
            // the render with no children.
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
            // An empty list likewise adds no children and releases the guard.
            if(rModuleJArray.Count < 1){
                ShieldEvent = false;
                return;
            }

            foreach(JToken module in rModuleJArray){
                // A missing flag counts as false. A virtual entry wins over a fixed one, and
                // entries with neither flag become used-submodule nodes.
                bool rIsVirtual = module.Value<bool>("IsVirtual");
                bool rIsFixed = module.Value<bool>("IsFixed");
                if(rIsVirtual){
                    ProfiNetVirtualSubModuleTreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetVirtualSubModuleTreeNode").GetValue<ProfiNetVirtualSubModuleTreeNode>();
                    // The child node is fetched from the session by its registered name, given the
                    // entry as its Tag and rendered before it is added.
                    rSubModuleTreeNode.Tag = module;
                    rSubModuleTreeNode.RenderUI();
                    Nodes.Add(rSubModuleTreeNode); //添加到下级子目录树
                }else{
                    if(rIsFixed){
                        ProfiNetFixedSubModuleTreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetFixedSubModuleTreeNode").GetValue<ProfiNetFixedSubModuleTreeNode>();
                        rSubModuleTreeNode.Tag = module;
                        rSubModuleTreeNode.RenderUI();
                        Nodes.Add(rSubModuleTreeNode); //添加到下级子目录树
                    }else{
                        ProfiNetUsedSubModuleTreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetUsedSubModuleTreeNode").GetValue<ProfiNetUsedSubModuleTreeNode>();
                        rSubModuleTreeNode.Tag = module;
                        rSubModuleTreeNode.RenderUI();
                        Nodes.Add(rSubModuleTreeNode); //添加到下级子目录树
                    }
                }
            }
            ShieldEvent = false;
        }

        /// <summary>
        /// Closes the children through IAppUICloser where they implement it and clears them all. It
        /// then closes the page control and drops the injected references.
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
        /// A single click opens the list page; a double click enters the add loop.
        /// </summary>
        public override void OnClick()
        {
            BrowseSubModuleList();
        }

        public override void OnDoubleClick()
        {
            AddSubModule();
        }

        public void RefreshSubModuleList()
        {
            // Clears and closes the old children first, so calling this again does not duplicate
            // them. It neither checks nor sets ShieldEvent, which allows AddSubModule to call it
            // while the guard is held.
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

            if(!(Tag is JToken rModule)){
                return;
            }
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

            foreach(JToken module in rModuleJArray){
                bool rIsVirtual = module.Value<bool>("IsVirtual");
                bool rIsFixed = module.Value<bool>("IsFixed");
                if(rIsVirtual){
                    ProfiNetVirtualSubModuleTreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetVirtualSubModuleTreeNode").GetValue<ProfiNetVirtualSubModuleTreeNode>();
                    rSubModuleTreeNode.Tag = module;
                    rSubModuleTreeNode.RenderUI();
                    Nodes.Add(rSubModuleTreeNode); //添加到下级子目录树
                }else{
                    if(rIsFixed){
                        ProfiNetFixedSubModuleTreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetFixedSubModuleTreeNode").GetValue<ProfiNetFixedSubModuleTreeNode>();
                        rSubModuleTreeNode.Tag = module;
                        rSubModuleTreeNode.RenderUI();
                        Nodes.Add(rSubModuleTreeNode); //添加到下级子目录树
                    }else{
                        ProfiNetUsedSubModuleTreeNode rSubModuleTreeNode = AppSession.GetAppBean("ProfiNetUsedSubModuleTreeNode").GetValue<ProfiNetUsedSubModuleTreeNode>();
                        rSubModuleTreeNode.Tag = module;
                        rSubModuleTreeNode.RenderUI();
                        Nodes.Add(rSubModuleTreeNode); //添加到下级子目录树
                    }
                }
            }
            // Reached only when at least one child was added, so the rebuilt list is shown
            // expanded.
            Expand();
        }

        //构造函数
        public ProfiNetSubModuleHubTreeNode()
        {
            // Placeholder label until RenderUI sets the translated hub name.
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

            // The page is re-rendered for this module, docked to fill and then shown in the
            // explorer's content area.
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
            // A single form instance is rendered once and then reused for every pass of the loop.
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
                // The children are rebuilt after every close, including the one that ends the
                // loop. For example, closing with Yes and then No shows the form twice and
                // refreshes twice. The refresh is wrapped in BeginUpdate and EndUpdate only when
                // the node sits in a TreeView.
                rTHTreeView?.EndUpdate();

            }while(rResult == DialogResult.Yes);

            //释放资源
            rSubModuleListAddForm.CloseUI();
            // The form is released after the last pass. The next add starts by fetching a form
            // from the session again.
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
