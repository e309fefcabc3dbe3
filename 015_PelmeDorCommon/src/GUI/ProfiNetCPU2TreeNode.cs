/*
 * Shows one PROFINET controller as a tree node whose Tag holds the controller's JSON and whose
 * children are its slave devices. RenderUI loads the controller from the server, builds the
 * context menu, then calls RefreshDeviceList, which loads the devices by the controller's Id. Each
 * time the menu opens, BeforeShowCMS rebuilds the Add submenu from the controller's DeviceType,
 * and for most types it fills the submenu from a network scan. The add and edit handlers open
 * modal forms and then reload data into the tree. The ShieldEvent flag stops handlers from
 * nesting, and CloseUI clears the node's references to its resources, so the node cannot be used
 * after it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// PROFINET 控制器节点
    /// </summary>
    [AppUI(Name = "ProfiNetCPU2TreeNode", Type = typeof(ProfiNetCPU2TreeNode))]
    public class ProfiNetCPU2TreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, IProfiNetSlaveDeviceHubTreeNode
    {
        #region 从站设备列表管理

        /// <summary>
        /// 刷新从站设备列表
        /// </summary>
        public void RefreshDeviceList()
        {
            // Tag is set by RenderUI or EditCPU. If it holds no JToken, nothing happens and the
            // existing children stay as they are.
            if (!(Tag is JToken cpuJToken)) return;
            string cpuId = cpuJToken.Value<string>("Id");

            IAppUI appUI;

            // Every child that implements IAppUI is closed before Nodes is cleared, so its
            // resources are released and repeated refreshes never leave duplicate device nodes.
            if (Nodes != null && Nodes.Count > 0)
            {
                foreach (TreeNode childNode in Nodes)
                {
                    if (childNode is IAppUI)
                    {
                        appUI = childNode as IAppUI;
                        if (appUI != null)
                            appUI.CloseUI();
                    }
                }
                Nodes.Clear();
            }

            log.Debug("调用数据库模块获取PROFINET从站设备列表");
            // The variable stays null if the Error callback runs or if the result is not a JArray.
            // It is read right after Request(), so the code relies on the callbacks having run by
            // the time Request returns.
            JArray deviceJArray = null;
            ServerClient
                .CreateRequest("/View/ProfiNet/Slave/GetDeviceList", cpuId)
                .Success(deviceListObject =>
                {
                    log.Debug("数据库模块成功获取PROFINET从站设备列表");
                    deviceJArray = deviceListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET从站设备列表");
                })
                .Request();

            // When the request fails or returns no devices, the node is left with no children and
            // is not expanded.
            if (deviceJArray == null) return;
            if(deviceJArray.Count < 1) return;
            foreach (var deviceJToken in deviceJArray)
            {
                // Each device gets its own node from the AppSession bean. Tag is set before
                // RenderUI, so the node renders from that device's JSON.
                ProfiNetSlaveDevice2TreeNode deviceNode = AppSession
                    .GetAppBean("ProfiNetSlaveDevice2TreeNode")
                    .GetValue<ProfiNetSlaveDevice2TreeNode>();
                deviceNode.Tag = deviceJToken;
                deviceNode.RenderUI();
                Nodes.Add(deviceNode);
            }
            Expand();
        }

        /// <summary>
        /// The Edit menu item and a double click both go through EditCPU, so both share its
        /// ShieldEvent guard.
        /// </summary>
        private void EditButton_Click(object sender, EventArgs e)
        {
            EditCPU();
        }

        #endregion 从站设备列表管理

        #region 添加设备到控制器

        private void AddButton_Click(object sender, EventArgs e)
        {
            // If another handler of this node is still running, the click is ignored. The flag is
            // cleared only at the end of the method.
            if (ShieldEvent) return;
            ShieldEvent = true;
            // -------------------------------------

            if (Tag is JToken cpuJToken)
            {
                string cpuId = cpuJToken.Value<string>("Id");
                // ----------------------------------------------

                JToken deviceJToken = new JObject();

                // The new device JSON carries only ParentId, which ties it to this controller's
                // Id. The form fills in the remaining fields.
                deviceJToken["ParentId"] = cpuId;

                // The form uses the top of GUIStack as its dialog owner.
                IWin32Window win32Window = GUIStack.Peek();

                ProfiNetSlaveDeviceAddPageForm addPageForm = AppSession
                    .GetAppBean("ProfiNetSlaveDeviceAddPageForm")
                    .GetValue<ProfiNetSlaveDeviceAddPageForm>();
                addPageForm.Tag = deviceJToken;
                addPageForm.RenderUI();

                // The dialog is shown again for as long as it returns Yes, and the device list is
                // refreshed after each close. For example, Yes, Yes and then Cancel give three
                // dialogs and three refreshes. The same form instance and the same deviceJToken
                // are reused on every pass.
                DialogResult dialogResult = DialogResult.Yes;
                do
                {
                    dialogResult = addPageForm.ShowDialog(win32Window);
                    var treeView = TreeView;
                    // BeginUpdate and EndUpdate wrap the clear-and-rebuild of the children, so the
                    // tree repaints once instead of once per node.
                    treeView?.BeginUpdate();
                    RefreshDeviceList();
                    treeView?.EndUpdate();
                }
                while (dialogResult == DialogResult.Yes);

                // The form is closed and disposed only once, after the loop ends.
                addPageForm.CloseUI();
                addPageForm.Dispose();
            }
            // -------------------------------------
            ShieldEvent = false;
        }

        /// <summary>
        /// 导入选中设备节点
        /// </summary>
        private void DeviceButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent) return;
            ShieldEvent = true;
            // -------------------------------------
            if (Tag is JToken cpuJToken)
            {
                string cpuId = cpuJToken.Value<string>("Id");
                // ----------------------------------------------

                ToolStripMenuItem deviceButton = sender as ToolStripMenuItem;
                // The menu item's Tag holds the deep-cloned scan result attached by BeforeShowCMS.
                JToken deviceJToken = deviceButton?.Tag as JToken;
                if (deviceJToken != null)
                {
                    IWin32Window win32Window = GUIStack.Peek();

                    string pnName = deviceJToken.Value<string>("PNName");

                    string ipAddress = deviceJToken.Value<string>("IPAddress");

                    string subNetMask = deviceJToken.Value<string>("SubNetMask");

                    // Only ParentId, PNName, IPAddress and SubNetMask are copied for the form. Any
                    // other fields of the scanned device are not passed on.
                    JToken addDeviceJToken = new JObject();

                    addDeviceJToken["ParentId"] = cpuId;

                    addDeviceJToken["PNName"] = pnName;

                    addDeviceJToken["IPAddress"] = ipAddress;

                    addDeviceJToken["SubNetMask"] = subNetMask;

                    ProfiNetSlaveDeviceAddPageForm addPageForm = AppSession
                        .GetAppBean("ProfiNetSlaveDeviceAddPageForm")
                        .GetValue<ProfiNetSlaveDeviceAddPageForm>();
                    addPageForm.Tag = addDeviceJToken;
                    addPageForm.RenderUI();

                    // This dialog is shown once, and its result is ignored. The device list is
                    // refreshed whatever the user chose.
                    addPageForm.ShowDialog(win32Window);

                    addPageForm.CloseUI();
                    addPageForm.Dispose();
                    // -------------------------------------
                    var treeView = TreeView;
                    treeView?.BeginUpdate();
                    RefreshDeviceList();
                    treeView?.EndUpdate();
                }
            }
            // -------------------------------------
            ShieldEvent = false;
        }

        #endregion 添加设备到控制器

        #region 重载 TRTreeNode.RenderUI() 方法

        /// <summary>
        /// 从数据库中获取 PROFINET 控制器逻辑设备数据，并渲染 UI 界面
        /// </summary>
        public void RenderUI()
        {
            // 先从数据库中获取逻辑设备配置数据
            log.Debug("调用数据库模块获取PROFINET控制器设备");
            // RenderUI passes null as the request argument, while EditCPU passes the controller's
            // Id to the same endpoint.
            JToken cpuJToken = null;
            ServerClient
                .CreateRequest("/View/ProfiNet/GetCPU", null)
                .Success(cpuObject =>
                {
                    log.Debug("数据库模块成功获取PROFINET控制器设备");
                    cpuJToken = cpuObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET控制器设备");
                })
                .Request();
            // If this fetch fails, Tag, Text and the menu are never set. BeforeShowCMS, OnClick
            // and EditCPU then do nothing, because each checks Tag first.
            if (cpuJToken == null)
            {
                log.Error("无法获取PROFINET控制器设备");
                return;
            }
            Tag = cpuJToken;
            String textTemp = LanguageHelper.Translate("${ProfiNet.GUI.CPU.Name}");
            String text = LanguageHelper.Translate("${ProfiNet.GUI.CPU.Edit}");
            // The Add and network-title texts are kept in fields because BeforeShowCMS rebuilds
            // the submenu items every time it runs.
            AddText = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.Button.Add}");
            FromNetworkText = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.FromNetwork}");

            this.Text = textTemp;

            // Each call to RenderUI creates a new ContextMenuStrip, so calling it again replaces
            // the whole menu.
            this.ContextMenuStrip = new ContextMenuStrip();

            // AddButton has no Click handler of its own. It only hosts the submenu that
            // BeforeShowCMS fills.
            AddButton = new ToolStripMenuItem();
            AddButton.Text = AddText;

            EditButton = new ToolStripMenuItem();
            EditButton.Text = text;
            EditButton.Click += EditButton_Click;


            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                AddButton, EditButton
            });

            // The devices are loaded last because RefreshDeviceList reads the controller Id from
            // the Tag set above.
            RefreshDeviceList();
        }

        public void CloseUI()
        {
            // 页面
            if (PageControl != null)
            {
                // OnClick uses PageControl without a null check, so OnClick must not run after
                // CloseUI.
                PageControl.CloseUI();
                PageControl = null;
            }
            // 子节点
            if (Nodes != null && Nodes.Count > 0)
            {
                foreach (TreeNode childNode in Nodes)
                {
                    if (childNode is IAppUI)
                    {
                        IAppUI appUI = childNode as IAppUI;
                        if (appUI != null)
                            appUI.CloseUI();
                    }
                }
                Nodes.Clear();
            }
            // The injected resources are cleared. Any handler that later reaches ServerClient,
            // AppSession or GUIStack would fail on null, so the node should be treated as
            // finished.
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
            AppSession = null;
        }

        #endregion 重载 TRTreeNode.RenderUI() 方法

        #region 重载 TRTreeNode.OnClick() 、 OnDoubleClick() 方法

        public override void BeforeShowCMS()
        {
            if (ShieldEvent) return;
            ShieldEvent = true;
            // -------------------------------------
            if (Tag is JToken cpuJToken)
            {
                // The submenu is cleared and rebuilt on every menu opening, so the scan results
                // reflect the network at that moment.
                AddButton.DropDownItems.Clear();

                // 空白新建按钮
                ToolStripMenuItem addButton = new ToolStripMenuItem();
                addButton.Text = AddText;
                addButton.Click += AddButton_Click;

                // 分割符
                ToolStripSeparator toolStripSeparator = new ToolStripSeparator();
                // 菜单标题
                ToolStripMenuItem titleButton = new ToolStripMenuItem();
                titleButton.Text = FromNetworkText;
                titleButton.Enabled = false;

                AddButton.DropDownItems.AddRange(new ToolStripItem[] { 
                    addButton, toolStripSeparator, titleButton
                });

                // DeviceType selects the submenu. Null or empty leaves it empty. A value starting
                // with "PU7" keeps only the blank add item. Any other value keeps the blank add
                // item, a separator and a disabled title, followed by one item per scanned device.
                string controlType = cpuJToken.Value<string>("DeviceType");
                if (string.IsNullOrEmpty(controlType))
                {
                    AddButton.DropDownItems.Clear();
                    // 留空，表示不可用
                }
                else if (controlType.StartsWith("PU7"))
                {
                    AddButton.DropDownItems.Clear();
                    AddButton.DropDownItems.AddRange(new ToolStripItem[] {
                        addButton
                    });
                }
                else
                {
                    log.Debug("调用远程任务接口获取来自网络的从站设备列表");
                    JArray deviceJArray = null;
                    // If the scan fails or returns no devices, the submenu keeps only its three
                    // fixed items.
                    ServerClient
                        .CreateRequest("/Remoter/DeviceScanner/GetSlaveDeviceList", null)
                        .Success(deviceListObject =>
                        {
                            log.Debug("远程任务接口成功获取来自网络的从站设备列表");
                            deviceJArray = deviceListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "远程任务接口未能成功获取来自网络的从站设备列表");
                        })
                        .Request();

                    if (deviceJArray != null && deviceJArray.Count >= 1)
                    {
                        foreach (JToken deviceJToken in deviceJArray)
                        {
                            // -----------------------------------------------
                            JToken tempJToken = deviceJToken.DeepClone();
                            // -----------------------------------------------
                            string pnName = deviceJToken.Value<string>("PNName");
                            // The label uses PNName and falls back to Name. For example, an empty
                            // PNName, Name "dev" and a missing IPAddress produce "dev()", because
                            // appending a null string adds nothing.
                            if (string.IsNullOrEmpty(pnName))
                            {
                                pnName = deviceJToken.Value<string>("Name");
                            }
                            string ipAddress = deviceJToken.Value<string>("IPAddress");
                            StringBuilder text = new StringBuilder(pnName);
                            text.Append("(");
                            text.Append(ipAddress);
                            text.Append(")");
                            string itemText = text.ToString();
                            ToolStripMenuItem deviceButton = new ToolStripMenuItem();
                            deviceButton.Tag = tempJToken;
                            deviceButton.Text = itemText;
                            deviceButton.Click += DeviceButton_Click;
                            AddButton.DropDownItems.Add(deviceButton);
                        }
                    }
                }
            }
            // -------------------------------------
            ShieldEvent = false;
        }

        /// <summary>
        /// 打开 PROFINET 控制器页面
        /// </summary>
        public override void OnClick()
        {
            if (ShieldEvent) return;
            ShieldEvent = true;
            // -------------------------------------
            // 获取逻辑设备数据
            if (Tag is JToken cpuJToken)
            {
                // 设置页面内容
                PageControl.Tag = cpuJToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;
                // 然后推到前台去
                BaseTRExplorer baseExplorer = AppSession.GetAppBean("BaseTRExplorer")
                    .GetValue<BaseTRExplorer>();
                baseExplorer.ShowControl(PageControl);
            }
            // -------------------------------------
            ShieldEvent = false;
        }

        /// <summary>
        /// 编辑 PROFINET 控制器
        /// </summary>
        public override void OnDoubleClick()
        {
            // A double click and the Edit menu item behave the same way.
            EditCPU();
        }

        #endregion 重载 TRTreeNode.OnClick() 、 OnDoubleClick() 方法

        #region 构造函数

        /// <summary>
        /// One logger is shared by all instances of this node type.
        /// </summary>
        static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The constructor sets only the node's name, text and images. Its data and menu come from
        /// RenderUI.
        /// </summary>
        public ProfiNetCPU2TreeNode()
        {
            // 节点名称
            Name = "ProfiNetCPUTreeNode";
            Text = "ProfiNet CPU";
            // 节点类型
            IsFolder = false;
            // 节点样式
            ExpandImageKey = "ProfiNetCPU";
            CollapseImageKey = "ProfiNetCPU";
            ImageKey = "ProfiNetCPU";
            SelectedImageKey = "ProfiNetCPU";
        }

        #endregion 构造函数

        #region 资源注入

        /// <summary>
        /// 会话管理
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// 本地服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 多语言帮助类
        /// </summary>
        [AppResource(name: "LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        /// <summary>
        /// GUI
        /// </summary>
        [AppResource(name: "GUIStack")]
        public IGUIStack GUIStack = null;

        #endregion 资源注入

        #region 字段组

        /// <summary>
        /// GUI
        /// </summary>
        public ToolStripMenuItem AddButton;

        /// <summary>
        /// GUI
        /// </summary>
        public ToolStripMenuItem EditButton;

        /// <summary>
        /// AddText is filled in RenderUI and reused as the label of the blank add item.
        /// </summary>
        private string AddText;

        /// <summary>
        /// FromNetworkText is the label of the disabled title placed above the scanned devices.
        /// </summary>
        private string FromNetworkText;

        /// <summary>
        /// 控制页面
        /// </summary>
        [AppResource(name: "ProfiNetSlaveDeviceHubBrowsePageControl")]
        public ProfiNetSlaveDeviceHubBrowsePageControl PageControl;

        /// <summary>
        /// 界面更新中
        /// </summary>
        private bool ShieldEvent = false;

        #endregion 字段组

        /// <summary>
        /// EditCPU opens the edit form on the current controller JSON, then fetches the controller
        /// again by Id so that Tag matches the stored data.
        /// </summary>
        private void EditCPU()
        {
            if (ShieldEvent) return;
            ShieldEvent = true;
            // -------------------------------------

            // 获取逻辑设备数据
            if (Tag is JToken cpuJToken)
            {
                // 获取 Id 用于从数据库中重新查出逻辑设备数据以刷新同步数据
                string deviceId = cpuJToken.Value<string>("Id");

                // 编辑页面
                ProfiNetCPUUpdatePageForm updatePageForm = AppSession
                    .GetAppBean("ProfiNetCPUUpdatePageForm")
                    .GetValue<ProfiNetCPUUpdatePageForm>();
                updatePageForm.Tag = cpuJToken;
                // The form gets the live Tag object as its Tag and is shown modally. The code
                // continues only after the form closes.
                updatePageForm.ShowDialog(GUIStack.Peek());

                // 逻辑设备数据可能发生了变化，此处需要先获取最新的逻辑设备数据再继续处理

                log.Debug("调用数据库模块获取控制器设备");
                // The local variable is reset so that a failed reload can be told apart from a
                // successful one.
                cpuJToken = null;

                ServerClient
                    .CreateRequest("/View/ProfiNet/GetCPU", deviceId)
                    .Success(cpuObject =>
                    {
                        log.Debug("数据库模块成功获取控制器设备");
                        cpuJToken = cpuObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取控制器设备");
                    })
                    .Request();
                // If the reload fails, Tag keeps the object that was given to the form. Neither
                // the node text nor the device list is refreshed here in either case.
                if (cpuJToken != null)
                {
                    Tag = cpuJToken;
                }
            }

            // -------------------------------------
            ShieldEvent = false;
        }
    }
}
