/*
 * Tree node for the sub-module group under one PROFINET interface. RenderUI sets a translated
 * label, asks the server for the sub-module list using the Id of the token in Tag, and adds one
 * ProfiNetInterfaceSubModuleTreeNode per entry. Each child is taken from the app session and
 * rendered from its own token, and the node then expands itself. Clicking the node hands the same
 * token to the injected hub browse page, renders it and shows it in the explorer. CloseUI closes
 * that page and every IAppUI child before clearing them.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "ProfiNetInterfaceSubModuleHubTreeNode", Type = typeof(ProfiNetInterfaceSubModuleHubTreeNode))]
    public class ProfiNetInterfaceSubModuleHubTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Guards OnClick against re-entry while the page is being rendered and shown; it is reset
        /// at the end of the guarded block.
        /// </summary>
        private bool ShieldEvent;

        [AppResource("ProfiNetInterfaceSubModuleHubBrowsePageControl")]
        public ProfiNetInterfaceSubModuleHubBrowsePageControl PageControl;

        public void RenderUI()
        {
            JToken moduleJToken2 = Tag as JToken;
            if (moduleJToken2 == null)
            {
                return;
            }
            string moduleId1 = moduleJToken2.Value<string>("Id");

            // The label comes from the language helper and is set before the request, so the node
            // has a name even when the list cannot be fetched.
            string moduleName1 = LanguageHelper.Translate("${ProfiNet.GUI.Interface.Sub.Module.Hub.Name}");
            Text = moduleName1;
            log.Debug("调用业务模块获取PROFINET接口子模块列表");
            JArray moduleJArray = null;
            ServerClient.CreateRequest("/Business/ProfiNet/Interface/Sub/GetModuleList", moduleId1).Success(delegate (object moduleListObject)
            {
                log.Debug("业务模块成功获取PROFINET接口子模块列表");
                moduleJArray = moduleListObject as JArray;
            }).Error(delegate (Exception ex)
            {
                log.Error(ex, "业务模块未能成功获取PROFINET接口子模块列表");
            }).Request();
            // moduleJArray is null unless the Success callback ran with a JArray. In that case, as
            // with an empty list, the node gets no children and is not expanded.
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
                // Each child is obtained from the session's app bean registry and given its entry
                // token before RenderUI is called on it.
                ProfiNetInterfaceSubModuleTreeNode moduleTreeNode = AppSession.GetAppBean("ProfiNetInterfaceSubModuleTreeNode").GetValue<ProfiNetInterfaceSubModuleTreeNode>();
                moduleTreeNode.Tag = moduleJToken;
                moduleTreeNode.RenderUI();
                Nodes.Add(moduleTreeNode);
            }
            Expand();
        }

        public void CloseUI()
        {
            // The shared browse page is closed and released before the child nodes are closed.
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
            if (Nodes != null)
            {
                if (Nodes.Count > 0)
                {
                    foreach (TreeNode subNode in Nodes)
                    {
                        if (!(subNode is IAppUI))
                        {
                            continue;
                        }
                        IAppUI ui = subNode as IAppUI;
                        ui?.CloseUI();
                    }
                    Nodes.Clear();
                }
            }
            LanguageHelper = null;
            AppSession = null;
        }

        public override void OnClick()
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                JToken moduleJToken2 = Tag as JToken;
                if (moduleJToken2 != null)
                {
                    // The page receives this node's token, not a single sub-module, because the
                    // page's RenderUI fetches the list by this Id itself.
                    PageControl.Tag = moduleJToken2;
                    PageControl.RenderUI();
                    PageControl.Dock = DockStyle.Fill;
                    // The explorer is looked up from the session on each click and asked to show
                    // the filled page.
                    BaseTRExplorer explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                    explorer.ShowControl(PageControl);
                }
                ShieldEvent = false;
            }
        }

        public ProfiNetInterfaceSubModuleHubTreeNode()
        {
            Name = "ProfiNetInterfaceSubModuleHubTreeNode";
            IsFolder = false;
            ImageKey = "ProfiNetInterfaceSubModuleHub";
            ExpandImageKey = "ProfiNetInterfaceSubModuleHub";
            CollapseImageKey = "ProfiNetInterfaceSubModuleHub";
            SelectedImageKey = "ProfiNetInterfaceSubModuleHub";
        }
    }
}
