/*
 * Builds and drives one used PROFINET module node in a tree and lets the user edit or delete that
 * module. RenderUI reads the module JSON in Tag and sets the node text from GSDName and
 * PositionName. It also adds an Edit/Delete context menu and fetches the system sub-module hub and
 * the sub-module hub by module Id, attaching the hub nodes that receive them. Edit opens the
 * update form modally and then re-reads the module to refresh Tag and text. Delete sends the
 * request on a background thread and then asks the parent hub node to refresh its module list on
 * the UI thread. ShieldEvent stops clicks and menu actions from running during a render or another
 * action.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 表示“PROFINET已使用模块”的树节点。
    /// </summary>
    [Obsolete]
    [AppUI(Name = "ProfiNetUsedModuleTreeNode", Type = typeof(ProfiNetUsedModuleTreeNode))]
    public class ProfiNetUsedModuleTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 获取或设置用于记录此类操作的日志记录器。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These fields are filled through the AppResource attribute. EditModule uses AppSession
        /// and GUIStack, Delete uses GUIStack and ServerClient, and RenderUI and the click handlers
        /// use the others, all without null checks.
        /// </summary>
        [AppResourceAttribute]
        public IAppSession AppSession;

        [AppResourceAttribute]
        public IEventServerClient ServerClient;

        [AppResourceAttribute("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResourceAttribute("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 获取或设置“PROFINET接口子模块”的集线器树节点。
        /// </summary>
        [AppResourceAttribute("ProfiNetInterfaceSubModuleHubTreeNode")]
        public ProfiNetInterfaceSubModuleHubTreeNode InterfaceSubModuleHubNode;

        /// <summary>
        /// 获取或设置“PROFINET端口子模块”的集线器树节点。
        /// </summary>
        [AppResourceAttribute("ProfiNetPortSubModuleHubTreeNode")]
        public ProfiNetPortSubModuleHubTreeNode PortSubModuleHubNode;

        /// <summary>
        /// 获取或设置“PROFINET子模块”的集线器树节点。
        /// </summary>
        [AppResourceAttribute("ProfiNetSubModuleHubTreeNode")]
        public ProfiNetSubModuleHubTreeNode SubModuleHubNode;

        /// <summary>
        /// 获取或设置屏蔽事件的值。
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// 布局RenderUI方法。
        /// </summary>
        public void RenderUI()
        {
            // 设置屏蔽事件的值。
            ShieldEvent = true;

            // Tag carries the module JSON. Without it the node keeps the constructor's text and
            // gets neither a menu nor children.
            JToken moduleJToken = this.Tag as JToken;

            // 如果模块属性有效。
            if (moduleJToken != null)
            {
                // This Id keys both hub lookups here as well as the later edit and delete
                // requests.
                string id = moduleJToken.Value<string>(@"Id");

                string gsdName = moduleJToken.Value<string>(@"GSDName");
                string positionName = moduleJToken.Value<string>(@"PositionName");
                string positionText = positionName;

                // PositionName must be present, because its length is read without a null check.
                int positionNameLength = positionName.Length;

                // A single-character position gets a leading zero. For example, "7" becomes "07",
                // "10" stays as it is, and an empty name becomes "00".
                if (positionNameLength < 2)
                {
                    positionText = positionName.PadLeft(2, @"0"[0]);
                }

                // There is no suffix here, so GSDName "A" with position "7" gives "A_07".
                // EditModule rebuilds the same text after an update.
                StringBuilder nodeTextBuilder = new StringBuilder(gsdName);

                nodeTextBuilder.Append(@"_");
                nodeTextBuilder.Append(positionText);

                base.Text = nodeTextBuilder.ToString();

                string editModuleFlagText = LanguageHelper.Translate(@"${ProfiNet.GUI.Module.Button.Edit}");
                string deleteModuleFlagText = LanguageHelper.Translate(@"${ProfiNet.GUI.Module.Button.Delete}");

                // Each RenderUI run assigns a fresh menu in place of any earlier one. Its two
                // items route to EditButton_Click and DeleteButton_Click.
                ContextMenuStrip = new ContextMenuStrip();

                ToolStripMenuItem editModuleItem = new ToolStripMenuItem();
                editModuleItem.Text = editModuleFlagText;
                editModuleItem.Click += new EventHandler(EditButton_Click);

                ToolStripMenuItem deleteModuleItem = new ToolStripMenuItem();
                deleteModuleItem.Text = deleteModuleFlagText;
                deleteModuleItem.Click += new EventHandler(DeleteButton_Click);

                ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editModuleItem, deleteModuleItem });

                log.Debug(@"调用数据库模块获取PROFINET系统子模块集线器");
                // Set inside Success and read right after Request() returns, so this relies on the
                // callback having run by then. A failed request only logs and leaves it null, and
                // then no system hub nodes are added.
                JToken systemSubModuleHubJToken = null;
                ServerClient.CreateRequest(@"/ProfiNet/System/Sub/Module/GetHubByParentId", id)
                            .Success(systemSubModuleHubObject =>
                            {
                                log.Debug(@"数据库模块成功获取PROFINET系统子模块集线器");

                                systemSubModuleHubJToken = systemSubModuleHubObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, @"数据库模块未能成功获取PROFINET系统子模块集线器");
                            })
                            .Request();

                // 如果数据库模块获取系统子模块集线器有效。
                if (systemSubModuleHubJToken != null)
                {
                    // The interface and port hub nodes share the same system hub JSON, and each
                    // renders itself before it is attached.
                    InterfaceSubModuleHubNode.Tag = systemSubModuleHubJToken;
                    InterfaceSubModuleHubNode.RenderUI();
                    base.Nodes.Add(InterfaceSubModuleHubNode);

                    PortSubModuleHubNode.Tag = systemSubModuleHubJToken;
                    PortSubModuleHubNode.RenderUI();
                    base.Nodes.Add(PortSubModuleHubNode);
                }

                log.Debug(@"调用数据库模块获取PROFIENT子模块集线器");
                JToken subModuleHubJToken = null;
                ServerClient.CreateRequest(@"/ProfiNet/Sub/Module/GetHubByParentId", id)
                            .Success(subModuleHubObject =>
                            {
                                log.Debug(@"数据库模块成功获取PROFIENT子模块集线器");

                                subModuleHubJToken = subModuleHubObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, @"数据库模块未能成功获取PROFIENT子模块集线器");
                            })
                            .Request();

                // 如果数据库模块获取PROFIENT子模块集线器有效。
                if (subModuleHubJToken != null)
                {
                    // Attached after the system hubs, so it comes last among the children.
                    SubModuleHubNode.Tag = subModuleHubJToken;
                    SubModuleHubNode.RenderUI();
                    base.Nodes.Add(SubModuleHubNode);
                }
            }

            // 释放屏蔽事件的值。
            ShieldEvent = false;
        }

        /// <summary>
        /// 布局CloseUI方法。
        /// </summary>
        public void CloseUI()
        {
            // 如果集线器树节点集合有效。
            if (base.Nodes != null)
            {
                // Each child implementing both IAppUI and IAppUICloser is closed before the
                // collection is cleared.
                if (base.Nodes.Count > 0)
                {
                    foreach (TreeNode node in base.Nodes)
                    {
                        if (node is IAppUI)
                        {
                            IAppUICloser uiNode = node as IAppUICloser;

                            // 如果集线器树节点有效。
                            if (uiNode != null)
                            {
                                uiNode.CloseUI();
                            }
                        }
                    }

                    base.Nodes.Clear();
                }
            }

            // 如果“PROFINET端口子模块”集线器树节点有效。
            if (PortSubModuleHubNode != null)
            {
                PortSubModuleHubNode.CloseUI();
                PortSubModuleHubNode = null;
            }

            // 如果“PROFINET子模块”集线器树节点有效。
            if (SubModuleHubNode != null)
            {
                SubModuleHubNode.CloseUI();
                SubModuleHubNode = null;
            }

            // Once these references are dropped, RenderUI, the click handlers and both menu
            // actions cannot run again, since they dereference them.
            LanguageHelper = null;
            GUIStack = null;
            ServerClient = null;
            AppSession = null;
        }

        /// <summary>
        /// 单击事件。
        /// </summary>
        public override void OnClick()
        {
            // 如果屏蔽事件为否。
            if (ShieldEvent == false)
            {
                // 设置屏蔽事件的值。
                ShieldEvent = true;

                // Clicks are ignored until Tag holds module JSON. After that they are forwarded to
                // the sub-module hub node.
                JToken moduleJToken = this.Tag as JToken;

                // 如果请求获取模块属性有效。
                if (moduleJToken != null)
                {
                    SubModuleHubNode.OnClick();
                }

                // 释放屏蔽事件的值。
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 双击事件。
        /// </summary>
        public override void OnDoubleClick()
        {
            // 如果屏蔽事件为否。
            if (ShieldEvent == false)
            {
                // 设置屏蔽事件的值。
                ShieldEvent = true;

                JToken moduleJToken = this.Tag as JToken;

                // 如果请求获取模块属性有效。
                if (moduleJToken != null)
                {
                    SubModuleHubNode.OnDoubleClick();
                }

                // 释放屏蔽事件的值。
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 初始化<see cref="ProfiNetUsedModuleTreeNode"/>类的新实例。
        /// </summary>
        public ProfiNetUsedModuleTreeNode()
        {
            // All four image keys are the same, so the icon stays the same when the node is
            // expanded or selected. RenderUI replaces the placeholder text.
            IsFolder = false;
            ExpandImageKey = @"ProfiNetModule";
            CollapseImageKey = @"ProfiNetModule";
            ImageKey = @"ProfiNetModule";
            SelectedImageKey = @"ProfiNetModule";

            Name = nameof(ProfiNetUsedModuleTreeNode);
            Text = @"ProfiNet Module";
        }

        /// <summary>
        /// 布局EditModule方法。
        /// </summary>
        private void EditModule()
        {
            // 如果屏蔽事件为否。
            if (ShieldEvent == false)
            {
                // 设置屏蔽事件的值。
                ShieldEvent = true;

                JToken moduleJToken1 = this.Tag as JToken;

                // 如果请求获取模块属性有效。
                if (moduleJToken1 != null)
                {
                    string id = moduleJToken1.Value<string>(@"Id");

                    // The form is taken from the session by bean name and gets the current module
                    // JSON as its Tag, which it passes to its page control on Load.
                    ProfiNetModuleUpdatePageForm moduleUpdatePageForm = AppSession.GetAppBean(@"ProfiNetModuleUpdatePageForm").GetValue<ProfiNetModuleUpdatePageForm>();
                    moduleUpdatePageForm.Tag = moduleJToken1;
                    // ShowDialog blocks until the form closes. Its owner is the top of the GUI
                    // stack, read before the form pushes itself on Load. On OK, the form closes
                    // only after its update request's Request() has returned, so the read below
                    // comes after that update.
                    moduleUpdatePageForm.ShowDialog(GUIStack.Peek());

                    // 调用业务模块获取PROFINET模块
                    log.Debug(@"调用业务模块获取PROFINET模块");
                    // The module is fetched again by Id, so Tag and text reflect what the server
                    // returns after the dialog rather than the JSON the form was given.
                    JToken moduleJToken2 = null;
                    ServerClient.CreateRequest(@"/Business/ProfiNet/GetModule", id)
                                .Success(moduleObject2 =>
                                {
                                    log.Debug(@"业务模块成功获取PROFINET模块");

                                    moduleJToken2 = moduleObject2 as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, @"业务模块未能成功获取PROFINET模块");
                                })
                                .Request();

                    // If nothing comes back, Tag and text keep their earlier values and only an
                    // error is logged.
                    if (moduleJToken2 == null)
                    {
                        log.Error(@"无法获取PROFINET模块");
                    }
                    else
                    {
                        // Tag is replaced by the fresh JSON. Only the text is rebuilt; the child
                        // hub nodes and the menu are left as they are.
                        this.Tag = null;
                        this.Tag = moduleJToken2;

                        string gsdName = moduleJToken2.Value<string>(@"GSDName");
                        string positionName = moduleJToken2.Value<string>(@"PositionName");
                        string positionText = positionName;

                        // Same padding rule as in RenderUI, so "5" becomes "05".
                        int positionNameLength = positionName.Length;

                        if (positionNameLength < 2)
                        {
                            positionText = positionName.PadLeft(2, @"0"[0]);
                        }

                        StringBuilder nodeTextBuilder = new StringBuilder(gsdName);

                        nodeTextBuilder.Append(@"_");
                        nodeTextBuilder.Append(positionText);

                        base.Text = nodeTextBuilder.ToString();
                    }
                }

                // 释放屏蔽事件的值。
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 当“编辑”按钮被单击，则发生当前事件。
        /// </summary>
        /// <param name="sender">表示按钮的对象。</param>
        /// <param name="e">表示事件数据的对象。</param>
        private void EditButton_Click(object sender, EventArgs e)
        {
            // The menu handler only forwards to EditModule, which holds the ShieldEvent guard.
            EditModule();
        }

        /// <summary>
        /// 当“删除”按钮被单击，则发生当前事件。
        /// </summary>
        /// <param name="sender">表示按钮的对象。</param>
        /// <param name="e">表示事件数据的对象。</param>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // 如果屏蔽事件为否。
            if (ShieldEvent == false)
            {
                // 设置屏蔽事件的值。
                ShieldEvent = true;

                JToken moduleJToken = this.Tag as JToken;

                // 如果请求获取模块属性有效。
                if (moduleJToken != null)
                {
                    // The Id is read before the thread starts, so the background thread never
                    // touches Tag.
                    string moduleId = moduleJToken.Value<string>(@"Id");

                    log.Debug(@"调用异步任务模块删除PROFINET模块");
                    // The delete request runs off the UI thread. The flag is released right after
                    // Start, so it does not cover the request itself.
                    new Thread(new ThreadStart(() => {
                        ServerClient.CreateRequest(@"/Actuator/ProfiNet/DeleteModule", moduleId)
                                    .Success(_ =>
                                    {
                                        log.Debug(@"异步任务模块成功删除PROFINET模块");
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, @"异步任务模块未能成功删除PROFINET模块");
                                    })
                                    .Request();

                        // Tree changes have to happen on the UI thread, so the refresh is
                        // marshalled through the root GUI's Invoke after the delete request has
                        // returned.
                        GUIStack.RootGUI.Invoke(new ThreadStart(() => {
                            // A node already removed from the tree has no parent, and then no
                            // refresh is done.
                            TreeNode parentNode = base.Parent;

                            // 如果父树节点无效。
                            if (parentNode == null)
                            {
                                return;
                            }

                            // Only a parent that implements IProfiNetModuleHubTreeNode is asked to
                            // refresh; any other parent is left alone.
                            if (parentNode is IProfiNetModuleHubTreeNode)
                            {
                                IProfiNetModuleHubTreeNode moduleHubTreeNode = parentNode as IProfiNetModuleHubTreeNode;

                                // 如果“PROFINET模块”集线器树节点无效。
                                if (moduleHubTreeNode == null)
                                {
                                    return;
                                }

                                // The parent hub node is asked to reload its module list once the
                                // delete call has completed.
                                moduleHubTreeNode.RefreshModuleList();
                            }
                        }));
                    })).Start();
                }

                // 释放屏蔽事件的值。
                ShieldEvent = false;
            }
        }
    }
}
