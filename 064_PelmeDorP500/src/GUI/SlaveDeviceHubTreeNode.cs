/*
 * Shows the slave devices of one CPU as child nodes in the tree and offers a context menu for
 * adding more. The node's Tag holds a JSON object whose "Id" is sent as the parent id in every
 * list or add request. RenderUI asks ServerClient for the stored device list and builds one child
 * node for each CI510 or ModBus entry. BeforeShowCMS rebuilds the add submenu from the hardware
 * and network lists each time the menu opens. Choosing an entry either opens a modal add form or
 * posts an add request on a worker thread, and both paths end by running RenderUI again.
 */
using System;
using System.Windows.Forms;
using TorvoLin;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App;
using NLog;
using TorvoLin.Common;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.GUI
{
    /// <summary>
    /// The four [AppResource] fields are only ever set to null inside this class, in CloseUI. They
    /// must therefore be filled from outside before RenderUI or any menu handler runs, because
    /// every request goes through ServerClient and every new node or form comes from AppSession.
    /// </summary>
    [AppUI(Name = "SlaveDeviceHubTreeNode", Type = typeof(SlaveDeviceHubTreeNode))]
    public class SlaveDeviceHubTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource]
        public IAppSession AppSession;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUIStack.RootGUI is the owner of the modal add forms, and its Invoke moves tree
        /// refreshes from worker threads back onto the UI thread.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 添加设备按钮
        /// </summary>
		private ToolStripMenuItem AddDeviceButton;

        /// <summary>
        /// 左键点击事件
        /// </summary>
        public override void OnClick()
        {
            // 选中时，在主页面上显示当前节点的父节点，也就是CPU设备的界面
            CPUTreeNode CPUTreeNode = Parent as CPUTreeNode;
            // A click does something only when this node sits directly under a CPUTreeNode; the
            // hub then shows that CPU's page, since it has no page of its own.
            if (CPUTreeNode != null)
            {
                CPUTreeNode.OnClick();
            }
        }

        /// <summary>
        /// 右键菜单弹出事件
        /// </summary>
        public override void BeforeShowCMS()
        {
            // Runs each time the context menu is about to open, so the add submenu shows the
            // current hardware and network lists rather than those from an earlier opening.
            LoadHardwareDeviceList();
        }

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            // 清除之前渲染的UI
            if (Nodes != null && Nodes.Count > 0)
            {
                // Children that implement both IAppUI and IAppUICloser get CloseUI before
                // Nodes.Clear removes them; any other children are removed without being closed.
                foreach (TreeNode childNode in Nodes)
                {
                    if (childNode is IAppUI)
                    {
                        IAppUICloser childCloser = childNode as IAppUICloser;
                        if (childCloser != null)
                        {
                            childCloser.CloseUI();
                        }
                    }
                }
            }

            Nodes.Clear();

            // 刷新界面UI
            JToken treeNodeData = Tag as JToken;
            // Without a JSON Tag no request is made, and the node stays empty after the clear
            // above.
            if (treeNodeData != null)
            {
                string parentId = treeNodeData.Value<string>("Id");

                // 读取从站列表
                log.Debug($"调用数据库模块获取从站列表");

                // The Success callback fills this variable, and it is read right after Request()
                // returns. It therefore holds a list only if the callback has already run by then
                // and the result was a JArray. On Error or any other result it stays null and no
                // children are built.
                JArray deviceJArray = null;

                ServerClient.CreateRequest("/Views/Slave/GetDeviceList", parentId).Success((object deviceListObject) => {
                    log.Debug("数据库模块成功获取从站列表");
                    deviceJArray = deviceListObject as JArray;
                }).Error((Exception ex)=> {
                    log.Error(ex, "数据库模块未能成功获取从站列表");
                }).Request();

                if (deviceJArray != null && deviceJArray.Count > 0)
                {
                    foreach (JToken device in deviceJArray)
                    {
                        string DeviceType = device.Value<string>("DeviceType");
                        // Dispatch on the DeviceType string: CI510 and ModBus each get their own
                        // node class from AppSession by bean name. Any other value is logged and
                        // skipped, so that device does not appear in the tree.
                        if (DeviceType == SlaveDeviceTypeEnum.CI510)
                        {
                            /// 创建CI510从站节点
                            CI510SlaveDeviceTreeNode ci510SlaveDeviceTreeNode = AppSession.GetAppBean("CI510SlaveDeviceTreeNode").GetValue<CI510SlaveDeviceTreeNode>();

                            // 设置tag信息
                            ci510SlaveDeviceTreeNode.Tag = device;
                            // Tag is assigned before RenderUI, the same order this class relies on
                            // for itself, so the child has its device JSON when it builds.
                            ci510SlaveDeviceTreeNode.RenderUI();
                            // 添加到设备列表
                            Nodes.Add(ci510SlaveDeviceTreeNode);
                        }
                        else if (DeviceType == SlaveDeviceTypeEnum.ModBus)
                        {
                            /// 创建ModBus从站节点
                            ModBusSlaveDeviceTreeNode modBusSlaveDeviceTreeNode = AppSession.GetAppBean("ModBusSlaveDeviceTreeNode").GetValue<ModBusSlaveDeviceTreeNode>();

                            // 设置tag信息
                            modBusSlaveDeviceTreeNode.Tag = device;
                            modBusSlaveDeviceTreeNode.RenderUI();
                            // 添加到设备列表
                            Nodes.Add(modBusSlaveDeviceTreeNode);
                        }
                        else
                        {
                            log.Error("无法识别的设备类型：" + DeviceType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // The resources are cleared first. After this, RenderUI and the menu handlers must not
            // run again on this instance, because they call ServerClient, AppSession and GUIStack
            // without null checks.
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;

            // 清除之前渲染的UI
            if (Nodes != null && Nodes.Count > 0)
            {
                foreach (TreeNode childNode in Nodes)
                {
                    if (childNode is IAppUI)
                    {
                        IAppUICloser childCloser = childNode as IAppUICloser;
                        if (childCloser != null)
                        {
                            childCloser.CloseUI();
                        }
                    }
                }
            }

            // Dropping Tag removes the parent id, so a later RenderUI would skip the request and
            // build no children.
            Tag = null;
        }

        /// <summary>
        /// The LanguageHelper field has no initializer and is still null while the constructor
        /// runs, so the titles are translated through the static TATKConfiguration.LanguageHelper
        /// instead.
        /// </summary>
        public SlaveDeviceHubTreeNode()
        {
            // 多语言翻译
            string SlaveDevicesTitle = TATKConfiguration.LanguageHelper.Translate("${P500.GUI.Slave.SlaveDevices}");

            string AddSlaveTitle = TATKConfiguration.LanguageHelper.Translate("${P500.GUI.Slave.AddSlave}");

            // The menu holds a single item, AddDeviceButton. Its drop-down stays empty until
            // LoadHardwareDeviceList fills it just before the menu is shown.
            ContextMenuStrip = new ContextMenuStrip();

            AddDeviceButton = new ToolStripMenuItem();
            AddDeviceButton.Text = AddSlaveTitle;
            ContextMenuStrip.Items.AddRange(new ToolStripItem[] { AddDeviceButton });


            // 基本属性
            Text = SlaveDevicesTitle;

            IsFolder = false;

            // All four image keys are the same, so the icon does not change when the node is
            // expanded, collapsed or selected.
            ExpandImageKey = "SlaveDevice";
            CollapseImageKey = "SlaveDevice";
            ImageKey = "SlaveDevice";
            SelectedImageKey = "SlaveDevice";
        }

        /// <summary>
        /// Public entry for outside callers that need to rebuild the child list; it does exactly
        /// what RenderUI does.
        /// </summary>
        public void RefreshDeviceList()
        {
            RenderUI();
        }

        private void LoadHardwareDeviceList()
        {
            log.Debug($"加载硬件设备列表...");
            // Cleared first because this runs on every menu opening; otherwise each opening would
            // append another copy of every entry.
            AddDeviceButton.DropDownItems.Clear();

            // 读取硬件模块获取可添加设备的类型列表
            log.Debug($"调用硬件模块获取从站设备列表");

            string[] deviceNameArray = null;

            // Hardware device names arrive as a JSON array of strings. As in RenderUI, the result
            // is read after Request() returns, so an error or a non-array result leaves the
            // hardware part of the menu empty.
            ServerClient.CreateRequest("/Hardware/Slave/GetDeviceList", null).Success((object deviceNameListObject) => {
                log.Debug("硬件模块成功获取从站设备列表");

                JArray deviceJArray = deviceNameListObject as JArray;

                if (deviceJArray != null)
                {
                    deviceNameArray = deviceJArray.ToObject<string[]>();
                }
            }).Error((Exception ex) => {
                log.Error(ex, "硬件模块未能成功获取从站设备列表");
            }).Request();

            if (deviceNameArray != null && deviceNameArray.Length > 0)
            {
                foreach (string deviceName in deviceNameArray)
                {
                    ToolStripMenuItem MenuItem = new ToolStripMenuItem();
                    // The visible text is also the lookup key: HardwareDeviceButton_Click sends
                    // this Text to /Hardware/Slave/GetDeviceByName, so the name must stay exactly
                    // as received.
                    MenuItem.Text = deviceName;
                    MenuItem.Click += new EventHandler(HardwareDeviceButton_Click);
                    AddDeviceButton.DropDownItems.Add(MenuItem);
                }
            }

            // 先读取硬件设备列表，再读取远程任务的列表，再加上分割符，用于区分两个列表
            AddDeviceButton.DropDownItems.Add(new ToolStripSeparator());

            // 多语言翻译
            string FromNetworkTitle = LanguageHelper.Translate("${P500.GUI.Resource.FromNetworkDevice}");

            ToolStripMenuItem FromNetworkItem = new ToolStripMenuItem();
            FromNetworkItem.Text = FromNetworkTitle;
            // Disabled so that it works as a heading for the network entries below it rather than
            // as a clickable command. The separator and this heading are added even when both
            // lists are empty.
            FromNetworkItem.Enabled = false;
            AddDeviceButton.DropDownItems.Add(FromNetworkItem);


            // 读取远程任务模块获取可添加设备的类型列表
            log.Debug($"调用远程任务模块获取从站设备列表");

            JArray deviceJArrayFromNetwork = null;

            ServerClient.CreateRequest("/Remote/DeviceScanner/GetSlaveDeviceList", null).Success((object deviceListObject) => {
                log.Debug("远程任务模块成功获取从站设备列表");

                deviceJArrayFromNetwork = deviceListObject as JArray;
            }).Error((Exception ex) => {
                log.Error(ex, "远程任务模块未能获取从站设备列表");
            }).Request();


            if (deviceJArrayFromNetwork != null && deviceJArrayFromNetwork.Count > 0)
            {
                foreach (JToken deviceObject in deviceJArrayFromNetwork)
                {
                    ToolStripMenuItem NetworkMenuItem = new ToolStripMenuItem();
                    // The whole scanned JSON object is kept on the item, but only its Name is
                    // shown. NetworkDeviceButton_Click later reads NetworkCardId, IPAddress and
                    // DeviceType from it.
                    NetworkMenuItem.Tag = deviceObject;
                    NetworkMenuItem.Text = deviceObject.Value<string>("Name");
                    NetworkMenuItem.Click += new EventHandler(NetworkDeviceButton_Click);
                    AddDeviceButton.DropDownItems.Add(NetworkMenuItem);
                }
            }

            log.Debug($"加载完成");
        }

        /// <summary>
        /// 从本地网络设备自动配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoConfigButton_Click(object sender, EventArgs e)
        {
            JToken treeNodeData = Tag as JToken;
            if (treeNodeData != null)
            {
                // The parent id is read on the UI thread before the worker starts, so the worker
                // captures only a string and never touches Tag.
                string parentId = treeNodeData.Value<string>("Id");
                // 采用线程，以避免阻塞UI主线程
                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                {
                    log.Debug($"调用远程任务模块获取从站设备列表");

                    JToken needAddDevice = new JObject();
                    needAddDevice["ParentId"] = parentId;

                    // Only ParentId is sent, so nothing in this request chooses which devices get
                    // added. An error is just logged, and the refresh still follows: it is
                    // marshalled through RootGUI.Invoke because tree nodes must be changed on the
                    // thread that owns the control. Invoke waits until the refresh is done, and
                    // BeginUpdate/EndUpdate suspend repainting while the children are rebuilt.
                    ServerClient.CreateRequest("/Remote/SlaveDeviceHub/AddDeviceList", needAddDevice).Success((object _) => {
                        log.Debug("远程任务模块成功获取从站设备列表");
                    }).Error((Exception ex) => {
                        log.Error(ex, "远程任务模块未能成功获取从站设备列表");
                    }).Request();


                    // 通过GUI_ROOT界面新起线程来创建GUI
                    GUIStack.RootGUI.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        // 开始界面的刷新
                        TreeView.BeginUpdate();

                        // 刷新界面UI
                        RenderUI();

                        // 结束界面的刷新
                        TreeView.EndUpdate();
                    }
                    ));
                }
                )).Start();
            }
        }

        /// <summary>
        /// 从硬件本体设备创建
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HardwareDeviceButton_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;

            if (toolStripMenuItem != null)
            {
                // The menu text is the name the hardware module listed, sent back unchanged as the
                // lookup key.
                string deviceName = toolStripMenuItem.Text;

                // 读取硬件模块获取可添加设备的配置
                log.Debug($"调用硬件模块获取从站设备");

                JToken slaveJToken = null;

                ServerClient.CreateRequest("/Hardware/Slave/GetDeviceByName", deviceName).Success((object slaveObject) => {
                    log.Debug("硬件模块成功获取从站设备");
                    slaveJToken = slaveObject as JToken;
                }).Error((Exception ex) => {
                    log.Error(ex, "硬件模块未能成功获取从站设备");
                }).Request();


                // The returned JSON is the template for the new device. If the lookup fails, no
                // form opens and the tree is not refreshed. Otherwise the tree is rebuilt,
                // expanded and then OnClick shows the CPU page, even when no form could be opened.
                if (slaveJToken != null)
                {
                    // 更新一下设备的parentId
                    JToken parent = Tag as JToken;
                    if (parent != null)
                    {
                        string parentId = parent.Value<string>("Id");
                        // Overwrites the template's ParentId with this hub's Id, so the form
                        // starts with the device attached to this CPU.
                        slaveJToken["ParentId"] = parentId;

                        /// 创建窗口
                        string DeviceType = slaveJToken.Value<string>("DeviceType");
                        // An unknown DeviceType opens no form; it is only logged before the
                        // refresh.
                        if (DeviceType == SlaveDeviceTypeEnum.CI510)
                        {
                            // 再创建修改的界面
                            AddCI510SlaveDevicePageForm AddCI510SlaveDevicePageForm = AppSession.GetAppBean("AddCI510SlaveDevicePageForm").GetValue<AddCI510SlaveDevicePageForm>();

                            AddCI510SlaveDevicePageForm.Tag = slaveJToken;

                            // ShowDialog with RootGUI as owner is modal, so the refresh below runs
                            // only after the form closes and picks up any device added while it
                            // was open.
                            AddCI510SlaveDevicePageForm.ShowDialog(GUIStack.RootGUI);
                        }
                        else if (DeviceType == SlaveDeviceTypeEnum.ModBus)
                        {
                            // 再创建修改的界面
                            AddModBusSlaveDevicePageForm AddModBusSlaveDevicePageForm = AppSession.GetAppBean("AddModBusSlaveDevicePageForm").GetValue<AddModBusSlaveDevicePageForm>();

                            AddModBusSlaveDevicePageForm.Tag = slaveJToken;

                            AddModBusSlaveDevicePageForm.ShowDialog(GUIStack.RootGUI);
                        }
                        else
                        {
                            log.Error("无法识别的设备类型：" + DeviceType);
                        }
                    }


                    // 开始界面的刷新
                    TreeView.BeginUpdate();

                    // 刷新界面UI
                    RenderUI();

                    // 展开界面所有树节点
                    Expand();

                    // 结束界面的刷新
                    TreeView.EndUpdate();

                    // 选中从站设备
                    OnClick();
                }
            }
        }

        /// <summary>
        /// 从本地网络设备创建
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NetworkDeviceButton_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;

            if (toolStripMenuItem != null)
            {
                // This Tag is the scanned JSON set in LoadHardwareDeviceList. The three values are
                // read here on the UI thread so the worker needs only strings.
                JToken tag = toolStripMenuItem.Tag as JToken;

                string networkCardId = tag.Value<string>("NetworkCardId");

                string ipAddress = tag.Value<string>("IPAddress");

                string deviceType = tag.Value<string>("DeviceType");

                // 注意Slave上的Treeview统一最顶端由CPU根节点提供，
                // 因此点击的时候，需要点击该组件的TreeView开始的
                JToken tag2 = Tag as JToken;

                // Requires this node's Tag, which supplies the parent id of the new device.
                string parentId = tag2.Value<string>("Id");

                // 采用线程，以避免阻塞UI主线程
                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                {
                    log.Debug($"调用远程任务模块添加从站设备");

                    JToken needAddDevice = new JObject();
                    needAddDevice["ParentId"] = parentId;
                    needAddDevice["NetworkCardId"] = networkCardId;
                    needAddDevice["IPAddress"] = ipAddress;
                    needAddDevice["DeviceType"] = deviceType;

                    // Sends the scanned card id, IP address and device type together with the
                    // hub's parent id. On error the failure is only logged and the tree is
                    // refreshed on the UI thread anyway, so a failed add simply shows the
                    // unchanged list.
                    ServerClient.CreateRequest("/Remote/Slave/AddDevice", needAddDevice).Success((object _) => {
                        log.Debug("远程任务模块成功添加从站设备");
                    }).Error((Exception ex) => {
                        log.Error(ex, "远程任务模块未能成功添加从站设备");
                    }).Request();


                    // 通过GUI_ROOT界面新起线程来创建GUI
                    GUIStack.RootGUI.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        // 开始界面的刷新
                        TreeView.BeginUpdate();

                        // 刷新界面UI
                        RenderUI();

                        // 结束界面的刷新
                        TreeView.EndUpdate();
                    }
                    ));
                }
                )).Start();
            }
        }
    }
}
