/*
 * Builds and drives the device-resource node of the project tree. Its context menu lets the user
 * pick a hardware configuration version, open the GSD file manager, choose a network card, scan
 * the network and add a controller, and clicking the node shows the CPU hub page. Each list is
 * fetched through a ServerClient request whose Success callback fills a local variable that is
 * read right after Request() and then turned into menu items. RenderUI must run first, since it
 * creates the menu buttons and translated text that the loaders, RefreshCPU and the click handlers
 * use. The shared ShieldEvent flag stops guarded handlers from re-entering one another, and
 * add-device actions run on worker threads and hand RefreshCPU back to the UI thread.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PelmeDor.Common.GSD.Project.GUI;
using TorvoLin;

namespace PelmeDor.P600.GUI
{
    [AppUI(Name = "ResourceTreeNode", Type = typeof(ResourceTreeNode))]
    public class ResourceTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, ICPUHubTreeNode
    {
        /// <summary>
        /// Carries every backend request this node makes, including those started from worker
        /// threads.
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;
        [AppResource]
        public IAppSession AppSession;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("UserRole")]
        public int UserRole;

        /// <summary>
        /// Translated heading placed above the controllers found on the network in the add-device
        /// drop-down; it is set in RenderUI and read by LoadHardwareDeviceList.
        /// </summary>
        private string FromNetworkText;
        /// <summary>
        /// Menu buttons created in RenderUI; the loader methods clear and refill their drop-down
        /// items, so the buttons must exist before any loader runs.
        /// </summary>
        private ToolStripMenuItem HardwareVersionSelectButton;
        private ToolStripMenuItem NetworkCardHubButton;
        /// <summary>
        /// Not added to the top-level menu; LoadNetworkCardList puts it at index 0 of the network
        /// card drop-down, ahead of a separator at index 1.
        /// </summary>
        private ToolStripMenuItem ReloadNetworkCardListButton;
        private ToolStripMenuItem ScanDeviceListButton;
        private ToolStripMenuItem DeviceHubButton;

        /// <summary>
        /// Shown in the explorer when the node is clicked, and closed along with the node in
        /// CloseUI.
        /// </summary>
        [AppResource("CPUHubBrowsePageControl")]
        public CPUHubBrowsePageControl PageControl;
        /// <summary>
        /// Re-entrancy guard shared by OnClick, BeforeShowCMS and most click handlers: while one of
        /// them runs, any other guarded handler returns at once instead of rebuilding menus or
        /// opening a second dialog.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Renders the page control and hands it, filling the available area, to the main explorer,
        /// which is fetched from the session by bean name.
        /// </summary>
        public override void OnClick()
        {
            if (ShieldEvent == true) return;
            ShieldEvent = true;

            PageControl.RenderUI();

            PageControl.Dock = DockStyle.Fill;

            BaseTRExplorer MainTRExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();

            MainTRExplorer.ShowControl(PageControl);

            ShieldEvent = false;
        }

        /// <summary>
        /// Rebuilds the add-device drop-down on each call so it lists the current hardware names
        /// and scanned network controllers; it is skipped while another guarded handler is running.
        /// </summary>
        public override void BeforeShowCMS()
        {
            if (ShieldEvent == true) return;
            ShieldEvent = true;

            LoadHardwareDeviceList();

            ShieldEvent = false;
        }

        /// <summary>
        /// Translates every label, builds the context menu in the order version, GSD manager,
        /// network card, scan, add device, and then loads versions, network cards and the current
        /// controller. The loaders depend on the buttons created here, so their calls must stay
        /// after the menu is built.
        /// </summary>
        public void RenderUI()
        {
            string languageText;

            languageText = "${P600.GUI.Resource.FromNetworkDevice}";

            FromNetworkText = LanguageHelper.Translate(languageText);

            languageText = "${P600.GUI.Resource.DeviceResource}";

            string resourceText = LanguageHelper.Translate(languageText);

            languageText = "${P600.GUI.Resource.SelectNetworkCard}";

            string networkCardListText = LanguageHelper.Translate(languageText);

            languageText = "${P600.GUI.Resource.ScanNetworkCard}";

            string reloadNetworkCardListText = LanguageHelper.Translate(languageText);

            languageText = "${P600.GUI.Resource.ScanNetworkDevices}";

            string scanDeviceListText = LanguageHelper.Translate(languageText);

            languageText = "${P600.GUI.Button.AddDevice}";

            string deviceHubText = LanguageHelper.Translate(languageText);

            languageText = "${P600.GUI.Resource.HardwareConfigFilesVersion}";

            string hardwareVersionListText = LanguageHelper.Translate(languageText);

            languageText = "${P600.GUI.Resource.ManagerGSDFileList}";

            string gsdFileManagerText = LanguageHelper.Translate(languageText);

            // Replaces the placeholder text set in the constructor.
            Text = resourceText;

            ContextMenuStrip = new ContextMenuStrip();

            NetworkCardHubButton = new ToolStripMenuItem();
            NetworkCardHubButton.Text = networkCardListText;
            NetworkCardHubButton.Image = global::PelmeDor.P600.P600Resource.NetworkCard;

            ReloadNetworkCardListButton = new ToolStripMenuItem();
            ReloadNetworkCardListButton.Text = reloadNetworkCardListText;
            ReloadNetworkCardListButton.Click += ReloadNetworkCardListButton_Click;

            ScanDeviceListButton = new ToolStripMenuItem();
            ScanDeviceListButton.Text = scanDeviceListText;
            ScanDeviceListButton.Click += ScanDeviceListButton_Click;
            ScanDeviceListButton.Image = global::PelmeDor.P600.P600Resource.Search;

            DeviceHubButton = new ToolStripMenuItem();
            DeviceHubButton.Text = deviceHubText;
            DeviceHubButton.Image = global::PelmeDor.P600.P600Resource.Add;

            HardwareVersionSelectButton = new ToolStripMenuItem();
            HardwareVersionSelectButton.Text = hardwareVersionListText;
            HardwareVersionSelectButton.Image = global::PelmeDor.P600.P600Resource.Machine;

            ToolStripMenuItem GSDFileManagerButton = new ToolStripMenuItem();
            GSDFileManagerButton.Text = gsdFileManagerText;
            GSDFileManagerButton.Image = global::PelmeDor.P600.P600Resource.Add;
            // Held only locally, since nothing else refers to it after the menu is built.
            GSDFileManagerButton.Click += GSDFileManagerButton_Click;

            ContextMenuStrip.Items.AddRange(new ToolStripItem[] { HardwareVersionSelectButton, GSDFileManagerButton, NetworkCardHubButton, ScanDeviceListButton, DeviceHubButton });

            // LoadNetworkCardList checks the first card and requests a silent scan with it, and
            // RefreshCPU sets DeviceHubButton's enabled state, so all three calls need the buttons
            // above.
            LoadHardwareVersionList();

            LoadNetworkCardList();

            RefreshCPU();
        }

        /// <summary>
        /// Closes child nodes that implement IAppUI, then the page control, and drops the injected
        /// references so the node no longer holds the session or the server client.
        /// </summary>
        public void CloseUI()
        {
            if (Nodes != null)
                if (Nodes.Count > 0)
                {
                    foreach (TreeNode childTreeNode in Nodes)
                        if (childTreeNode is IAppUI childTreeNodeAppUI)
                            childTreeNodeAppUI.CloseUI();
                    Nodes.Clear();
                }
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// Rebuilds the single controller child. Old children are closed and removed, and the
        /// stored device is requested. If one exists, a CPUTreeNode tagged with its JSON is added
        /// and the node is expanded. The add-device button is enabled only when no device came
        /// back.
        /// </summary>
        public void RefreshCPU()
        {
            log.Debug("刷新控制器设备...");

            if (Nodes != null)
                if (Nodes.Count > 0)
                {
                    foreach (TreeNode childTreeNode in Nodes)
                        if (childTreeNode is IAppUI childTreeNodeAppUI)
                            childTreeNodeAppUI.CloseUI();
                    Nodes.Clear();
                }

            log.Debug("调用数据库模块获取控制器设备");

            // Stays null on error or when the result is not a JToken; both cases lead to the
            // no-device branch.
            JToken deviceJToken = null;

            ServerClient
                .CreateRequest("/CPU/GetDevice", null)
                .Success(deviceObject =>
                {
                    log.Debug("数据库模块成功获取控制器设备");
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取控制器设备");
                })
                .Request();

            if (deviceJToken == null)
            {
                DeviceHubButton.Enabled = true;

                goto LABEL_EXIT;
            }

            DeviceHubButton.Enabled = false;

            // The child node comes from the session as a bean, and its Tag carries the device JSON
            // before RenderUI runs on it.
            CPUTreeNode CPUTreeNode = AppSession.GetAppBean("CPUTreeNode").GetValue<CPUTreeNode>();
            CPUTreeNode.Tag = deviceJToken;
            CPUTreeNode.RenderUI();
            Nodes.Add(CPUTreeNode);
            Expand();

        LABEL_EXIT:

            log.Debug("刷新完成");
        }

        /// <summary>
        /// Sets the CPUHub image for every state and a placeholder text that RenderUI replaces with
        /// the translated label.
        /// </summary>
        public ResourceTreeNode()
        {
            IsFolder = false;
            ExpandImageKey = "CPUHub";
            CollapseImageKey = "CPUHub";
            ImageKey = "CPUHub";
            SelectedImageKey = "CPUHub";
            Text = "Device Resource";
        }

        /// <summary>
        /// Fills the version drop-down from two requests: first the list of versions, then the
        /// enabled version, which gets the check image. A null, non-array or empty result, before
        /// or after conversion to strings, leaves the drop-down empty. For example, versions
        /// ["v1","v2"] with "v2" enabled yield two items, and only the second is checked.
        /// </summary>
        private void LoadHardwareVersionList()
        {
            log.Debug("加载硬件配置文件版本列表...");

            HardwareVersionSelectButton.DropDownItems.Clear();

            log.Debug("调用硬件模块获取硬件配置文件版本列表");

            List<string> versionList = null;
            JArray versionJArray = null;

            ServerClient
                .CreateRequest("/Hardware/GetVersionList", null)
                .Success(versionListObject =>
                {
                    log.Debug("硬件模块成功获取硬件配置文件版本列表");
                    versionJArray = versionListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "硬件模块未能成功获取硬件配置文件版本列表");
                })
                .Request();

            if (versionJArray == null)
                goto LABEL_EXIT;
            if (versionJArray.Count < 1)
                goto LABEL_EXIT;
            versionList = versionJArray.ToObject<List<string>>();
            if (versionList == null)
                goto LABEL_EXIT;
            if (versionList.Count < 1)
                goto LABEL_EXIT;

            log.Debug("调用硬件模块获取硬件文件版本号");

            // If this request fails, selectVersion stays null and no item is checked.
            string selectVersion = null;

            ServerClient
                .CreateRequest("/Hardware/GetEnableVersion", null)
                .Success(selectVersionObject =>
                {
                    log.Debug("硬件模块成功获取硬件文件版本号");
                    selectVersion = selectVersionObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "硬件模块未能成功获取硬件文件版本号");
                })
                .Request();

            foreach (string versionName in versionList)
            {
                ToolStripMenuItem HardwareVersionButton = new ToolStripMenuItem();
                HardwareVersionButton.Text = versionName;
                HardwareVersionButton.Click += HardwareVersionButton_Click;

                if (versionName == selectVersion)
                    HardwareVersionButton.Image = global::PelmeDor.P600.P600Resource.Checked;

                HardwareVersionSelectButton.DropDownItems.Add(HardwareVersionButton);
            }

        LABEL_EXIT:

            log.Debug("加载完成");
        }

        /// <summary>
        /// Rebuilds the card drop-down as the reload button, a separator, and then one item per
        /// card, tagged with its JSON and labeled by Name. The first card is checked and a scan
        /// with ShowUI false is requested for it.
        /// </summary>
        private void LoadNetworkCardList()
        {
            log.Debug("加载网卡列表...");

            NetworkCardHubButton.DropDownItems.Clear();
            NetworkCardHubButton.DropDownItems.Add(ReloadNetworkCardListButton);
            NetworkCardHubButton.DropDownItems.Add(new ToolStripSeparator());

            log.Debug("调用远程任务模块获取网卡列表");

            JArray cardJArray = null;

            ServerClient
                .CreateRequest("/TDCP/NetworkCard/GetCardList", null)
                .Success(cardListObject =>
                {
                    log.Debug("远程任务成功模块获取网卡列表");
                    cardJArray = cardListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "远程任务未能成功模块获取网卡列表");
                })
                .Request();

            if (cardJArray == null)
                goto LABEL_EXIT;
            if (cardJArray.Count < 1)
                goto LABEL_EXIT;

            foreach (JToken cardJToken in cardJArray)
            {
                ToolStripMenuItem NetworkCardButton = new ToolStripMenuItem();
                NetworkCardButton.Tag = cardJToken;
                NetworkCardButton.Text = cardJToken.Value<string>("Name");
                NetworkCardButton.Click += NetworkCardButton_Click;

                NetworkCardHubButton.DropDownItems.Add(NetworkCardButton);
            }

            // Index 2 is the first card because index 0 is the reload button and index 1 is the
            // separator. With cards A and B the items are Reload, separator, A, B, so A is
            // checked. The empty check above ensures this index exists.
            ToolStripMenuItem FirstNetworkCardButton = NetworkCardHubButton.DropDownItems[2] as ToolStripMenuItem;

            FirstNetworkCardButton.Image = global::PelmeDor.P600.P600Resource.Checked;

            JToken firstCardJToken = FirstNetworkCardButton.Tag as JToken;

            string firstNetworkCardId = firstCardJToken.Value<string>("NetworkCardId");

            log.Debug("调用远程任务模块扫描设备列表");

            // ShowUI false keeps this automatic scan silent, unlike the scan started from the scan
            // menu item.
            JToken paramJToken = new JObject();
            paramJToken["NetworkCardId"] = firstNetworkCardId;
            paramJToken["ShowUI"] = false;
            ServerClient
                .CreateRequest("/Remoter/ScanDevice", paramJToken)
                .Success(_ =>
                {
                    log.Debug("远程任务模块成功扫描设备列表");
                })
                .Error(ex =>
                {
                    log.Error(ex, "远程任务模块未能成功扫描设备列表");
                })
                .Request();

        LABEL_EXIT:

            log.Debug("加载完成");
        }

        /// <summary>
        /// Builds the add-device drop-down in two sections: first the hardware controller names,
        /// then a separator and a disabled heading followed by the controllers found on the
        /// network.
        /// </summary>
        private void LoadHardwareDeviceList()
        {
            log.Debug("加载硬件设备列表...");

            DeviceHubButton.DropDownItems.Clear();

            log.Debug("调用硬件模块获取控制器设备列表");

            JArray deviceNameJArray = null;

            ServerClient
                .CreateRequest("/Hardware/CPU/GetDeviceList", null)
                .Success(deviceNameListObject =>
                {
                    log.Debug("硬件模块成功获取控制器设备列表");
                    deviceNameJArray = deviceNameListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "硬件模块未能成功获取控制器设备列表");
                })
                .Request();

            if (deviceNameJArray == null)
                goto LABEL_EXIT;
            if (deviceNameJArray.Count < 1)
                goto LABEL_EXIT;
            string[] deviceNameArray = deviceNameJArray.ToObject<string[]>();
            if (deviceNameArray == null)
                goto LABEL_EXIT;
            if (deviceNameArray.Length < 1)
                goto LABEL_EXIT;

            foreach (string deviceName in deviceNameArray)
            {
                ToolStripMenuItem deviceHardwareButton = new ToolStripMenuItem();
                deviceHardwareButton.Text = deviceName;
                deviceHardwareButton.Click += HardwareDeviceButton_Click;

                DeviceHubButton.DropDownItems.Add(deviceHardwareButton);
            }

        // Reached after the hardware names and on every early exit, so the separator and heading
        // are added even when there are no hardware names.
        LABEL_EXIT:

            DeviceHubButton.DropDownItems.Add(new ToolStripSeparator());

            ToolStripMenuItem titleButton = new ToolStripMenuItem();
            titleButton.Text = FromNetworkText;
            titleButton.Enabled = false;

            DeviceHubButton.DropDownItems.Add(titleButton);

            log.Debug("调用远程任务模块获取控制器设备列表");

            JArray deviceJArray = null;

            ServerClient
                .CreateRequest("/Remoter/DeviceScanner/GetCPUList", null)
                .Success(deviceListObject =>
                {
                    log.Debug("远程任务模块成功获取控制器设备列表");
                    deviceJArray = deviceListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "远程任务模块未能获取控制器设备列表");
                })
                .Request();

            if (deviceJArray == null)
                goto LABEL_EXIT_1;
            if (deviceJArray.Count < 1)
                goto LABEL_EXIT_1;

            foreach (JToken deviceJToken in deviceJArray)
            {
                ToolStripMenuItem deviceNetworkButton = new ToolStripMenuItem();
                deviceNetworkButton.Tag = deviceJToken;
                // The label is PNName, or Name when PNName is null or empty, followed by the IP
                // address in parentheses: PNName "", Name "cpu1" and IPAddress "ip" give
                // "cpu1(ip)".
                string pnName = deviceJToken.Value<string>("PNName");
                if (string.IsNullOrEmpty(pnName))
                {
                    pnName = deviceJToken.Value<string>("Name");
                }
                string ipAddress = deviceJToken.Value<string>("IPAddress");
                System.Text.StringBuilder label = new System.Text.StringBuilder(pnName);
                label.Append("(");
                label.Append(ipAddress);
                label.Append(")");
                String deviceText = label.ToString();
                deviceNetworkButton.Text = deviceText;
                deviceNetworkButton.Click += NetworkDeviceButton_Click;

                DeviceHubButton.DropDownItems.Add(deviceNetworkButton);
            }

        LABEL_EXIT_1:

            log.Debug("加载完成");
        }

        /// <summary>
        /// Moves the check image to the clicked version and asks the hardware module to select it
        /// by the item's text. The image is set after Request() returns, whether or not an error
        /// was logged.
        /// </summary>
        private void HardwareVersionButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == true) return;
            ShieldEvent = true;

            foreach (ToolStripMenuItem versionButton in HardwareVersionSelectButton.DropDownItems)
            {
                versionButton.Image = null;
            }

            ToolStripMenuItem textToolStripMenuItem = sender as ToolStripMenuItem;
            if (textToolStripMenuItem == null)
                goto LABEL_EXIT_ERROR;

            log.Debug("调用硬件模块修改硬件配置文件选中的版本");

            ServerClient
                .CreateRequest("/Hardware/SelectVersion", textToolStripMenuItem.Text)
                .Success(_ =>
                {
                    log.Debug("硬件模块成功修改硬件配置文件选中的版本");
                })
                .Error(ex =>
                {
                    log.Error(ex, "硬件模块未能成功修改硬件配置文件选中的版本");
                })
                .Request();

            textToolStripMenuItem.Image = global::PelmeDor.P600.P600Resource.Checked;

        LABEL_EXIT_ERROR:

            ShieldEvent = false;
        }

        /// <summary>
        /// Opens the GSD file manager modally with the top of the GUI stack as owner; ShieldEvent
        /// stays set until the dialog closes.
        /// </summary>
        private void GSDFileManagerButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == true) return;
            ShieldEvent = true;

            GSDFileManagerPageForm GSDFileManagerPageForm = AppSession.GetAppBean("GSDFileManagerPageForm").GetValue<GSDFileManagerPageForm>();
            GSDFileManagerPageForm.ShowDialog(GUIStack.Peek());

            ShieldEvent = false;
        }

        /// <summary>
        /// Finds the checked card, meaning the first card item from index 2 onward that has an
        /// image, and scans with its NetworkCardId on a new thread with ShowUI true. If no card is
        /// checked, nothing is sent. ShieldEvent is released as soon as the thread starts, not when
        /// the scan ends.
        /// </summary>
        private void ScanDeviceListButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == true) return;
            ShieldEvent = true;

            ToolStripMenuItem FirstNetworkCardButton = null;

            for (int i = 2; i < NetworkCardHubButton.DropDownItems.Count; i++)
            {
                ToolStripMenuItem NetworkCardButton = NetworkCardHubButton.DropDownItems[i] as ToolStripMenuItem;
                if (NetworkCardButton.Image != null)
                {
                    FirstNetworkCardButton = NetworkCardButton;
                    break;
                }
            }

            if (FirstNetworkCardButton == null)
                goto LABEL_EXIT_ERROR;

            JToken firstCardJToken = FirstNetworkCardButton.Tag as JToken;

            string firstNetworkCardId = firstCardJToken.Value<string>("NetworkCardId");

            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                log.Debug("调用远程任务模块扫描设备列表");

                JToken paramJToken = new JObject();
                paramJToken["NetworkCardId"] = firstNetworkCardId;
                paramJToken["ShowUI"] = true;
                ServerClient
                    .CreateRequest("/Remoter/ScanDevice", paramJToken)
                    .Success(_ =>
                    {
                        log.Debug("远程任务模块成功扫描设备列表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "远程任务模块未能成功扫描设备列表");
                    })
                    .Request();
            
            })).Start();

        LABEL_EXIT_ERROR:

            ShieldEvent = false;
        }

        /// <summary>
        /// Re-requests the cards, which also checks the first card again and starts another silent
        /// scan.
        /// </summary>
        private void ReloadNetworkCardListButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == true) return;
            ShieldEvent = true;

            LoadNetworkCardList();

            ShieldEvent = false;
        }

        /// <summary>
        /// Clears the image of every card drop-down item and checks the clicked one;
        /// ScanDeviceListButton_Click reads this mark to choose the card.
        /// </summary>
        private void NetworkCardButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == true) return;
            ShieldEvent = true;

            ToolStripMenuItem networkCardButton = sender as ToolStripMenuItem;

            if (networkCardButton != null)
            {
                foreach (ToolStripItem item in NetworkCardHubButton.DropDownItems)
                {
                    item.Image = null;
                }

                networkCardButton.Image = global::PelmeDor.P600.P600Resource.Checked;
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// Adds a controller by the clicked item's text on a worker thread, then runs RefreshCPU
        /// through Invoke on the root GUI, because RefreshCPU edits tree nodes and menu items that
        /// belong to the UI thread.
        /// </summary>
        private void HardwareDeviceButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == true) return;
            ShieldEvent = true;

            ToolStripMenuItem deviceButton = sender as ToolStripMenuItem;
            if (deviceButton == null)
                goto LABEL_EXIT_ERROR;

            // Read here on the UI thread so that the worker uses only the captured string.
            string deviceName = deviceButton.Text;

            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                log.Debug("调用异步任务模块添加控制器设备");

                ServerClient
                    .CreateRequest("/Actuator/CPU/AddDeviceByName", deviceName)
                    .Success(_ =>
                    {
                        log.Debug("异步任务模块成功添加控制器设备");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "异步任务模块未能成功添加控制器设备");
                    })
                    .Request();

                GUIStack.RootGUI.Invoke(new MethodInvoker(() => {

                    RefreshCPU();
                }));
            })).Start();

        LABEL_EXIT_ERROR:

            ShieldEvent = false;
        }

        /// <summary>
        /// Not guarded by ShieldEvent. Copies six fields from the item's device JSON on the UI
        /// thread, sends them as a new object to add a remote controller on a worker thread, and
        /// then refreshes the controller node on the UI thread.
        /// </summary>
        private void NetworkDeviceButton_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem deviceButton = sender as ToolStripMenuItem;
            if (deviceButton == null)
                return;

            JToken deviceJToken = deviceButton.Tag as JToken;

            string ipAddress = deviceJToken.Value<string>("IPAddress");
            string subNetMask = deviceJToken.Value<string>("SubNetMask");
            string gateway = deviceJToken.Value<string>("Gateway");
            string deviceType = deviceJToken.Value<string>("DeviceType");
            string cardName = deviceJToken.Value<string>("Name");
            string pnName = deviceJToken.Value<string>("PNName");

            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                log.Debug("调用异步任务模块添加远程控制器设备");

                JToken remoteCPUJToken = new JObject();

                remoteCPUJToken["DeviceType"] = deviceType;
                remoteCPUJToken["Name"] = cardName;
                remoteCPUJToken["PNName"] = pnName;
                remoteCPUJToken["IPAddress"] = ipAddress;
                remoteCPUJToken["SubNetMask"] = subNetMask;
                remoteCPUJToken["Gateway"] = gateway;

                ServerClient
                    .CreateRequest("/Actuator/CPU/AddRemoteDevice", remoteCPUJToken)
                    .Success(_ =>
                    {
                        log.Debug("异步任务模块成功添加远程控制器设备");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "异步任务模块未能成功添加远程控制器设备");
                    })
                    .Request();

                GUIStack.RootGUI.Invoke(new MethodInvoker(() => {

                    RefreshCPU();
                }));
            })).Start();
        }

        /// <summary>
        /// Shared by all instances, including the worker-thread lambdas.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
