/*
 * Tree node for one CM710 slave device whose JToken sits in Tag. RenderUI titles the node from the
 * device name and calls LoadCOMPortList, which queries the server for the device's serial ports,
 * rebuilds the context menu's port submenu and adds a child node for each enabled port. Clicking a
 * port entry flips its Enable state on the server and reloads the list. Edit opens the update form
 * modally, and Delete first asks the global-variable module, then deletes on a worker thread and
 * re-renders the parent SlaveDeviceHubTreeNode on the UI thread. CloseUI releases the injected
 * modules and closes the child nodes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using PelmeDor.P700;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// 从站设备树节点
    /// </summary>
    [AppUI(Name = "CM710SlaveDeviceTreeNode", Type = typeof(CM710SlaveDeviceTreeNode))]
    public class CM710SlaveDeviceTreeNode : TRTreeNode, IAppUI
    {
        #region IoC容器注入字段
        /// <summary>
        /// 事件服务器客户端模块
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 应用程序会话管理模块
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// GUI界面堆栈管理模块
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        #endregion

        #region 按钮点击事件
        /// <summary>
        /// 当按钮被点击后触发
        /// </summary>
        public override void OnClick()
        {
            //调用树形工程单模块显示空白页
            var trexplorer = AppSession.GetAppBean("BaseTRExplorer").GetValue<BaseTRExplorer>();
            // Passing a null control makes selecting a device node show no editor; when no
            // BaseTRExplorer is available, the click does nothing.
            if (trexplorer != null)
            {
                trexplorer.ShowControl(null);
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CM710SlaveDeviceTreeNode()
        {
            // Titles are resolved once, at construction, through the static TATKConfiguration
            // helper rather than an injected module.
            var editButtonTitle = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Edit}");
            var enableCOMPortButtonTitle = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Slave.EnableCOMPorts}");
            var deleteButtonTitle = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Delete}");

            ContextMenuStrip = new ContextMenuStrip();

            var editButton = new ToolStripMenuItem();
            editButton.Text = editButtonTitle;
            editButton.Image = P700CPUResource.Machine;
            editButton.Click += EditButton_Click;

            // Kept in a field because LoadCOMPortList refills its DropDownItems; the item has no
            // Click handler of its own, only its sub-items do.
            EnableCOMPortButton = new ToolStripMenuItem();
            EnableCOMPortButton.Text = enableCOMPortButtonTitle;
            EnableCOMPortButton.Image = P700CPUResource.COMPort.ToBitmap();

            var deleteButton = new ToolStripMenuItem();
            deleteButton.Text = deleteButtonTitle;
            deleteButton.Image = P700CPUResource.Delete;
            deleteButton.Click += DeleteButton_Click;

            ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editButton, EnableCOMPortButton, deleteButton });

            // All four image keys are the same, so the icon does not change when the node expands,
            // collapses or is selected.
            IsFolder = false;
            ExpandImageKey = "SlaveDevice";
            CollapseImageKey = "SlaveDevice";
            ImageKey = "SlaveDevice";
            SelectedImageKey = "SlaveDevice";

            // This placeholder title stays until RenderUI finds a device JToken and replaces it
            // with the Name value.
            Text = "Slave Device";
        }
        #endregion

        #region 公开方法
        /// <summary>
        /// 编辑从站设备
        /// </summary>
        public void Edit()
        {
            // Does nothing when Tag holds no JToken; otherwise it shows the update form modally
            // over the top of the GUI stack, and unlike EditButton_Click it does not re-render the
            // parent hub afterward.
            var slaveDeviceJToken = Tag as JToken;
            if (slaveDeviceJToken != null)
            {
                //创建控制器
                var updatePage = AppSession.GetAppBean("UpdateCM710SlaveDevicePageForm").GetValue<UpdateCM710SlaveDevicePageForm>();
                updatePage.Tag = slaveDeviceJToken;
                updatePage.ShowDialog(GUIStack.Peek());
            }
        }
        #endregion

        #region IAppUI接口实现

        /// <summary>
        /// 绘制UI界面
        /// </summary>
        public void RenderUI()
        {
            var deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                var name = deviceJToken.Value<string>("Name");
                Text = name;

                //装载COM端口列表
                LoadCOMPortList();
                // Expanded after loading so the child nodes of enabled ports are visible at once.
                Expand();
            }
            else
            {
                Text = "Slave Device";
            }
        }

        /// <summary>
        /// 关闭UI界面
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            GUIStack = null;

            // Children are closed but not removed here; only LoadCOMPortList clears Nodes.
            if (Nodes != null && Nodes.Count > 0)
            {
                foreach (var node in Nodes)
                {
                    if (node is IAppUI)
                    {
                        var trTreeNode = node as IAppUI;
                        trTreeNode?.CloseUI();
                    }
                }
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 装载串行端口菜单列表
        /// </summary>
        private void LoadCOMPortList()
        {
            log.Debug("加载串行端口列表...");
            // Both the submenu and the child nodes are rebuilt from scratch on each call, so
            // repeated calls do not duplicate entries.
            EnableCOMPortButton.DropDownItems.Clear();
            //关闭子节点
            if (Nodes != null && Nodes.Count > 0)
            {
                foreach (var node in Nodes)
                {
                    if (node is IAppUI)
                    {
                        var trTreeNode = node as IAppUI;
                        trTreeNode?.CloseUI();
                    }
                }
            }
            // Cleared only after each IAppUI child was closed above, so their module references
            // are released before the nodes are dropped.
            Nodes.Clear();

            var deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                // The device Id is the key for the port query.
                var deviceId = deviceJToken.Value<string>("Id");
                log.Debug("调用数据库模块获取串行端口列表");
                //查询串行端口列表
                JArray portJArray = null;
                // portJArray is set in the callback and read right after Request returns, so this
                // code depends on Request completing first; on error it stays null and the submenu
                // and children stay empty.
                ServerClient.CreateRequest("/ModBusCOMPort/GetPortList", deviceId)
                    .Success(portListObject =>
                    {
                        log.Debug("数据库模块成功获取串行端口列表");
                        portJArray = portListObject as JArray;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取串行端口列表");
                    }).Request();

                if (portJArray != null && portJArray.Count > 0)
                {
                    // Example: ports P1 (Enable true) and P2 (Enable false) give two submenu
                    // items, P1 with the Checked image, and one child node for P1 only; every port
                    // gets an item whether it is enabled or not.
                    foreach (var portJToken in portJArray)
                    {
                        var portMenu = new ToolStripMenuItem();
                        portMenu.Tag = portJToken;
                        portMenu.Text = portJToken.Value<string>("Name");
                        var enable = portJToken.Value<bool>("Enable");

                        if (enable)
                        {
                            portMenu.Image = P700CPUResource.Checked;

                            // A ModBusCOMPortTreeNode is taken from the session for each enabled
                            // port and rendered from the port JToken before it is attached.
                            var portNode = AppSession.GetAppBean("ModBusCOMPortTreeNode").GetValue<ModBusCOMPortTreeNode>();
                            portNode.Tag = portJToken;
                            portNode.RenderUI();

                            Nodes.Add(portNode);
                        }

                        // Each item carries its port JToken in Tag, which
                        // COMPortEnableButton_Click reads to find the port and its current state.
                        portMenu.Click += COMPortEnableButton_Click;
                        EnableCOMPortButton.DropDownItems.Add(portMenu);
                    }
                }
            }
            else
            {
                // Reached only when Tag holds no JToken; by this point the submenu and child nodes
                // are already empty.
                Text = "Slave Device";
            }
            log.Debug("加载完成");
        }

        /// <summary>
        /// 当串行端口启用菜单点击时触发，启用或禁用串行端口
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void COMPortEnableButton_Click(object sender, EventArgs e)
        {
            var menu = sender as ToolStripMenuItem;
            if (menu != null)
            {
                var portJToken = menu.Tag as JToken;
                if (portJToken != null)
                {
                    // The state comes from the JToken captured at the last load and is inverted;
                    // for example, Enable true sends a JObject with this PortId and Enable false.
                    var enable = portJToken.Value<bool>("Enable");
                    enable = !enable;
                    var portId = portJToken.Value<string>("Id");
                    log.Debug("调用数据库模块修改MODBUS串行端口的启用状态");

                    var requestJToken = new JObject();
                    requestJToken["PortId"] = portId;
                    requestJToken["Enable"] = enable;

                    //向数据库模块发送请求更新MODBUS串行端口的启用状态
                    ServerClient.CreateRequest("/ModBusCOMPort/UpdateEnableStatus", requestJToken)
                        .Success(_ =>
                        {
                            log.Debug("数据库模块成功修改MODBUS串行端口的启用状态");
                        }).Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功修改MODBUS串行端口的启用状态");
                        }).Request();

                    // The list is reloaded whether the update succeeded or failed, so the menu
                    // shows what the server returns, and BeginUpdate/EndUpdate keep the tree from
                    // repainting during the rebuild.
                    TreeView.BeginUpdate();
                    LoadCOMPortList();
                    Expand();
                    TreeView.EndUpdate();
                }
            }
        }

        /// <summary>
        /// 删除设备模型
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            log.Debug("删除从站设备...");

            var deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                // If the judge request fails, the flag stays false and the deletion goes ahead.
                bool isOpen = false;
                log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                ServerClient.CreateRequest("/Global2/BeforeDeleteGroupJudge", null)
                   .Success(result =>
                   {
                       isOpen = (bool)result;
                       log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");
                   }).Error(ex =>
                   {
                       log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                   }).Request();
                // An open table stops the delete before any request goes to the asynchronous task
                // module.
                if (isOpen)
                {
                    MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后进行删除操作");
                    return;
                }

                var deviceId = deviceJToken.Value<string>("Id");
                // The delete request runs on a worker thread, and the hub refresh is sent back
                // through RootGUI.Invoke so the tree is changed on the UI thread.
                log.Debug("调用异步任务模块删除从站设备");
                //向异步任务模块发送删除从站设备的请求
                new System.Threading.Thread(() =>
                {
                    ServerClient
                    .CreateRequest("/Actuator/Slave/CM710/DeleteDevice", deviceId)
                    .Success(_ =>
                    {
                        log.Debug("异步任务模块成功删除从站设备");
                    }).Error(ex =>
                    {
                        log.Error(ex, "异步任务模块未能成功删除从站设备");
                    }).Request();
                    // The hub is re-rendered whether the delete succeeded or failed.
                    GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        // Parent is read on the UI thread; if this node is not under a
                        // SlaveDeviceHubTreeNode, nothing is refreshed.
                        var hubNode = Parent as SlaveDeviceHubTreeNode;
                        if (hubNode != null)
                        {
                            hubNode.TreeView.BeginUpdate();
                            hubNode.RenderUI();
                            hubNode.Expand();
                            hubNode.TreeView.EndUpdate();
                        }
                    }));
                }).Start();
            }
            // Logged as soon as the worker thread starts, before the delete request completes.
            log.Debug("删除完成");
        }

        /// <summary>
        /// 编辑按钮点击后触发
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void EditButton_Click(object sender, EventArgs e)
        {
            var deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                //创建控制器
                var updatePage = AppSession.GetAppBean("UpdateCM710SlaveDevicePageForm").GetValue<UpdateCM710SlaveDevicePageForm>();
                updatePage.Tag = deviceJToken;
                // ShowDialog blocks until the update form closes, so the hub re-render below runs
                // after any save that form made.
                updatePage.ShowDialog(GUIStack.Peek());

                var hubNode = Parent as SlaveDeviceHubTreeNode;
                hubNode.TreeView.BeginUpdate();
                hubNode.RenderUI();
                hubNode.TreeView.EndUpdate();
            }
        }
        #endregion

        #region 附属菜单
        /// <summary>
        /// 启用COM端口按钮
        /// </summary>
        private ToolStripMenuItem EnableCOMPortButton;
        #endregion

        #region 成员变量
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
    }
}
