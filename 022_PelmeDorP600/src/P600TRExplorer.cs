/*
 * Shows the project's resource tree inside a split container and keeps the splitter position in
 * the project data. On load it renders the injected ResourceTreeNode, adds it as the tree's root
 * and clicks it. It then schedules a delayed task on the GUI stack that fetches the stored
 * splitter distance and applies it with a floor of 200. Each mouse-up on the split container
 * writes the current distance back through the event server client. CloseUI, which P600TR.Close
 * calls, closes the resource node and drops the injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PelmeDor.P600.GUI;
using TorvoLin;

namespace PelmeDor.P600
{
    /// <summary>
    /// 硬件组态树
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Names = new String[] { "P600TRExplorer", "BaseTRExplorer", "TRExplorer" }, Type = typeof(P600TRExplorer))]
    [AppSingleton]
    public class P600TRExplorer : BaseTRExplorer, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志类
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 项目树视图中站的顶层节点
        /// </summary>
        [AppResource("ResourceTreeNode")]
        public ResourceTreeNode ResourceNode;

        private ImageList imageList;

        private IContainer components = null;

        /// <summary>
        /// 加载组态树的绘制
        /// </summary>
        public void RenderUI()
        {
            ResourceNode.RenderUI();
            treeView.Nodes.Add(ResourceNode);
            ResourceNode.OnClick();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void CloseUI()
        {
            if (ResourceNode != null)
            {
                ResourceNode.CloseUI();
                this.ResourceNode = null;
            }
            ServerClient = null;
            GUIStack = null;
        }

        public P600TRExplorer()
        {
            InitializeComponent();

            // ImageKey is the default image for nodes that set none; it is looked up by key in the
            // image list filled in InitializeComponent.
            this.treeView.ImageList = this.imageList;
            this.treeView.ImageKey = "DeviceResource";
        }

        private void HardwareTreeView_Load(object sender, EventArgs e)
        {
            RenderUI();
            GUIStack.AddDelayTask(() =>
            {
                log.Debug("调用数据库模块获取拆分器距离");
                // 200 is both the fallback when the request fails and the minimum. A stored 150
                // becomes 200, while a stored 320 is applied as 320.
                int size = 200;
                ServerClient.CreateRequest("/Project/GetSplitterDistance")
                    .Success(sizeObject =>
                    {
                        log.Debug("数据库模块成功获取拆分器距离");
                        // The unboxing cast requires the response to be a boxed int; any other
                        // type throws inside this callback.
                        size = (int)sizeObject;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取拆分器距离");
                    })
                    .Request();
                if (size > 200)
                {
                    splitContainer.SplitterDistance = size;
                }
                else
                {
                    splitContainer.SplitterDistance = 200;
                }
            }, 500);
        }

        /// <summary>
        /// 拖动拆分器完毕，保存数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void splitContainer_MouseUp(object sender, MouseEventArgs e)
        {
            log.Debug("获取资源配置信息");
            // The distance is saved on every mouse-up over the split container, even if the
            // splitter did not move.
            int size = splitContainer.SplitterDistance;

            log.Debug("调用数据库模块修改拆分器距离");
            ServerClient.CreateRequest("/Project/UpdateSplitterDistance", size)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改拆分器距离");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功修改拆分器距离");
                })
                .Request();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(P600TRExplorer));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Margin = new System.Windows.Forms.Padding(48, 24, 48, 24);
            this.contentPanel.Size = new System.Drawing.Size(338, 361);
            // 
            // treeView
            // 
            this.treeView.Font = new System.Drawing.Font("宋体", 9F);
            this.treeView.LineColor = System.Drawing.Color.Black;
            this.treeView.Margin = new System.Windows.Forms.Padding(48, 24, 48, 24);
            this.treeView.Size = new System.Drawing.Size(170, 361);
            // 
            // splitContainer
            // 
            this.splitContainer.Size = new System.Drawing.Size(512, 361);
            this.splitContainer.SplitterDistance = 170;
            this.splitContainer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.splitContainer_MouseUp);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "CPUHub");
            this.imageList.Images.SetKeyName(1, "CPU");
            this.imageList.Images.SetKeyName(2, "ChannelGroup");
            this.imageList.Images.SetKeyName(3, "SlaveDevice");
            this.imageList.Images.SetKeyName(4, "COMPort");
            this.imageList.Images.SetKeyName(5, "PLCDevice");
            this.imageList.Images.SetKeyName(6, "MBS");
            this.imageList.Images.SetKeyName(7, "LocalLOC");
            this.imageList.Images.SetKeyName(8, "ProfiNetCPU");
            this.imageList.Images.SetKeyName(9, "ProfiNetSlaveDevice");
            this.imageList.Images.SetKeyName(10, "ProfiNetInterfaceSubModuleHub");
            this.imageList.Images.SetKeyName(11, "ProfiNetInterfaceSubModule");
            this.imageList.Images.SetKeyName(12, "ProfiNetModuleHub");
            this.imageList.Images.SetKeyName(13, "ProfiNetModule");
            this.imageList.Images.SetKeyName(14, "ProfiNetPortSubModuleHub");
            this.imageList.Images.SetKeyName(15, "ProfiNetPortSubModule");
            this.imageList.Images.SetKeyName(16, "ProfiNetSubModuleHub");
            this.imageList.Images.SetKeyName(17, "ProfiNetSubModule");
            this.imageList.Images.SetKeyName(18, "ProfiNetVariableGroup");
            // 
            // P600TRExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Margin = new System.Windows.Forms.Padding(48, 24, 48, 24);
            this.Name = "P600TRExplorer";
            this.Load += new System.EventHandler(this.HardwareTreeView_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
