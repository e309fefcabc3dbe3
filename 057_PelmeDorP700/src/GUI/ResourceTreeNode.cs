/*
 * Tree node for device resources whose context menu lets the user pick a hardware configuration
 * version, choose a network card, scan the network and add a controller, and whose only child is
 * the controller node when one exists. The lists come from ServerClient requests by route, with
 * each result stored in a local by its Success callback and read once Request() returns. RenderUI
 * fills the version and card menus and then RefreshCPU rebuilds the child, while BeforeShowCMS
 * refills the add-device menu each time the menu is about to open. Add actions send their request
 * on a worker thread and run RefreshCPU back through GUIStack.RootGUI.Invoke. The ShieldEvent flag
 * keeps handlers from re-entering while one of them is running on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text;
using System.Windows.Forms;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using PelmeDor.Common.GSD.Project.GUI;
using System.Drawing;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Globalization;
using Newtonsoft.Json;
using PelmeDor;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "ResourceTreeNode", Type = typeof(ResourceTreeNode))]
    public class ResourceTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, ICPUHubTreeNode
    {
        #region [= =] Logger

        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region [= =] Data

        /// <summary>
        /// HardwareVersionSelectButton is created only when the constructor's UserRole check
        /// passes; the other four menu items are always created there.
        /// </summary>
        private ToolStripMenuItem HardwareVersionSelectButton;
        private ToolStripMenuItem NetworkCardHubButton;
        private ToolStripMenuItem ReloadNetworkCardListButton;
        private ToolStripMenuItem ScanDeviceListButton;
        private ToolStripMenuItem DeviceHubButton;
        #endregion

        #region [= =] Resource List

        /// <summary>
        /// Route-based request client used by every loader and click handler below; each call
        /// chains CreateRequest, Success, Error and Request.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        [AppResource]
        public IAppSession AppSession;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("UserRole")]
        public int UserRole;

        /// <summary>
        /// Page shown when this node is clicked; it receives DeviceNode through its Tag.
        /// </summary>
        [AppResource("ResourcePageControl")]
        public ResourcePageControl PageControl;
        #endregion

        #region [= Method =]

        public override void OnClick()
        {
            // ShieldEvent stays raised while the page renders, so clicks raised during rendering
            // do not re-enter this handler.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // The page gets whatever controller node RefreshCPU last built, which is null when
                // no controller exists; the page is shown only if the P700TRExplorer bean yields
                // an explorer.
                PageControl.Tag = DeviceNode;
                PageControl.RenderUI();
                var treer = AppSession.GetAppBean("P700TRExplorer").GetValue<P700.P700TRExplorer>();
                if (treer != null)
                {
                    treer.ShowControl(PageControl);
                }
                ShieldEvent = false;
            }
        }

        public override void BeforeShowCMS()
        {
            // Runs before the context menu opens, so the add-device submenu always reflects the
            // current hardware catalogue and the latest scan results.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                LoadHardwareDeviceList();
                ShieldEvent = false;
            }
        }
        #endregion

        #region [= IAppUIRender implementation =]

        /// <summary>
        /// 布局逻辑
        /// </summary>
        public void RenderUI()
        {
            log.Debug("初始化资源节点");
            // Order matters: LoadNetworkCardList also starts a silent scan on the first card, and
            // RefreshCPU then builds the child controller node from the server's current CPU.
            LoadHardwareVersionList();
            LoadNetworkCardList();
            RefreshCPU();
            log.Debug("初始化完成");

        }


        #endregion

        #region [= IAppUICloser implementation =]

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            //释放资源
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;

            // The child node and page are closed before their references are dropped so they can
            // release their own resources; calling CloseUI a second time only repeats the null
            // assignments.
            if (DeviceNode != null)
            {
                DeviceNode.CloseUI();
                DeviceNode = null;
            }
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
        }


        #endregion

        #region [= Data Node =]

        /// <summary>
        /// 控制器节点
        /// </summary>
        private CPUTreeNode DeviceNode;

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private Boolean ShieldEvent = false;
        #endregion

        #region [= UI Method =]
        /// <summary>
        /// Builds the context menu once; texts are translated through the static
        /// TATKConfiguration.LanguageHelper, and the submenus are left empty for
        /// LoadHardwareVersionList, LoadNetworkCardList and LoadHardwareDeviceList to fill.
        /// </summary>
        public ResourceTreeNode()
        {
            String Text = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Resource.DeviceResource}");//设备资源
            String Text1 = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Resource.SelectNetworkCard}");//选择网卡
            String Text2 = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Resource.ScanNetworkCard}");//扫描网卡
            String Text3 = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Resource.ScanNetworkDevices}");//搜索网络设备
            String Text4 = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.AddDevice}");//添加设备
            String Text5 = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Resource.HardwareConfigFilesVersion}");//硬件配置文件版本
            String Text6 = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Resource.ManagerGSDFileList}");//管理GSD文件列表

            ContextMenuStrip = new ContextMenuStrip();

            NetworkCardHubButton = new ToolStripMenuItem();
            NetworkCardHubButton.Text = Text1;
            NetworkCardHubButton.Image = P700HardwareResource.NetworkCard;

            // The reload item is not put on the context menu directly; LoadNetworkCardList places
            // it at index 0 of the network card submenu.
            ReloadNetworkCardListButton = new ToolStripMenuItem();
            ReloadNetworkCardListButton.Text = Text2;
            ReloadNetworkCardListButton.Click += ReloadNetworkCardListButton_Click;

            ScanDeviceListButton = new ToolStripMenuItem();
            ScanDeviceListButton.Text = Text3;
            ScanDeviceListButton.Click += ScanDeviceListButton_Click;
            ScanDeviceListButton.Image = P700HardwareResource.Search;

            DeviceHubButton = new ToolStripMenuItem();
            DeviceHubButton.Text = Text4;
            DeviceHubButton.Image = P700HardwareResource.Add;

            // The version menu is created and added only when UserRole is below
            // UserRoleEnum.Official, which puts it first, ahead of the items added by AddRange.
            if (UserRole < UserRoleEnum.Official)
            {
                HardwareVersionSelectButton = new ToolStripMenuItem();
                HardwareVersionSelectButton.Text = Text5;
                HardwareVersionSelectButton.Image = P700HardwareResource.Machine;
                ContextMenuStrip.Items.Add(HardwareVersionSelectButton);
            }

            ToolStripMenuItem GSDFileManagerButton = new ToolStripMenuItem();
            GSDFileManagerButton.Text = Text6;
            GSDFileManagerButton.Image = P700HardwareResource.Add;
            GSDFileManagerButton.Click += GSDFileManagerButton_Click;

            // With the version menu absent the order is GSD manager, network card, scan, add
            // device; the reload item only ever appears inside the network card submenu.
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { GSDFileManagerButton, NetworkCardHubButton, ScanDeviceListButton, DeviceHubButton });

            // All four image keys use CPUHub so the icon stays the same whether the node is
            // expanded, collapsed or selected.
            IsFolder = false;
            ExpandImageKey = "CPUHub";
            CollapseImageKey = "CPUHub";
            ImageKey = "CPUHub";
            SelectedImageKey = "CPUHub";
            base.Text = Text;
        }


        /// <summary>
        /// 刷新CPU列表
        /// </summary>
        public void RefreshCPU()
        {
            log.Debug("加载控制器设备...");
            // The previous controller node is closed before Nodes is cleared, so each refresh
            // leaves at most one child.
            if (DeviceNode != null)
            {
                DeviceNode.CloseUI();
                DeviceNode = null;
            }

            Nodes.Clear();

            log.Debug("调用数据库模块获取控制器设备");
            JToken deviceJToken = null;
            // Success keeps the response in deviceJToken, which is checked after Request()
            // returns; a failed request only logs and leaves it null.
            ServerClient.
                CreateRequest("/CPU/GetCPU", null).
                Success(delegate (Object deviceObject)
                {
                    log.Debug("数据库模块成功获取控制器设备");
                    deviceJToken = deviceObject as JToken;

                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取控制器设备");
                }).
                Request();

            // With no controller, Tag is cleared and adding a device is enabled; once a controller
            // exists, the add-device menu is disabled so it cannot add a second one.
            if (deviceJToken == null)
            {
                Tag = null;
                DeviceHubButton.Enabled = true;
            }
            else
            {
                Tag = deviceJToken;
                DeviceHubButton.Enabled = false;

                //创建节点，放在刷新前面
                DeviceNode = AppSession.GetAppBean("CPUTreeNode").GetValue<CPUTreeNode>();
                DeviceNode.Tag = Tag;
                DeviceNode.RenderUI();
                Nodes.Add(DeviceNode);

                Expand();
            }
            log.Debug("加载完成");

        }

        /// <summary>
        /// 加载硬件配置文件版本列表
        /// </summary>
        private void LoadHardwareVersionList()
        {
            log.Debug("加载硬件配置文件版本列表...");
            // Clearing first makes repeated calls rebuild the submenu instead of appending
            // duplicate items.
            HardwareVersionSelectButton.DropDownItems.Clear();
            log.Debug("调用硬件模块获取硬件配置文件版本列表");
            List<String> versionList = null;
            ServerClient.
                CreateRequest("/Hardware/GetVersionList", null).
                Success(delegate (Object versionListObject)
                {
                    var versionJArray = versionListObject as JArray;//版本列表
                    // A non-array or empty response leaves versionList null, which skips the whole
                    // block below and leaves the submenu empty.
                    if (versionJArray != null && versionJArray.Count > 0)
                    {
                        versionList = versionJArray.ToObject<List<String>>();
                    }
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "硬件模块未能成功获取硬件配置文件版本列表");
                }).
                Request();

            if (versionList != null && versionList.Count > 0)
            {
                log.Debug("调用硬件模块获取硬件文件版本号");
                String selectVersion = null;//已经选定的版本号
                // The enabled version is fetched only when there is a list to mark; if this
                // request fails, selectVersion stays null and no item gets the check image.
                ServerClient.
                    CreateRequest("/Hardware/GetEnableVersion", null).
                    Success(delegate (Object selectVersionObject)
                    {
                        log.Debug("硬件模块成功获取硬件文件版本号");
                        selectVersion = selectVersionObject as String;

                    }).
                    Error(delegate (Exception ex)
                    {
                        log.Error(ex, "硬件模块未能成功获取硬件文件版本号");
                    }).
                    Request();
                foreach (var item in versionList)
                {
                    ToolStripMenuItem versionItem = new ToolStripMenuItem();
                    versionItem.Text = item;
                    versionItem.Click += HardwareVersionButton_Click;
                    // Plain string equality: with versions "1.0" and "1.1" and an enabled version
                    // of "1.1", only the second item is checked.
                    if (item == selectVersion)
                    {
                        versionItem.Image = P700HardwareResource.Checked;
                    }
                    HardwareVersionSelectButton.DropDownItems.Add(versionItem);
                }
            }
            log.Debug("加载完成");
        }

        /// <summary>
        /// 弹出GSD文件管理器窗口
        /// </summary>
        private void GSDFileManagerButton_Click(Object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                GSDFileManagerPageForm form = AppSession.GetAppBean("GSDFileManagerPageForm").GetValue<GSDFileManagerPageForm>();
                // The dialog is modal and owned by the form on top of GUIStack; ShieldEvent stays
                // raised until it closes.
                form.ShowDialog(GUIStack.Peek());
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 加载网卡列表
        /// </summary>
        private void LoadNetworkCardList()
        {
            log.Debug("加载网卡列表...");
            // The submenu is rebuilt with the reload item at index 0 and a separator at index 1,
            // so card items start at index 2, which both this method and
            // ScanDeviceListButton_Click rely on.
            NetworkCardHubButton.DropDownItems.Clear();
            NetworkCardHubButton.DropDownItems.Add(ReloadNetworkCardListButton);
            NetworkCardHubButton.DropDownItems.Add(new ToolStripSeparator());

            log.Debug("调用远程任务模块获取网卡列表");
            JArray cardJArray = null;
            ServerClient.
                CreateRequest("/TATK/NetworkCard/GetCardList", null).
                Success(delegate (Object cardListObject)
                {
                    log.Debug("远程任务成功模块获取网卡列表");
                    cardJArray = cardListObject as JArray;

                }).
                Error(delegate (Exception ex)
                {
                    // Unlike the other loaders, this Error callback rethrows the exception wrapped
                    // in a new one instead of logging it.
                    throw new Exception("远程任务未能成功模块获取网卡列表", ex);
                }).
                Request();

            if (cardJArray != null && cardJArray.Count > 0)
            {
                foreach (var cardJToken in cardJArray)
                {
                    ToolStripMenuItem cardItem = new ToolStripMenuItem();
                    cardItem.Tag = cardJToken;
                    // Each card item keeps its JSON in Tag so later handlers can read
                    // NetworkCardId from it; its text is the card's Name.
                    cardItem.Text = cardJToken.Value<String>("Name");
                    cardItem.Click += NetworkCardButton_Click;
                    NetworkCardHubButton.DropDownItems.Add(cardItem);
                }

                // With two cards the submenu is [reload, separator, card A, card B], so index 2 is
                // card A; every reload therefore resets the check mark to the first card.
                ToolStripMenuItem firstCardItem = NetworkCardHubButton.DropDownItems[2] as ToolStripMenuItem;
                firstCardItem.Image = P700HardwareResource.Checked;

                JToken cardJObject = firstCardItem.Tag as JToken;
                String networkCardId = cardJObject.Value<String>("NetworkCardId");

                log.Debug("调用远程任务模块扫描设备列表");
                // This initial scan runs on the calling thread with ShowUI false, unlike the
                // menu-driven scan, which runs on a worker thread with ShowUI true.
                JToken paramJObject = new JObject();
                paramJObject["NetworkCardId"] = networkCardId;
                paramJObject["ShowUI"] = false;
                ServerClient.
                    CreateRequest("/Remoter/ScanDevice", paramJObject).
                    Success(delegate (Object _)
                    {
                        log.Debug("远程任务模块成功扫描设备列表");
                    }).
                    Error(delegate (Exception ex)
                    {
                        log.Error(ex, "远程任务模块未能成功扫描设备列表");
                    }).
                    Request();
            }
            log.Debug("加载完成");
        }

        /// <summary>
        /// 加载硬件设备列表
        /// </summary>
        private void LoadHardwareDeviceList()
        {
            log.Debug("加载硬件设备列表...");
            // The submenu is rebuilt in two sections: device names from the hardware catalogue,
            // then a separator, a disabled heading and the devices returned by the remote scanner.
            DeviceHubButton.DropDownItems.Clear();
            log.Debug("调用硬件模块获取控制器设备列表");
            String[] deviceNameArray = null;
            ServerClient.
                CreateRequest("/Hardware/CPU/GetCPUList", null).
                Success(delegate (Object deviceNameListObject)
                {
                    log.Debug("硬件模块成功获取控制器设备列表");
                    JArray deviceNameJArray = deviceNameListObject as JArray;
                    // A non-array response leaves deviceNameArray null, so only the separator,
                    // heading and network section are added.
                    if (deviceNameJArray != null)
                    {
                        deviceNameArray = deviceNameJArray.ToObject<String[]>();
                    }

                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "硬件模块未能成功获取控制器设备列表");
                }).
                Request();

            if (deviceNameArray != null && deviceNameArray.Length > 0)
            {
                foreach (var item in deviceNameArray)
                {
                    ToolStripMenuItem deviceItem = new ToolStripMenuItem();
                    deviceItem.Text = item;
                    deviceItem.Click += HardwareDeviceButton_Click;
                    DeviceHubButton.DropDownItems.Add(deviceItem);
                }
            }

            DeviceHubButton.DropDownItems.Add(new ToolStripSeparator());
            String Text = LanguageHelper.Translate("${P700.GUI.Resource.FromNetworkDevice}");//来自网络设备
            ToolStripMenuItem hintItem = new ToolStripMenuItem();
            hintItem.Text = Text;
            // The heading is disabled so it labels the network section without being clickable.
            hintItem.Enabled = false;
            DeviceHubButton.DropDownItems.Add(hintItem);

            log.Debug("调用远程任务模块获取控制器设备列表");
            JArray deviceJArray = null;
            ServerClient.
                CreateRequest("/Remoter/DeviceScanner/GetCPUList", null).
                Success(delegate (Object deviceListObject)
                {
                    log.Debug("远程任务模块成功获取控制器设备列表");
                    deviceJArray = deviceListObject as JArray;

                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "远程任务模块未能获取控制器设备列表");
                }).
                Request();

            // An empty or failed result leaves the network section with only its heading.
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                foreach (JToken deviceJObject in deviceJArray)
                {
                    ToolStripMenuItem deviceItem = new ToolStripMenuItem();
                    deviceItem.Tag = deviceJObject;
                    // PNName is preferred and Name is the fallback when PNName is missing or
                    // empty; a device with no PNName, Name "CPU-A" and an IPAddress shows as
                    // "CPU-A(" plus the address plus ")".
                    String name = deviceJObject.Value<String>("PNName");
                    if (String.IsNullOrEmpty(name))
                    {
                        name = deviceJObject.Value<String>("Name");
                    }
                    String address = deviceJObject.Value<String>("IPAddress");
                    StringBuilder builder = new StringBuilder();
                    builder.Append(name);
                    builder.Append("(");
                    builder.Append(address);
                    builder.Append(")");
                    deviceItem.Text = builder.ToString();
                    deviceItem.Click += NetworkDeviceButton_Click;
                    DeviceHubButton.DropDownItems.Add(deviceItem);
                }
            }
            log.Debug("加载完成");
        }
        #endregion

        #region [= UI Event Listener =]

        /// <summary>
        /// 点击硬件配置文件版本菜单
        /// </summary>
        private void HardwareVersionButton_Click(Object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // Every version item loses its check image before the clicked one is marked, so at
                // most one shows as selected.
                foreach (ToolStripMenuItem dpItem in HardwareVersionSelectButton.DropDownItems)
                {
                    dpItem.Image = null;
                }
                ToolStripMenuItem select = sender as ToolStripMenuItem;//选项
                if (select != null)
                {
                    log.Debug("调用硬件模块修改硬件配置文件选中的版本");
                    // The clicked item's text is the version string sent to the server; the check
                    // image is set after Request() returns, whichever callback ran.
                    ServerClient.
                        CreateRequest("/Hardware/SelectVersion", select.Text).
                        Success(delegate (Object _)
                        {
                            log.Debug("硬件模块成功修改硬件配置文件选中的版本");
                        }).
                        Error(delegate (Exception ex)
                        {
                            log.Error(ex, "硬件模块未能成功修改硬件配置文件选中的版本");
                        }).
                        Request();

                    select.Image = P700HardwareResource.Checked;
                }
                ShieldEvent = false;
            }

        }

        /// <summary>
        /// 点击扫描网络设备菜单
        /// </summary>
        private void ScanDeviceListButton_Click(Object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                ToolStripMenuItem selectItem = null;//选中的项
                for (int i = 2; i < NetworkCardHubButton.DropDownItems.Count; i++)//第一个是重新加载，第二个是分隔符
                {
                    ToolStripMenuItem dpItem = NetworkCardHubButton.DropDownItems[i] as ToolStripMenuItem;
                    // The card with a non-null Image is the selected one, because
                    // LoadNetworkCardList and NetworkCardButton_Click mark the selection only by
                    // setting the check image.
                    if (dpItem.Image != null)
                    {
                        selectItem = dpItem;
                        break;
                    }
                }

                // With no card in the submenu nothing is scanned.
                if (selectItem != null)
                {
                    JToken cardJObject = selectItem.Tag as JToken;
                    String networkCardId = cardJObject.Value<String>("NetworkCardId");
                    // The card id is read on the UI thread and only that string is captured by the
                    // worker thread, which sends the scan with ShowUI true.
                    new Thread(delegate ()
                    {
                        log.Debug("调用远程任务模块扫描设备列表");
                        JToken paramJObject = new JObject();
                        paramJObject["NetworkCardId"] = networkCardId;
                        paramJObject["ShowUI"] = true;
                        ServerClient.
                            CreateRequest("/Remoter/ScanDevice", paramJObject).
                            Success(delegate (Object _)
                            {
                                log.Debug("远程任务模块成功扫描设备列表");
                            }).
                            Error(delegate (Exception ex)
                            {
                                log.Error(ex, "远程任务模块未能成功扫描设备列表");
                            }).
                            Request();
                    }).Start();
                }

                // The flag drops as soon as the thread starts, so it does not block other clicks
                // while the scan runs.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 点击重新加载网卡列表菜单
        /// </summary>
        private void ReloadNetworkCardListButton_Click(Object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // try/finally clears ShieldEvent even when LoadNetworkCardList throws, which it
                // does when the card request fails.
                try
                {
                    LoadNetworkCardList();
                }
                finally
                {
                    ShieldEvent = false;
                }
            }

        }

        /// <summary>
        /// 点击网卡菜单
        /// </summary>
        private void NetworkCardButton_Click(Object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                ToolStripMenuItem select = sender as ToolStripMenuItem;//选项
                if (select != null)
                {
                    // Clearing images on every item, including the reload item and separator,
                    // leaves the clicked card as the only one ScanDeviceListButton_Click will
                    // find.
                    foreach (ToolStripItem item in NetworkCardHubButton.DropDownItems)
                    {
                        item.Image = null;
                    }
                    select.Image = P700HardwareResource.Checked;
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 点击添加硬件设备菜单
        /// </summary>
        private void HardwareDeviceButton_Click(Object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                ToolStripMenuItem select = sender as ToolStripMenuItem;//选项
                if (select != null)
                {
                    String deviceName = select.Text;
                    log.Debug("调用业务模块添加控制器设备");
                    // The add request runs off the UI thread; the tree is then refreshed through
                    // GUIStack.RootGUI.Invoke because RefreshCPU changes Nodes and menu items.
                    new System.Threading.Thread(delegate ()
                    {
                        ServerClient.
                            CreateRequest("/Actuator/CPU/AddCPUByName", deviceName).
                            Success(delegate (Object _)
                            {
                                log.Debug("业务模块成功添加控制器设备");

                            }).
                            Error(delegate (Exception ex)
                            {
                                log.Error(ex, "业务模块未能成功添加控制器设备");
                            }).
                            Request();

                        GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                        {
                            // TreeView is null when this node is not attached to a view, so
                            // BeginUpdate and EndUpdate are skipped; between them repainting is
                            // held off while RefreshCPU rebuilds the child.
                            TreeView treeView = TreeView;
                            if(treeView != null)
                            {
                                treeView.BeginUpdate();
                            }
                            RefreshCPU();
                            if (treeView != null)
                            {
                                treeView.EndUpdate();
                            }
                        });
                    }).Start();
                }
                // Cleared right after the thread starts, not when the add finishes.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 点击添加网络设备菜单
        /// </summary>
        private void NetworkDeviceButton_Click(Object sender, EventArgs e)
        {
            // This handler has no ShieldEvent guard; the device fields are copied out of the
            // item's Tag on the UI thread before the worker starts.
            ToolStripMenuItem select = sender as ToolStripMenuItem;//选项
            if (select != null)
            {
                JToken deviceJObject = select.Tag as JToken;
                String networkCardId = deviceJObject.Value<String>("NetworkCardId");
                String ipAddress = deviceJObject.Value<String>("IPAddress");
                String subNetMask = deviceJObject.Value<String>("SubNetMask");
                String gateway = deviceJObject.Value<String>("Gateway");
                String Name = deviceJObject.Value<String>("Name");
                String cpuName = deviceJObject.Value<String>("CPUName");
                String pnName = deviceJObject.Value<String>("PNName");
                new Thread(delegate ()
                {
                    // The worker thread takes its UI culture from MULTIPROG.Language so text
                    // produced during the add uses the application language.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(MULTIPROG.Language);//设置多线程语言
                    log.Debug("调用远程任务模块添加控制器设备");
                    JToken paramJObject = new JObject();
                    paramJObject["NetworkCardId"] = networkCardId;
                    paramJObject["IPAddress"] = ipAddress;
                    paramJObject["SubNetMask"] = subNetMask;
                    paramJObject["Gateway"] = gateway;
                    paramJObject["CPUName"] = cpuName;
                    paramJObject["PNName"] = pnName;
                    ServerClient.
                        CreateRequest("/Remote/CPU/AddCPU", paramJObject).
                        Success(delegate (Object _)
                        {
                            log.Debug("远程任务模块成功添加控制器设备");

                        }).
                        Error(delegate (Exception ex)
                        {
                            log.Error(ex, "远程任务模块未能成功添加控制器设备");
                        }).
                        Request();

                    // RefreshCPU is marshalled to the UI thread and runs whether the add succeeded
                    // or failed, since the Error callback only logs.
                    GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                    {
                        RefreshCPU();
                    });
                }).Start();
            }
        }

        #endregion

    }
}
