/*
 * Shows a CPU's slave devices as a tree node with an "add device" context menu, and rebuilds that
 * node's children from server data. The CPU's JToken is held in Tag, and its "Id" is the parent id
 * for every list and add request. RenderUI turns the saved device list into one child node per
 * known DeviceType. BeforeShowCMS refills the add-device submenu before the menu opens. The
 * submenu's click handlers either open an add dialog for a hardware template or send an add
 * request for a scanned network device, and then call RenderUI again.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using PelmeDor.P700;
using TorvoLin;
using TorvoLin.Common.TATK;
using NLog;
using Newtonsoft.Json.Linq;
using System.Drawing;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "SlaveDeviceHubTreeNode", Type = typeof(SlaveDeviceHubTreeNode))]
    public class SlaveDeviceHubTreeNode : TRTreeNode, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected resources. ServerClient is used for every list, lookup and add request, and
        /// CloseUI sets all four fields to null.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        
        [AppResource]
        public IAppSession AppSession;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// This is the only item placed in the context menu. Its dropdown starts empty and is
        /// rebuilt by LoadHardwareDeviceList each time the menu is about to show.
        /// </summary>
        private ToolStripMenuItem AddDeviceButton;

        public SlaveDeviceHubTreeNode()
            : base()
        {
            var text = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Slave.SlaveDevices}");
            var configText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.AutoConfig}");
            var addDeviceText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Slave.AddSlave}");

            this.ContextMenuStrip = new ContextMenuStrip();

            var AutoConfigButton = new ToolStripMenuItem();
            AutoConfigButton.Text = configText;
            AutoConfigButton.Image = P700CPUResource.Add;
            AutoConfigButton.Click += new EventHandler(this.AutoConfigButton_Click);

            // No click handler is attached here, because the item only hosts the dropdown entries
            // built later.
            this.AddDeviceButton = new ToolStripMenuItem();
            this.AddDeviceButton.Text = addDeviceText;
            this.AddDeviceButton.Image = P700CPUResource.Add;

            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                this.AddDeviceButton,
            });

            this.Text = text;
            this.IsFolder = false;
            // The same image key is used for the collapsed, expanded and selected states, so the
            // icon never changes with node state.
            this.ExpandImageKey = "SlaveDevice";
            this.CollapseImageKey = "SlaveDevice";
            this.ImageKey = "SlaveDevice";
            this.SelectedImageKey = "SlaveDevice";
        }

        /// <summary>
        /// Forwards the click to the parent CPU node, so selecting this hub behaves like selecting
        /// its CPU. If the parent is not a CPUTreeNode, nothing happens.
        /// </summary>
        public override void OnClick()
        {
            CPUTreeNode hardwareConfigReplaceableChannelTreeNode = this.Parent as CPUTreeNode;
            if (hardwareConfigReplaceableChannelTreeNode != null)
            {
                hardwareConfigReplaceableChannelTreeNode.OnClick();
            }
        }

        /// <summary>
        /// Rebuilds the add-device submenu just before the context menu shows, so both the hardware
        /// and scanned-device lists are fetched fresh on every open.
        /// </summary>
        public override void BeforeShowCMS()
        {
            this.LoadHardwareDeviceList();
        }

        //实现IAppUI
        public void RenderUI()
        {
            // Child nodes that implement IAppUI are closed before the collection is cleared, so
            // each old child releases its resources before it is dropped.
            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                foreach (TreeNode item in this.Nodes)
                {
                    if (item is IAppUI)
                    {
                        IAppUI appUI = item as IAppUI;
                        if (appUI != null)
                        {
                            appUI.CloseUI();
                        }
                    }
                }
            }
            this.Nodes.Clear();


            // Tag must hold the CPU JToken. If it is missing or is not a JToken, the node stays
            // empty after the clear above.
            JToken cpuJToken = this.Tag as JToken;
            if (cpuJToken != null)
            {
                string cpuId = cpuJToken.Value<string>("Id");

                log.Debug("调用数据库模块获取从站列表");
                JArray deviceJArray = null;
                // deviceJArray is read only after Request() returns. On an error, or when the
                // reply is not a JArray, it stays null and no children are built.
                this.ServerClient.CreateRequest(
                    "/SlaveDeviceView/GetDeviceList",
                    cpuId
                )
                .Success((object deviceListObject) =>
                {
                    log.Debug("数据库模块成功获取从站列表");

                    deviceJArray = deviceListObject as JArray;
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取从站列表");
                })
                .Request();

                if (deviceJArray != null && deviceJArray.Count > 0)
                {
                    foreach (JToken deviceJToken in deviceJArray)
                    {
                        // DeviceType is compared as a string. "3" maps to CI710, "4" to CM710, "5"
                        // to CM720 and "6" to ModBus. Each child gets its device token as Tag and
                        // renders itself before it is added.
                        string deviceType = deviceJToken.Value<string>("DeviceType");

                        //根据不同的协议类型创建出对应的TreeNode叶子节点
                        if (deviceType == "3")
                        {
                            CI710SlaveDeviceTreeNode deviceTreeNode = AppSession.GetAppBean("CI710SlaveDeviceTreeNode").GetValue<CI710SlaveDeviceTreeNode>();
                            deviceTreeNode.Tag = deviceJToken;
                            deviceTreeNode.RenderUI();

                            this.Nodes.Add(deviceTreeNode);
                        }
                        else if (deviceType == "4")
                        {
                            CM710SlaveDeviceTreeNode deviceTreeNode = AppSession.GetAppBean("CM710SlaveDeviceTreeNode").GetValue<CM710SlaveDeviceTreeNode>();
                            deviceTreeNode.Tag = deviceJToken;
                            deviceTreeNode.RenderUI();

                            this.Nodes.Add(deviceTreeNode);
                        }
                        else if (deviceType == "5")
                        {
                            CM720SlaveDeviceTreeNode deviceTreeNode = AppSession.GetAppBean("CM720SlaveDeviceTreeNode").GetValue<CM720SlaveDeviceTreeNode>();
                            deviceTreeNode.Tag = deviceJToken;
                            deviceTreeNode.RenderUI();

                            this.Nodes.Add(deviceTreeNode);
                        }
                        else if (deviceType == "6")
                        {
                            ModBusSlaveDeviceTreeNode deviceTreeNode = AppSession.GetAppBean("ModBusSlaveDeviceTreeNode").GetValue<ModBusSlaveDeviceTreeNode>();
                            deviceTreeNode.Tag = deviceJToken;
                            deviceTreeNode.RenderUI();

                            this.Nodes.Add(deviceTreeNode);
                        }
                        else
                        {
                            // Unknown types are logged and skipped, so one bad entry does not stop
                            // the remaining devices from being listed.
                            log.Error("无法识别的设备类型：" + deviceType);
                        }
                    }
                }
            }
        }

        //实现IAppUI
        public void CloseUI()
        {
            // Releases the injected resources and then closes every IAppUI child. Requests in
            // RenderUI and the menu handlers go through ServerClient, so they depend on it being
            // set again.
            this.AppSession = null;
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;

            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                foreach (TreeNode item in this.Nodes)
                {
                    if (item is IAppUI)
                    {
                        IAppUI appUI = item as IAppUI;
                        if (appUI != null)
                        {
                            appUI.CloseUI();
                        }
                    }
                }
            }

            // Clearing Tag removes the CPU token, so RenderUI would build no children until a new
            // Tag is assigned.
            this.Tag = null;
        }

        /// <summary>
        /// This is a public entry point that simply performs a full rebuild through RenderUI.
        /// </summary>
        public void RefreshDeviceList()
        {
            this.RenderUI();
        }

        private void LoadHardwareDeviceList()
        {
            log.Debug("加载硬件设备列表...");
            // The dropdown is cleared first. Without this, every menu open would append another
            // copy of every entry.
            this.AddDeviceButton.DropDownItems.Clear();

            log.Debug("调用硬件模块获取从站设备列表");
            // The hardware reply is converted to a string array of device names. A missing or
            // non-array reply leaves it null, and that section of the menu is skipped.
            string[] deviceNameArray = null;
            this.ServerClient.CreateRequest(
                     "/Hardware/Slave/GetDeviceList",
                     null
                 )
                 .Success((object deviceNameListObject) =>
                 {
                     log.Debug("硬件模块成功获取从站设备列表");
                     JArray deviceJArray = deviceNameListObject as JArray;
                     if (deviceJArray != null)
                     {
                         deviceNameArray = deviceJArray.ToObject<string[]>();
                     }
                 })
                 .Error((System.Exception ex) =>
                 {
                     log.Error(ex, "硬件模块未能成功获取从站设备列表");
                 })
                 .Request();

            if (deviceNameArray != null && deviceNameArray.Length > 0)
            {
                //得到从硬件包中读到的所有RTU、TCP、CAN远站驱动的默认名称
                foreach (string deviceName in deviceNameArray)
                {
                    // The item's Text is the device name itself. HardwareDeviceButton_Click later
                    // sends that text as the lookup key.
                    ToolStripMenuItem menuItem = new ToolStripMenuItem();
                    menuItem.Text = deviceName;
                    menuItem.Click += new EventHandler(this.HardwareDeviceButton_Click);
                    this.AddDeviceButton.DropDownItems.Add(menuItem);
                }
            }

            //在按钮中加入分割线
            this.AddDeviceButton.DropDownItems.Add(new ToolStripSeparator());

            //网络设备的菜单分组

            string fromNetworkDeviceText = this.LanguageHelper.Translate("${P700.GUI.Resource.FromNetworkDevice}");
            // A disabled item acts as a non-clickable heading for the scanned network devices. It
            // and the separator are added even when the hardware list is empty. For example, two
            // hardware names and one scanned device give five entries: two names, the separator,
            // this heading and one device.
            ToolStripMenuItem fromNetworkDeviceMenuItem = new ToolStripMenuItem();
            fromNetworkDeviceMenuItem.Text = fromNetworkDeviceText;
            fromNetworkDeviceMenuItem.Enabled = false;
            this.AddDeviceButton.DropDownItems.Add(fromNetworkDeviceMenuItem);

            log.Debug("调用远程任务模块获取从站设备列表");
            // Scanned devices come back as JTokens rather than names, because their click handler
            // needs several fields of the token.
            JArray deviceJArray = null;
            this.ServerClient.CreateRequest(
                    "/Remoter/DeviceScanner/GetSlaveDeviceList",
                    null
                )
                .Success((object deviceListObject) =>
                {
                    log.Debug("远程任务模块成功获取从站设备列表");
                    deviceJArray = deviceListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "远程任务模块未能获取从站设备列表");
                })
                .Request();

            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                foreach (JToken deviceJToken in deviceJArray)
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem();
                    // The whole scanned token rides on Tag. NetworkDeviceButton_Click reads
                    // NetworkCardId, IPAddress and DeviceType from it.
                    menuItem.Tag = deviceJToken;
                    menuItem.Text = deviceJToken.Value<string>("Name");
                    menuItem.Click += new EventHandler(this.NetworkDeviceButton_Click);
                    this.AddDeviceButton.DropDownItems.Add(menuItem);
                }
            }

            log.Debug("加载完成");
        }

        /// <summary>
        /// Asks the server to add the CPU's slave devices in bulk, then rebuilds the children. It
        /// does nothing when Tag holds no CPU token.
        /// </summary>
        private void AutoConfigButton_Click(object sender, EventArgs e)
        {
            JToken cpuJToken = this.Tag as JToken;
            if (cpuJToken != null)
            {
                //对全局变量的操作需要有关闭所有全局变量工程单的前置操作
                bool flag = false;
                // A true result means global variable table sheets are still open, and these must
                // be closed before configuring. The action then stops after a message box. If the
                // request fails, flag stays false and the action proceeds.
                log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                this.ServerClient.CreateRequest(
                        "/Global2/BeforeDeleteGroupJudge",
                        null
                    )
                    .Success((object result) =>
                    {
                        flag = (bool)result;
                        log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                    })
                    .Request();
                if (flag)
                {
                    MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后重试组态操作");
                    return;
                }
                
                // The id is read on the UI thread and captured, so the background thread does not
                // touch Tag.
                string cpuId = cpuJToken.Value<string>("Id");

                // The add request runs on a separate thread, which keeps the UI thread free while
                // the server works.
                new Thread(new ThreadStart(() =>
                {
                    log.Debug("调用远程任务模块获取从站设备列表");

                    JToken argJToken = new JObject();
                    argJToken["ParentId"] = cpuId;
                    this.ServerClient.CreateRequest(
                        "/Remote/SlaveDeviceHub/AddDeviceList",
                        argJToken
                    )
                    .Success((object _) =>
                    {
                        log.Debug("远程任务模块成功获取从站设备列表");
                    })
                    .Error((System.Exception ex) =>
                    {
                        log.Error(ex, "远程任务模块未能成功获取从站设备列表");
                    })
                    .Request();

                    // Tree nodes may only be changed on the UI thread, so the rebuild is
                    // marshalled back through the root window. BeginUpdate and EndUpdate stop the
                    // tree from repainting while children are removed and re-added.
                    GUIStack.RootGUI.Invoke(new MethodInvoker(() => {
                        this.TreeView.BeginUpdate();
                        this.RenderUI();
                        this.TreeView.EndUpdate();
                    }));

                })).Start();
            }
        }

        /// <summary>
        /// The clicked item's text is used to look up a hardware slave template. The handler fills
        /// in CPU-specific fields and opens the add dialog that matches the template's DeviceType.
        /// </summary>
        private void HardwareDeviceButton_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                string deviceName = menuItem.Text;

                log.Debug("调用硬件模块获取从站设备");
                JToken slaveJToken = null;
                this.ServerClient.CreateRequest(
                        "/Hardware/Slave/GetDeviceByName",
                        deviceName
                    )
                    .Success((object slaveObject) =>
                    {
                        log.Debug("硬件模块成功获取从站设备");

                        slaveJToken = slaveObject as JToken;
                    })
                    .Error((System.Exception ex) =>
                    {
                        log.Error(ex, "硬件模块未能成功获取从站设备");
                    })
                    .Request();

                // Nothing happens if the lookup failed or the node has no CPU token.
                if (slaveJToken != null)
                {
                    JToken cpuJToken = this.Tag as JToken;
                    if (cpuJToken != null)
                    {
                        string parentId = cpuJToken.Value<string>("Id");

                        // The returned template is changed in place: ParentId and Redundance are
                        // copied from the CPU token so that the dialog receives them through its
                        // Tag.
                        slaveJToken["ParentId"] = parentId;

                        bool redundance = cpuJToken.Value<bool>("Redundance");
                        slaveJToken["Redundance"] = redundance;

                        string deviceType = slaveJToken.Value<string>("DeviceType");

                        if (deviceType == "3")
                        {
                            //PN从站的情况（Profinet）
                            AddCI710SlaveDevicePageForm addCI710SlaveDevicePageForm = AppSession.GetAppBean("AddCI710SlaveDevicePageForm").GetValue<AddCI710SlaveDevicePageForm>();
                            addCI710SlaveDevicePageForm.Tag = slaveJToken;
                            // ShowDialog is modal, so the rebuild below runs only after the dialog
                            // closes.
                            addCI710SlaveDevicePageForm.ShowDialog(this.GUIStack.RootGUI);
                        }
                        else if (deviceType == "4")
                        {
                            //CM710从站情况（CANbus）
                            AddCM710SlaveDevicePageForm addCM710SlaveDevicePageForm = AppSession.GetAppBean("AddCM710SlaveDevicePageForm").GetValue<AddCM710SlaveDevicePageForm>();
                            addCM710SlaveDevicePageForm.Tag = slaveJToken;
                            addCM710SlaveDevicePageForm.ShowDialog(this.GUIStack.RootGUI);
                        }
                        else if (deviceType == "5")
                        {
                            //CM720从站情况（CANopen）
                            AddCM720SlaveDevicePageForm addCM720SlaveDevicePageForm = AppSession.GetAppBean("AddCM720SlaveDevicePageForm").GetValue<AddCM720SlaveDevicePageForm>();
                            addCM720SlaveDevicePageForm.Tag = slaveJToken;
                            addCM720SlaveDevicePageForm.ShowDialog(this.GUIStack.RootGUI);
                        }
                        else if (deviceType == "6")
                        {
                            //ModBus从站情况
                            AddModBusSlaveDevicePageForm addModBusSlaveDevicePageForm = AppSession.GetAppBean("AddModBusSlaveDevicePageForm").GetValue<AddModBusSlaveDevicePageForm>();
                            addModBusSlaveDevicePageForm.Tag = slaveJToken;
                            addModBusSlaveDevicePageForm.ShowDialog(this.GUIStack.RootGUI);
                        }
                        else
                        {
                            log.Error("无法识别的设备类型：" + deviceType);
                        }

                        // The rebuild runs after every branch, including an unknown type. The node
                        // is then expanded so that a newly added child is visible.
                        this.TreeView.BeginUpdate();
                        this.RenderUI();
                        this.Expand();
                        this.TreeView.EndUpdate();

                        // Re-selecting through OnClick refreshes the parent CPU node's view.
                        this.OnClick();
                    }
                }
            }
        }

        /// <summary>
        /// Sends a request to add one scanned network device under this CPU, using the fields
        /// stored on the clicked menu item. It applies the same open-sheet check as auto
        /// configuration first.
        /// </summary>
        private void NetworkDeviceButton_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                //对全局变量的操作需要有关闭所有全局变量工程单的前置操作
                bool flag = false;
                log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                this.ServerClient.CreateRequest(
                        "/Global2/BeforeDeleteGroupJudge",
                        null
                    )
                    .Success((object result) =>
                    {
                        // A true result blocks the add, in the same way as in
                        // AutoConfigButton_Click.
                        flag = (bool)result;
                        log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                    })
                    .Request();
                if (flag)
                {
                    MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后重试组态操作");
                    return;
                }

                // All values the thread needs are read here on the UI thread and captured as
                // locals before it starts.
                JToken deviceJToken = menuItem.Tag as JToken;

                string netiFaceId = deviceJToken.Value<string>("NetworkCardId");
                string ipAddress = deviceJToken.Value<string>("IPAddress");
                string deviceType = deviceJToken.Value<string>("DeviceType");

                JToken cpuJToken = this.Tag as JToken;
                string parentId = cpuJToken.Value<string>("Id");

                new Thread(new ThreadStart(() =>
                {
                    log.Debug("调用远程任务模块添加从站设备");
                    JToken argJToken = new JObject();
                    argJToken["ParentId"] = parentId;
                    argJToken["NetworkCardId"] = netiFaceId;
                    argJToken["IPAddress"] = ipAddress;
                    argJToken["DeviceType"] = deviceType;
                    this.ServerClient.CreateRequest(
                        "/Remote/Slave/AddDevice",
                        argJToken
                    )
                    .Success((object _) =>
                    {
                        log.Debug("远程任务模块成功添加从站设备");
                    })
                    .Error((System.Exception ex) =>
                    {
                        log.Error(ex, "远程任务模块未能成功添加从站设备");
                    })
                    .Request();

                    
                    // The rebuild is marshalled to the UI thread through the root window, just as
                    // after auto configuration.
                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(() => {
                        this.TreeView.BeginUpdate();
                        this.RenderUI();
                        this.TreeView.EndUpdate();
                    }));

                })).Start();
            }
        }
    }
}
