/*
 * Singleton explorer that, on Load, adds the resource root to the tree, restores the saved
 * splitter position and clicks the root. Each mouse release on the splitter saves the new
 * position.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using System;
using System.ComponentModel;
using PelmeDor.P500.GUI;

namespace PelmeDor.P500
{
    /// <summary>
    /// The P500 resource's explorer: the resource tree on the left, the selected node's page on the right.
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Names = new String[] { "P500TRExplorer", "BaseTRExplorer", "TRExplorer" }, Type = typeof(P500TRExplorer))]
    [AppSingleton]
    public class P500TRExplorer : BaseTRExplorer, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ResourceTreeNode")]
        public ResourceTreeNode ResourceNode;

        public P500TRExplorer()
        {
            Load += (sender, e) => RenderUI();
            // Saves on every mouse-up over the splitter, even when it was not dragged; no success
            // or error handler is attached.
            splitContainer.MouseUp += (sender, e) => ServerClient.CreateRequest("/Project/UpdateSplitterDistance", splitContainer.SplitterDistance).Request();
        }

        public void RenderUI()
        {
            ResourceNode.RenderUI();
            treeView.Nodes.Add(ResourceNode);
            // A stored distance below 200 is raised to 200: 120 gives 200, while 350 stays 350.
            ServerClient.CreateRequest("/Project/GetSplitterDistance").Success(size => splitContainer.SplitterDistance = Math.Max((int)size, 200)).Request();
            // The root is clicked last, once it has been rendered and added to the tree.
            ResourceNode.OnClick();
        }

        public void CloseUI()
        {
            ResourceNode?.CloseUI();
            ResourceNode = null;
            ServerClient = null;
        }
    }
}
