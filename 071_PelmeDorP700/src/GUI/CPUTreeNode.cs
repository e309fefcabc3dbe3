/*
 * Represents one controller device in the project tree, with the device JSON in Tag. RenderUI
 * builds the child nodes from that token: the MBS node, a PROFINET node only for DeviceType
 * "PU730", the local channel node fetched by the device Id, and the slave device hub. A single
 * click renders CPUPageControl and shows it in the explorer, while double-click or the Edit menu
 * item reloads the device, opens CPU3UpdatePageForm modally and then refreshes the name and slave
 * hub from "/CPU/GetCPU". The context menu opens modal forms owned by the window on top of
 * GUIStack, and the delete and variable-list actions send their requests on worker threads.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;
using PelmeDor.P700.MBS;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "CPUTreeNode", Type = typeof(CPUTreeNode))]
    public class CPUTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// None of these fields is assigned in this class apart from CloseUI setting them to null,
        /// so they must be filled in before RenderUI, OnClick or any menu handler runs.
        /// </summary>
        [AppResource] public IAppSession AppSession;
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("P700MBSTreeNode")] public P700MBSTreeNode MBSNode;
        [AppResource("ProfiNetCPU2TreeNode")] public PelmeDor.Common.GUI.ProfiNetCPU2TreeNode ProfiNetNode;
        [AppResource("LOCTreeNode")] public LOCTreeNode LOCNode; /* 本地通道(IOC) */
        [AppResource("SlaveDeviceHubTreeNode")] public SlaveDeviceHubTreeNode SlaveHubNode;
        [AppResource("CPUPageControl")] public CPUPageControl PageControl;
        [AppResource("GUIStack")] public IGUIStack GUIStack;

        private ToolStripMenuItem DPConfigButton;

        /// <summary>
        /// Shared by OnClick, Edit and the DP, COM and ETH handlers: while one of them runs the
        /// others return at once, and each resets it on every exit path. Delete, flush and memory
        /// debug do not check it.
        /// </summary>
        private bool ShieldEvent = false;

        #region
        /* 当前系统显示页为CPU从站管理表 */
        public override void OnClick()
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;

            // The page control receives this node itself in Tag, not the device JToken that the
            // forms receive.
            PageControl.Tag = this;
            PageControl.RenderUI();

            //显示CPU从站管理
            var TRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            // If the explorer bean yields null, the page is still rendered but not shown.
            if (TRExplorer != null)
            {
                TRExplorer.ShowControl(PageControl);
            }

            ShieldEvent = false;
        }
        #endregion

        #region 点击树节点中CPU设备双击事件，进行CPU父控制器修改
        public override void OnDoubleClick()
        {
            // Double-click does the same as the Edit menu item.
            Edit();
        }
        #endregion

        #region renderUI
        public void RenderUI()
        {
            var deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                var name = deviceJToken.Value<string>("Name");
                this.Text = name;

                var deviceType = deviceJToken.Value<string>("DeviceType");

                /* CPU内置P700的PA子站controller */
                MBSNode.Tag = deviceJToken;
                // MBSNode shares this node's device token.
                MBSNode.RenderUI();

                /* CPU内置的profinet从站控制器 */
                ProfiNetNode.RenderUI();

                /* CPU内置的I/O通道 */
                var parentId = deviceJToken.Value<string>("Id");
                // The device's own Id serves as the parent Id for the local channel lookup.
                Log.Debug("调用数据库模块获取本地通道控制器");
                JToken locJToken = null;
                ServerClient.CreateRequest("/LOC/GetIOCByParentId", parentId)
                    .Success(locObject =>
                    {
                        Log.Debug("数据库模块成功获取本地通道控制器");
                        locJToken = locObject as JToken;
                    })
                    .Error(ex =>
                    {
                        Log.Error(ex, "数据库模块未能成功获取本地通道控制器");
                    })
                    .Request();

                // locJToken is only non-null here if the Success callback already ran before
                // Request returned; otherwise the local channel node is still added below but left
                // unrendered.
                if (locJToken != null)
                {
                    LOCNode.Tag = locJToken;
                    LOCNode.RenderUI();
                }

                /* CPU内置的从站控制器集合 */
                SlaveHubNode.Tag = deviceJToken;
                // The slave hub also gets the whole device token and is expanded before being
                // attached.
                SlaveHubNode.RenderUI();
                SlaveHubNode.Expand();

                this.Expand();

                /* 添加节点 */
                this.Nodes.Add(MBSNode);

                // ProfiNetNode is rendered for every device but attached only when DeviceType
                // equals "PU730" exactly; for any other value, including a missing one, the
                // children are MBS, local channel and slave hub.
                if (deviceType == "PU730")
                {
                    this.Nodes.Add(ProfiNetNode);
                }

                // Child order is MBS, then PROFINET if present, then local channel, then slave
                // hub.
                this.Nodes.AddRange(new TreeNode[]
                    {
                        LOCNode,
                        SlaveHubNode
                    });
            }
            else
            {
                // Fallback text when Tag holds no JToken; no child node is rendered or added in
                // that case.
                this.Text = "Controller Device";
            }
        }
        #endregion

        #region closeUI
        /// <summary>
        /// Drops the session references first, then closes each child and the page control; each
        /// field is nulled after release, so a second call closes nothing.
        /// </summary>
        public void CloseUI()
        {
            this.AppSession = null;
            this.ServerClient = null;
            this.GUIStack = null;

            if (MBSNode != null)
            {
                MBSNode.CloseUI();
                MBSNode = null;
            }
            if (ProfiNetNode != null)
            {
                ProfiNetNode.CloseUI();
                ProfiNetNode = null;
            }
            if (LOCNode != null)
            {
                LOCNode.CloseUI();
                LOCNode = null;
            }
            if (SlaveHubNode != null)
            {
                SlaveHubNode.CloseUI();
                SlaveHubNode = null;
            }
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
        }
        #endregion
        /// <summary>
        /// Builds the context menu with translated labels in the order Edit, Network, COM ports, DP
        /// config, Delete, flush variable list; the memory debug item is appended last, only for
        /// low role numbers.
        /// </summary>
        public CPUTreeNode()
        {

            var editStr = LanguageHelper.Translate("${P700.GUI.Button.Edit}");
            var networkStr = LanguageHelper.Translate("${P700.GUI.Button.Network}");
            var comPortsStr = LanguageHelper.Translate("${P700.GUI.Button.COMPorts}");
            var DPConfigStr = LanguageHelper.Translate("${P700.GUI.Button.DPConfig}");
            var deleteStr = LanguageHelper.Translate("${P700.GUI.Button.Delete}");
            var flushVariableListStr = LanguageHelper.Translate("${P700.GUI.Button.FlushGlobalVariableList}");

            this.ContextMenuStrip = new ContextMenuStrip();

            var editButton = new ToolStripMenuItem();
            editButton.Text = editStr;
            editButton.Image = P700CPUResource.Machine;
            editButton.Click += EditButton_Click;

            var ethButton = new ToolStripMenuItem();
            ethButton.Text = networkStr;
            ethButton.Image = P700CPUResource.ETHPort.ToBitmap();
            ethButton.Click += ETHButton_Click;

            var comButton = new ToolStripMenuItem();
            comButton.Text = comPortsStr;
            comButton.Image = P700CPUResource.COMPort.ToBitmap();
            comButton.Click += COMButton_Click;

            DPConfigButton = new ToolStripMenuItem();
            DPConfigButton.Text = DPConfigStr;
            DPConfigButton.Image = P700CPUResource.SlaveDevice.ToBitmap();
            DPConfigButton.Click += DPConfigButton_Click;

            var deleteButton = new ToolStripMenuItem();
            deleteButton.Text = deleteStr;
            deleteButton.Image = P700CPUResource.Delete;
            deleteButton.Click += DeleteButton_Click;

            var flushVariableListButton = new ToolStripMenuItem();
            flushVariableListButton.Text = flushVariableListStr;
            flushVariableListButton.Image = P700CPUResource.ListNum;
            flushVariableListButton.Click += FlushVariableListButton_Click;

            /* 控制器设备页容器设置 */
            var menuItems = new ToolStripMenuItem[]
            {
                editButton,
                ethButton,
                comButton,
                DPConfigButton,
                deleteButton,
                flushVariableListButton,
            };
            this.ContextMenuStrip.Items.AddRange(menuItems);

            // All four image keys are "CPU", so the icon stays the same when the node is expanded,
            // collapsed or selected; "CPU" is also the text until RenderUI sets the device name.
            this.IsFolder = false;
            this.ExpandImageKey = this.CollapseImageKey = this.ImageKey = this.SelectedImageKey = "CPU";
            this.Text = "CPU";

            /* 超级管理员和系统管理员可以看到内存监控按钮 */
            var userRole = TAppManager.TApp.GetService<int>("UserRole");
            // UserRole values below 3 get the extra item: a role of 2 adds it, a role of 3 or
            // higher does not.
            if (userRole < 3)
            {
                var debugMemoryButton = new ToolStripMenuItem();
                debugMemoryButton.Text = "显示设备内存";
                debugMemoryButton.Click += DebugMemoryButton_Click;

                ContextMenuStrip.Items.Add(debugMemoryButton);
            }
        }
        /// <summary>
        /// Reads the Id from Tag, fetches the full device through "/Business/CPU/GetCPU", hands it
        /// to CPU3UpdatePageForm and blocks in ShowDialog until that form closes; RefreshUI then
        /// reloads the node.
        /// </summary>
        public void Edit()
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;

            var parentJToken = this.Tag as JToken;
            if (parentJToken == null)
            {
                ShieldEvent = false;
                return;
            }

            string parentId = parentJToken.Value<string>("Id");

            //调用业务模块获取控制器设备
            Log.Debug("调用业务模块获取控制器设备");
            JToken deviceJToken = null;
            ServerClient.CreateRequest("/Business/CPU/GetCPU", parentId)
                .Success(deviceObject =>
                {
                    Log.Debug("业务模块成功获取控制器设备");
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    Log.Error(ex, "业务模块未能成功获取控制器设备");
                })
                .Request();
            // A failed or empty fetch logs, clears the guard and returns without opening the form.
            if (deviceJToken == null)
            {
                Log.Error("无法获取控制器设备");
                ShieldEvent = false;
                return;
            }

            var UpdateDeviceForm = AppSession.GetAppBean("CPU3UpdatePageForm").GetValue<CPU3UpdatePageForm>();
            // Tag must be set before ShowDialog, because the form's Load handler renders from it.
            UpdateDeviceForm.Tag = deviceJToken;
            // The owner is whatever window sits on top of GUIStack now; the update form pushes
            // itself only once it loads, so it is not its own owner.
            UpdateDeviceForm.ShowDialog(GUIStack.Peek());

            RefreshUI();

            ShieldEvent = false;
        }

        /// <summary>
        /// Re-reads the device through "/CPU/GetCPU" and updates only the node text and the slave
        /// hub; the MBS, PROFINET and local channel children keep what RenderUI gave them.
        /// </summary>
        public void RefreshUI()
        {
            var deviceJToken = this.Tag as JToken;

            if (deviceJToken != null)
            {
                string deviceId = deviceJToken.Value<string>("Id");

                //调用数据库模块获取控制器设备
                Log.Debug("调用数据库模块获取控制器设备");
                // Cleared first so that a failed request leaves Tag unchanged instead of
                // re-applying the old token.
                deviceJToken = null;
                ServerClient.CreateRequest("/CPU/GetCPU", deviceId)
                    .Success(deviceObject =>
                    {
                        Log.Debug("数据库模块成功获取控制器设备");
                        deviceJToken = deviceObject as JToken;
                    })
                    .Error(ex =>
                    {
                        Log.Error(ex, "数据库模块未能成功获取控制器设备");
                    })
                    .Request();
                if (deviceJToken != null)
                {
                    /* 更新CPU设备页 */
                    this.Tag = deviceJToken;

                    var name = deviceJToken.Value<string>("Name");
                    this.Text = name;

                    this.SlaveHubNode.Tag = deviceJToken;
                    this.SlaveHubNode.RenderUI();
                }
            }
        }

        /// <summary>
        /// The null check covers calls after CloseUI has released the hub.
        /// </summary>
        public void RefreshSlaveDeviceList()
        {
            if (this.SlaveHubNode != null)
            {
                this.SlaveHubNode.RefreshDeviceList();
            }
        }

        private void DPConfigButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;

            var CPUJToken = this.Tag as JToken;

            // Opens the DP template form modally with the CPU token; nothing on this node is
            // refreshed afterwards.
            if (CPUJToken != null)
            {
                var DPConfigForm = AppSession.GetAppBean("DPTemplateConfigForm").GetValue<PelmeDor.Common.GUI.DPTemplateConfigForm>();
                DPConfigForm.Tag = CPUJToken;
                DPConfigForm.ShowDialog(GUIStack.Peek());
            }

            ShieldEvent = false;
        }

        private void COMButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;

            var controllerJToken = this.Tag as JToken;

            // Same pattern as the DP handler, with the COM port form.
            if (controllerJToken != null)
            {
                var P700ComPortForm = AppSession.GetAppBean("COMPortPageForm").GetValue<COMPortPageForm>();
                P700ComPortForm.Tag = controllerJToken;
                P700ComPortForm.ShowDialog(GUIStack.Peek());
            }

            ShieldEvent = false;
        }

        private void ETHButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;

            var controllerJToken = this.Tag as JToken;

            if (controllerJToken != null)
            {
                var P700ETHPortForm = AppSession.GetAppBean("ETHPortPageForm").GetValue<ETHPortPageForm>();
                P700ETHPortForm.Tag = controllerJToken;
                P700ETHPortForm.ShowDialog(GUIStack.Peek());
            }

            ShieldEvent = false;
        }

        private void FlushVariableListButton_Click(object sender, EventArgs e)
        {
            // The request runs on a new thread, so the click returns immediately; no payload is
            // sent, and the last log line is written whether the request succeeded or failed.
            new Thread(() =>
            {
                Log.Debug("刷新全局变量表...");
                ServerClient.CreateRequest("/CALVOMEX/Remote/RefreshVariableList", null)
                    .Success(_ =>
                    {
                        Log.Debug("成功刷新全局变量表");
                    })
                    .Error(ex =>
                    {
                        Log.Error(ex, "无法刷新全局变量表");
                    })
                    .Request();
                Log.Debug("刷新完成");
            }).Start();
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            Log.Debug("删除控制器设备...");
            var deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                /* 删除前判断一下全局变量管理界面是否把全部都关闭了 */
                bool GVCGridFormStatue = false;
                Log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                // The delete only goes ahead when this check answers false; if the request errors,
                // the flag stays false and deletion continues.
                ServerClient.CreateRequest("/Global2/BeforeDeleteGroupJudge", null)
                    .Success(result =>
                    {
                        // The result must be a boolean, since it is unboxed directly.
                        GVCGridFormStatue = (bool)result;
                        Log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");
                    })
                    .Error(ex =>
                    {
                        Log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                    })
                    .Request();
                if (GVCGridFormStatue)
                {
                    MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后进行删除操作");
                    // Returning here also skips the final log line.
                    return;
                }

                // Parent and Id are read on the UI thread before the worker starts and are
                // captured by its closure.
                var parentNode = this.Parent;
                string deviceId = deviceJToken.Value<string>("Id");

                new Thread(() =>
                {
                    //调用异步任务模块删除控制器设备
                    Log.Debug("调用异步任务模块删除控制器设备");
                    ServerClient.CreateRequest("/Actuator/CPU/DeleteCPU", deviceId)
                        .Success(_ =>
                        {
                            Log.Debug("异步任务模块成功删除控制器设备");
                        })
                        .Error(ex =>
                        {
                            Log.Error(ex, "异步任务模块未能成功删除控制器设备");
                        })
                        .Request();

                    /* 提交界面异步操作 */
                    GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        /* 刷新控制设备界面 */
                        if (parentNode != null)
                        {
                            // Runs through RootGUI.Invoke on the UI thread; the tree is refreshed
                            // only when the parent implements ICPUHubTreeNode.
                            var cpuHub = parentNode as ICPUHubTreeNode;
                            if (cpuHub != null)
                            {
                                var treeView = parentNode.TreeView;

                                if (treeView != null)
                                {
                                    // BeginUpdate and EndUpdate wrap RefreshCPU so the tree
                                    // redraws once; TreeView is null when the parent is no longer
                                    // in a tree, and then RefreshCPU runs without them.
                                    treeView.BeginUpdate();
                                }

                                cpuHub.RefreshCPU();

                                if (treeView != null)
                                {
                                    treeView.EndUpdate();
                                }
                            }
                        }
                    }));
                }).Start();

            }
            // This runs as soon as the worker thread has been started, not after the delete
            // request finishes; it is also logged when Tag holds no JToken.
            Log.Debug("删除完成");
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            this.Edit();
        }

        private void DebugMemoryButton_Click(object sender, EventArgs e)
        {
            var deviceJToken = this.Tag as JToken;
            // The menu item for this handler exists only for roles below 3; it opens the memory
            // debug form with the device token.
            if (deviceJToken != null)
            {
                var GVCGridForm = AppSession.GetAppBean("MemoryDebugBrowserForm").GetValue<PelmeDor.Common.TMMM.GUI.MemoryDebugBrowserForm>();
                GVCGridForm.Tag = deviceJToken;
                GVCGridForm.ShowDialog(GUIStack.Peek());
            }
        }
        private static Logger Log = LogManager.GetCurrentClassLogger();
    }
}
