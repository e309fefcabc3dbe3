/*
 * Hosts the hardware configuration tree. On Load it renders the injected resource node into the
 * tree and, after a delay, restores the splitter distance stored in the project; every mouse-up on
 * the splitter writes the current distance back. CloseUI releases the node and the injected
 * clients.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PelmeDor.P700.GUI;
using TorvoLin;

namespace PelmeDor.P700
{
    /// <summary>
    /// 硬件组态树 (on P600TRExplorer's pattern): the resource node and its tree on the left, the
    /// selected node's page on the right; the splitter distance is kept in the project.
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Names = new String[] { "P700TRExplorer", "BaseTRExplorer", "TRExplorer" }, Type = typeof(P700TRExplorer))]
    [AppSingleton]
    public class P700TRExplorer : BaseTRExplorer, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUITask")]
        public IGUITask GUITask;

        [AppResource("ResourceTreeNode")]
        public ResourceTreeNode ResourceNode;

        // Handlers are attached here, so rendering and the splitter restore happen on the first
        // Load instead of at construction.
        public P700TRExplorer()
        {
            // Node images are missing: the list stays empty (blank icons).
            this.treeView.ImageList = new ImageList();
            this.Load += HardwareTreeView_Load;
            this.splitContainer.MouseUp += splitContainer_MouseUp;
        }

        // The node renders itself before it is added to the tree, and OnClick then selects it so
        // its page appears at once.
        public void RenderUI()
        {
            ResourceNode.RenderUI();
            treeView.Nodes.Add(ResourceNode);
            ResourceNode.OnClick();
        }

        public void CloseUI()
        {
            // The null check makes a second CloseUI harmless, because ResourceNode is cleared
            // after the first one.
            if (ResourceNode != null)
            {
                ResourceNode.CloseUI();
                this.ResourceNode = null;
            }
            ServerClient = null;
            GUITask = null;
        }

        private void HardwareTreeView_Load(object sender, EventArgs e)
        {
            RenderUI();
            // The restore runs after a delay of 500 through GUITask. size starts at 200, and
            // failure keeps it; a stored 150 becomes 200, while a stored 320 stays 320.
            GUITask.DelayTask(() =>
            {
                int size = 200;
                ServerClient.CreateRequest("/Project/GetSplitterDistance")
                    .Success(sizeObject => size = (int)sizeObject)
                    .Error(ex => log.Error(ex, "数据库模块未能成功获取拆分器距离"))
                    .Request();
                splitContainer.SplitterDistance = Math.Max(size, 200);
            }, 500);
        }

        // Sends the distance on every mouse-up, even when the splitter did not move; a failure is
        // only logged.
        private void splitContainer_MouseUp(object sender, MouseEventArgs e)
        {
            ServerClient.CreateRequest("/Project/UpdateSplitterDistance", splitContainer.SplitterDistance)
                .Error(ex => log.Error(ex, "数据库模块未能成功修改拆分器距离"))
                .Request();
        }
    }
}
