/*
 * Builds and drives one fixed PROFINET module node in a tree. RenderUI reads the module JSON held
 * in Tag and sets the node text from its GSDName and PositionName. It then asks the server for two
 * hubs by the module Id and attaches the hub nodes that receive them as children: the system
 * sub-module hub feeds both the interface and port nodes, and the sub-module hub feeds its own
 * node. Clicks and double-clicks go to the sub-module hub node, and the ShieldEvent flag makes
 * them do nothing while a render or an earlier click is still running. CloseUI closes and clears
 * the children and drops the injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 表示“PROFINET固定模块”的树节点。
    /// </summary>
    [Obsolete]
    [AppUI(Name = "ProfiNetFixedModuleTreeNode", Type = typeof(ProfiNetFixedModuleTreeNode))]
    public class ProfiNetFixedModuleTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 获取或设置用于记录此类操作的日志记录器。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These fields are filled through the AppResource attribute. RenderUI dereferences
        /// LanguageHelper, ServerClient and the hub nodes without null checks, so they must be set
        /// before it runs.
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

            // Translated once and used only as the parenthesised suffix of the node text.
            string subModuleFlagText = LanguageHelper.Translate(@"${ProfiNet.GUI.Module.Fixed}");

            // Tag carries the module JSON. Without it the node keeps the constructor's placeholder
            // text and gets no children.
            JToken moduleJToken = this.Tag as JToken;

            // 如果请求获取模块属性有效。
            if (moduleJToken != null)
            {
                string gsdName = moduleJToken.Value<string>(@"GSDName");
                string positionName = moduleJToken.Value<string>(@"PositionName");
                string positionText = positionName;

                // PositionName must be present, because its length is read without a null check.
                int positionNameLength = positionName.Length;

                // Single-character positions get a leading zero to make two characters. For
                // example, "3" becomes "03", "12" stays as it is, and an empty name becomes "00".
                if (positionNameLength < 2)
                {
                    positionText = positionName.PadLeft(2, @"0"[0]);
                }

                // Example: GSDName "A", PositionName "3" and a translated suffix S give the text
                // "A_03(S)".
                StringBuilder nodeTextBuilder = new StringBuilder(gsdName);

                nodeTextBuilder.Append(@"_");
                nodeTextBuilder.Append(positionText);
                nodeTextBuilder.Append(@"(");
                nodeTextBuilder.Append(subModuleFlagText);
                nodeTextBuilder.Append(@")");

                base.Text = nodeTextBuilder.ToString();

                // The module Id is the parent key for both hub lookups below.
                string id = moduleJToken.Value<string>(@"Id");

                log.Debug(@"调用数据库模块获取PROFINET系统子模块集线器");
                // Declared outside the lambda so the Success callback can pass its result out. It
                // is read right after Request() returns, so this relies on the callback having run
                // by then. A failed request only logs and leaves it null.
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
                    // The interface and port hub nodes receive the same system hub JSON, and each
                    // renders itself before it is attached. If the lookup returned nothing,
                    // neither node is added.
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
                // Each child that implements both IAppUI and IAppUICloser is closed before the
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
                // The port and sub-module hub fields are closed again by reference and then
                // nulled.
                PortSubModuleHubNode.CloseUI();
                PortSubModuleHubNode = null;
            }

            // 如果“PROFINET子模块”集线器树节点有效。
            if (SubModuleHubNode != null)
            {
                SubModuleHubNode.CloseUI();
                SubModuleHubNode = null;
            }

            // Once these references are dropped, RenderUI and the click handlers cannot run again,
            // since they dereference them.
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

                // Clicks do nothing until RenderUI's input, the module JSON, is in Tag. After that
                // they are forwarded to the sub-module hub node.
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

                // Uses the same guard as OnClick and forwards the double-click to the sub-module
                // hub node.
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
        /// 初始化<see cref="ProfiNetFixedModuleTreeNode"/>类的新实例。
        /// </summary>
        public ProfiNetFixedModuleTreeNode()
        {
            // This is a non-folder node, and all four image keys name the same image, so the icon
            // stays the same when the node is expanded or selected. RenderUI replaces the
            // placeholder text once Tag holds module JSON.
            IsFolder = false;
            ExpandImageKey = @"ProfiNetModule";
            CollapseImageKey = @"ProfiNetModule";
            ImageKey = @"ProfiNetModule";
            SelectedImageKey = @"ProfiNetModule";

            Name = nameof(ProfiNetFixedModuleTreeNode);
            Text = @"ProfiNet Module";
        }
    }
}
