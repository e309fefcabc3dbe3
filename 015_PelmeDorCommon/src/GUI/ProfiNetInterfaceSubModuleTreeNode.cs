/*
 * Shows one PROFINET interface submodule as a leaf tree node whose data is the JToken held in Tag.
 * RenderUI must run after Tag is set: it names the node "GSDName_PositionName" and attaches a
 * context menu with a single localized edit item. A single click loads the shared browse page with
 * this submodule and shows it in the explorer. A double click and the edit menu item both go
 * through EditModule, which opens the update form as a modal dialog over the top of the GUI stack.
 * The ShieldEvent flag stops these handlers from re-entering while one of them is running.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// PROFINET 接口子模块树节点
    /// </summary>
    [AppUI(Name = "ProfiNetInterfaceSubModuleTreeNode", Type = typeof(ProfiNetInterfaceSubModuleTreeNode))]
    public class ProfiNetInterfaceSubModuleTreeNode : TRTreeNode, IAppUI
    {
        /// <summary>
        /// 日志组件
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 应用程序会话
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
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// PROFINET接口子模块浏览页面
        /// </summary>
        [AppResource("ProfiNetInterfaceSubModuleBrowsePageControl")]
        public ProfiNetInterfaceSubModuleBrowsePageControl PageControl;

        /// <summary>
        /// 是否屏蔽事件
        /// </summary>
        private Boolean ShieldEvent = false;

        /// <summary>
        /// IAppUIRender
        /// </summary>
        public void RenderUI()
        {
            // 屏蔽事件
            ShieldEvent = true;

            // 获取 J.PROFINET接口子模块
            JToken interfaceSubModuleJToken = Tag as JToken;
            // A missing or non-JToken Tag leaves Text and the menu untouched, but the jump still
            // lands on the flag reset, so later clicks are not blocked.
            if (interfaceSubModuleJToken == null) goto End;

            // 获取PROFINET接口子模块GSD文件名称
            String gsdName = interfaceSubModuleJToken.Value<String>("GSDName");
            // 获取PROFINET接口子模块位置名称
            String positionName = interfaceSubModuleJToken.Value<String>("PositionName");

            // 获取符合规范的名称
            StringBuilder interfaceSubModuleNameBuilder = new StringBuilder(gsdName);
            // With GSDName "A" and PositionName "2" the text is "A_2". A missing key yields null,
            // and a null appends nothing, so a missing GSDName gives "_2".
            interfaceSubModuleNameBuilder.Append("_");
            interfaceSubModuleNameBuilder.Append(positionName);

            // 设置树节点文本
            Text = interfaceSubModuleNameBuilder.ToString();

            // 获取本地化文本
            String editText = LanguageHelper.Translate("${ProfiNet.GUI.Button.Edit}");

            // 新增菜单操作
            ContextMenuStrip = new ContextMenuStrip();

            // 修改操作文本
            ToolStripMenuItem editItem = new ToolStripMenuItem();
            // Each RenderUI call builds a new ContextMenuStrip, so the menu holds this one edit
            // item rather than adding a copy on every render.
            editItem.Text = editText;
            editItem.Click += new EventHandler(EditButton_Click);
            ContextMenuStrip.Items.Add(editItem);

        // Reached both from the null-Tag jump and after normal rendering, so the flag is always
        // cleared.
        End:
            // 解除屏蔽事件
            ShieldEvent = false;
        }

        /// <summary>
        /// IAppUICloser
        /// </summary>
        public void CloseUI()
        {
            // PageControl
            if (PageControl != null)
            {
                // The shared page is closed before its reference is dropped, so it can release
                // what it holds.
                PageControl.CloseUI();
                PageControl = null;
            }

            GUIStack = null;
            ServerClient = null;
            AppSession = null;
        }

        /// <summary>
        /// OnDoubleClick
        /// </summary>
        public override void OnDoubleClick()
        {
            // 修改子模块
            EditModule();
        }

        /// <summary>
        /// OnClick
        /// </summary>
        public override void OnClick()
        {
            // ShowDialog in EditModule keeps processing messages while the flag is still set, so
            // clicks on this node are ignored while the edit dialog is open.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // 获取 J.PROFINET接口子模块
                JToken interfaceSubModuleJToken = Tag as JToken;
                if (interfaceSubModuleJToken == null) goto End;

                // 接口子模块浏览页面渲染
                PageControl.Tag = interfaceSubModuleJToken;
                // The same PageControl instance serves every click, so each click replaces its Tag
                // and re-renders it for this node before it is handed to the explorer.
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;

                // 获取 TRExplorer
                BaseTRExplorer trExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                // 添加浏览页面
                trExplorer.ShowControl(PageControl);

            // Both the null-Tag path and the normal path clear the flag here.
            End:
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ProfiNetInterfaceSubModuleTreeNode()
        {
            // The same image key is used for all four states, so the icon does not change on
            // expand, collapse or select.
            Name = "ProfiNetInterfaceSubModuleTreeNode";

            // 树节点界面
            IsFolder = false;
            ImageKey = "ProfiNetInterfaceSubModule";
            ExpandImageKey = "ProfiNetInterfaceSubModule";
            CollapseImageKey = "ProfiNetInterfaceSubModule";
            SelectedImageKey = "ProfiNetInterfaceSubModule";
        }

        /// <summary>
        /// 修改子模块
        /// </summary>
        private void EditModule()
        {
            // Shares the flag with OnClick, so an edit cannot start during a click and the
            // reverse.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // 获取 J.PROFINET接口子模块
                JToken interfaceSubModuleJToken = Tag as JToken;
                if (interfaceSubModuleJToken == null) goto End;

                // 获取 ProfiNetInterfaceSubModuleUpdatePageForm
                ProfiNetInterfaceSubModuleUpdatePageForm updatePageForm = AppSession.GetAppBean("ProfiNetInterfaceSubModuleUpdatePageForm").GetValue<ProfiNetInterfaceSubModuleUpdatePageForm>();
                updatePageForm.Tag = interfaceSubModuleJToken;
                // Blocks until the dialog closes, with the current top of the GUI stack as owner.
                // The form pushes itself onto that stack when it loads and pops itself when it
                // closes.
                updatePageForm.ShowDialog(GUIStack.Peek());

            End:
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 修改节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditButton_Click(Object sender, EventArgs e)
        {
            // Takes the same path as a double click, including the re-entry guard.
            EditModule();
        }
    }
}
