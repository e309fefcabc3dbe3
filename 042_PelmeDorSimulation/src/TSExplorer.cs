/*
 * The explorer control for the simulation TR: a tree whose single root is the injected
 * ResourceTreeNode, beside a content panel, with the splitter position stored in the project. On
 * Load it renders and adds the root, then schedules a delayed task that reads the stored splitter
 * distance. Each mouse-up on the split container writes the current distance back. CloseUI
 * releases the root node and the injected services.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PelmeDor.Simulation.GUI;
using TorvoLin;

namespace PelmeDor.Simulation {
    [ToolboxItem(false)]
    [AppSingleton]
    [AppUI(Name = "TSExplorer", Type = typeof(TSExplorer))]
    public partial class TSExplorer : BaseTRExplorer, IAppUI, IAppUIRender, IAppUICloser {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUITask")]
        public IGUITask GUITask;

        [AppResource("ResourceTreeNode")]
        public ResourceTreeNode ResourceNode;

        public void RenderUI() {
            this.ResourceNode.RenderUI();
            this.treeView.Nodes.Add(this.ResourceNode);
        }

        public void CloseUI() {
            this.ServerClient = null;
            if (this.ResourceNode != null) {
                this.ResourceNode.CloseUI();
                this.ResourceNode = null;
            }
            this.GUITask = null;
        }

        public TSExplorer() {
            InitializeComponent();
            this.treeView.ImageKey = "SimulationResource";
        }

        private void HardwareTreeView_Load(object sender, EventArgs e) {
            this.RenderUI();
            // The restore is deferred through GUITask, with a delay argument of 500, instead of
            // being done directly in Load.
            this.GUITask.DelayTask(delegate () {
                log.Debug("调用数据库模块获取拆分器距离");
                // 150 matches the designer's SplitterDistance and is kept if the request fails;
                // the cast in Success needs a boxed int, and any other type throws inside the
                // callback.
                int size = 150;
                this.ServerClient.CreateRequest("/Project/GetSplitterDistance")
                .Success(delegate (object sizeObject) {
                    log.Debug("数据库模块成功获取拆分器距离");
                    size = (int)sizeObject;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功获取拆分器距离");
                })
                .Request();
                // Clamped to at least 10: a stored 4 becomes 10, a stored 200 is used as is, and a
                // failed read leaves 150.
                if (size > 10) {
                    this.splitContainer.SplitterDistance = size;
                } else {
                    this.splitContainer.SplitterDistance = 10;
                }
            }, 500);
        }

        private void splitContainer_MouseUp(object sender, MouseEventArgs e) {
            log.Debug("获取资源配置信息");
            // Saved on every mouse-up over the split container, even if the splitter did not move;
            // the outcome is only logged.
            int size = this.splitContainer.SplitterDistance;
            log.Debug("调用数据库模块修改拆分器距离");
            this.ServerClient.CreateRequest("/Project/UpdateSplitterDistance", size)
            .Success(delegate (object _) {
                log.Debug("数据库模块成功修改拆分器距离");
            })
            .Error(delegate (Exception ex) {
                log.Error(ex, "数据库模块未能成功修改拆分器距离");
            })
            .Request();
        }
    }
}
