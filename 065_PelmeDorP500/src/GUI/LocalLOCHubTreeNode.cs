/*
 * Shows a local LOC hub as a tree node. Its children are the LOCs stored under the hub, and its
 * context menu offers channel controllers or devices to add. The hub's JSON Tag supplies the Id
 * and DeviceType that every request uses. RenderUI and every add handler end in RefreshLOCList,
 * which rebuilds the children from /LOC/GetLOCList. Before the menu opens, BeforeShowCMS rebuilds
 * the Add dropdown with LOC names, or through LoadLocalIOList with device names chosen by
 * DeviceType. Each add handler sends its request on a new thread and marshals the refresh back
 * through GUIStack.RootGUI.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using System.Threading;
using Newtonsoft.Json;

namespace PelmeDor.P500.GUI
{
    /// <summary>
    /// Registers the class under this name. Nothing in this class assigns the [AppResource] fields
    /// below except CloseUI, which clears them.
    /// </summary>
    [AppUI(Name = "LocalLOCHubTreeNode", Type = typeof(LocalLOCHubTreeNode))]
    public class LocalLOCHubTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, ILOCHubTreeNode
    {

        /// <summary>
        /// Session used to look up beans: the TRExplorer that shows PageControl, and a fresh
        /// LOCTreeNode for each LOC that RefreshLOCList lists.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Client for every request path in this class. Each caller reads the result variable right
        /// after Request() returns.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Translates the headings of the custom sections in the Add dropdown.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// RootGUI is the control whose Invoke moves tree refreshes from worker threads onto the UI
        /// thread.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Page shown in the explorer when this node is clicked. It gets this node's Tag and is
        /// closed by CloseUI.
        /// </summary>
        [AppResource("LOCListBrowsePageControl")]
        public LOCListBrowsePageControl PageControl;

        /// <summary>
        /// The only context-menu entry. Its dropdown is rebuilt each time BeforeShowCMS runs, and
        /// it is disabled once the hub holds MAX_LOC children.
        /// </summary>
        private ToolStripMenuItem AddLOCButton;

        /// <summary>
        /// Rendering only rebuilds the child LOC nodes. The Add menu is built later, when the
        /// context menu is about to show.
        /// </summary>
        public void RenderUI()
        {
            RefreshLOCList();
        }


        /// <summary>
        /// Closes the page before dropping the references. After this, OnClick, RefreshLOCList and
        /// the add handlers cannot work, since they all read these fields.
        /// </summary>
        public void CloseUI()
        {
            PageControl.CloseUI();
            PageControl = null;
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
            AppSession = null;
        }

        /// <summary>
        /// Only a node with a JSON Tag reacts. The page gets the same token so it renders this
        /// hub's data, and it is shown only if the TRExplorer bean yields an explorer.
        /// </summary>
        public override void OnClick()
        {
            var iot = Tag as JToken;
            if (iot != null)
            {
                PageControl.Tag = iot;
                PageControl.RenderUI();

                // The explorer is looked up on every click rather than kept in a field.
                BaseTRExplorer explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                if (explorer != null)
                {
                    explorer.ShowControl(PageControl);
                }
            }
        }

        /// <summary>
        /// Picks the dropdown content from the current children. With no children, or when the
        /// first child's IsExtend is true, it lists devices via LoadLocalIOList. Otherwise it lists
        /// hardware LOC names, then a separator and a disabled heading, then custom LOC names. For
        /// example, a hub with two non-extended children and MAX_LOC above two gets an enabled
        /// button with both lists.
        /// </summary>
        public override void BeforeShowCMS()
        {
            // Translated before branching, but only used as the disabled heading of the custom LOC
            // section.
            string addCustomDeviceSeparator = LanguageHelper.Translate("${P500.LOC.GUI.AddCustomLOC}");
            // Clearing first means the MAX_LOC return below leaves an empty, disabled dropdown
            // rather than stale entries from the last opening.
            AddLOCButton.DropDownItems.Clear();
            if (Nodes.Count == 0)
            {
                LoadLocalIOList();
            }
            else
            {
                // Only the first child is inspected. Its JSON Tag decides whether the hub offers
                // devices or LOC names.
                var locNode = Nodes[0] as LOCTreeNode;
                var item = locNode.Tag as JToken;
                // Read each time the menu opens, so the choice follows whichever child is first at
                // that moment.
                var isExtend = item.Value<bool>("IsExtend");

                if (isExtend)
                {
                    LoadLocalIOList();
                }
                else
                {

                    // When the child count reaches MAX_LOC or more, nothing may be added. The
                    // entry is disabled and neither list is requested.
                    if (Nodes.Count >= ChannelConstantClass.MAX_LOC)
                    {
                        AddLOCButton.Enabled = false;
                        return;
                    }

                    AddLOCButton.Enabled = true;

                    log.Debug("调用硬件配置模块获取通道控制器列表");
                    JArray locJArray = null;
                    // The Success lambda only stores the array, and the check below runs as soon
                    // as Request() returns. On error or a non-array result the variable stays
                    // null, so no hardware LOC items are added, but the custom section is still
                    // built.
                    ServerClient.CreateRequest("/Hardware/LOC/GetLOCList", null)
                        .Success((locListObject) =>
                        {
                            log.Debug("硬件配置模块成功获取通道控制器列表");
                            locJArray = locListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "硬件配置模块未能成功获取通道控制器列表");
                        })
                        .Request();

                    if (locJArray != null)
                    {
                        if (locJArray.Count > 0)
                        {
                            // Each name becomes one item whose click adds a LOC of that name
                            // through LocButton_Click.
                            var locNameList = locJArray.ToObject<List<String>>();
                            if (locNameList != null && locNameList.Count > 0)
                            {
                                foreach (var name in locNameList)
                                {
                                    ToolStripMenuItem item2 = new ToolStripMenuItem();
                                    item2.Text = name;
                                    item2.Click += LocButton_Click;
                                    AddLOCButton.DropDownItems.Add(item2);
                                }
                            }
                        }
                    }

                    // The separator and disabled heading are added even when both lists are empty,
                    // so this branch always shows the custom heading.
                    AddLOCButton.DropDownItems.Add(new ToolStripSeparator());
                    ToolStripMenuItem addCustomDeviceSeparatorLabel = new ToolStripMenuItem();
                    addCustomDeviceSeparatorLabel.Text = addCustomDeviceSeparator;
                    addCustomDeviceSeparatorLabel.Enabled = false;
                    AddLOCButton.DropDownItems.Add(addCustomDeviceSeparatorLabel);

                    log.Debug("调用硬件配置模块获取自定义的通道控制器列表");
                    JArray customLOCJArray = null;
                    ServerClient.CreateRequest("/Hardware/LOC/Custom/GetLOCList", null)
                        .Success((customLOCListObject) =>
                        {
                            log.Debug("硬件配置模块成功获取自定义的通道控制器列表");
                            customLOCJArray = customLOCListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "硬件配置模块未能成功获取自定义的通道控制器列表");
                        })
                        .Request();


                    if (customLOCJArray != null)
                    {
                        if (customLOCJArray.Count > 0)
                        {
                            var customLOCNameList = customLOCJArray.ToObject<List<String>>();
                            if (customLOCNameList != null && customLOCNameList.Count > 0)
                            {
                                foreach (var name in customLOCNameList)
                                {
                                    ToolStripMenuItem item2 = new ToolStripMenuItem();
                                    item2.Text = name;
                                    // Custom names route to CustomLOCButton_Click, which posts to
                                    // the custom add path instead of the plain one.
                                    item2.Click += CustomLOCButton_Click;
                                    AddLOCButton.DropDownItems.Add(item2);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Uses TATKConfiguration's helper because the LanguageHelper field has no initializer and
        /// is still null while the constructor runs. The name and the LOC image keys are fixed for
        /// every state of the node.
        /// </summary>
        public LocalLOCHubTreeNode()
        {
            string nodeName = TATKConfiguration.LanguageHelper.Translate("${P500.LOC.GUI.NodeName}");
            string addLOCText = TATKConfiguration.LanguageHelper.Translate("${P500.LOC.GUI.AddLOC}");

            Name = "LOCHubNode";
            Text = nodeName;
            IsFolder = false;
            ImageKey = "LOC";
            SelectedImageKey = "LOC";
            ExpandImageKey = "LOC";
            CollapseImageKey = "LOC";

            // The menu holds only AddLOCButton, whose dropdown stays empty until BeforeShowCMS
            // fills it.
            ContextMenuStrip = new ContextMenuStrip();
            AddLOCButton = new ToolStripMenuItem();
            AddLOCButton.Text = addLOCText;

            ContextMenuStrip.Items.Add(AddLOCButton);
        }

        /// <summary>
        /// Rebuilds the children from the database module. It closes each existing LOCTreeNode,
        /// clears Nodes, then asks /LOC/GetLOCList for this hub's Id and adds one rendered
        /// LOCTreeNode per returned item. A missing Tag, a failed request or an empty array leaves
        /// the node with no children and not expanded.
        /// </summary>
        public void RefreshLOCList()
        {
            log.Debug("刷新通道控制器列表...");
            // Children are closed before Nodes.Clear so each can release its own resources.
            // Children that are not LOCTreeNode are removed without closing.
            foreach (TreeNode item in Nodes)
            {
                var bean = item as LOCTreeNode;
                if (bean != null) bean.CloseUI();
            }

            Nodes.Clear();

            var iot = Tag as JToken;
            if (iot != null)
            {
                // The hub's Id selects which stored LOCs the database module returns.
                string LOCHubTreeNodeId = iot.Value<String>("Id");

                log.Debug("调用数据库模块获取通道控制器列表");
                JArray locJArray = null;
                ServerClient.CreateRequest("/LOC/GetLOCList", LOCHubTreeNodeId)
                    .Success((locListObject) =>
                    {
                        log.Debug("数据库模块成功获取通道控制器列表");
                        locJArray = locListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取通道控制器列表");
                    })
                    .Request();

                if (locJArray != null)
                {
                    if (locJArray.Count > 0)
                    {
                        foreach (var item in locJArray)
                        {
                            // A new bean is fetched for every item. Its Tag is set before RenderUI
                            // so it renders that item's data.
                            var bean = AppSession.GetAppBean("LOCTreeNode")
                                .GetValue<LOCTreeNode>();
                            bean.Tag = item;
                            bean.RenderUI();
                            Nodes.Add(bean);
                        }
                        // Expanded only when at least one child was added.
                        Expand();
                    }
                }
            }
            log.Debug("加载完成");
        }

        /// <summary>
        /// Adds a custom LOC named by the clicked item's text under this hub; empty text or a
        /// missing Tag does nothing. For example, clicking "X" on a hub whose Id is "h1" sends
        /// {ParentId: "h1", Name: "X"} to /Actuator/LOC/AddCustomLOCByName.
        /// </summary>
        void CustomLOCButton_Click(object sender, EventArgs e)
        {
            var iot = Tag as JToken;
            if (iot != null)
            {
                string parentId = iot.Value<String>("Id");

                var clicked = sender as ToolStripMenuItem;
                if (clicked != null)
                {
                    var text = clicked.Text;
                    if(text != null && text.Length > 0)
                    {
                        log.Debug("调用异步任务模块添加自定义的通道控制器");
                        JToken addCustomLOCParam = new JObject();
                        addCustomLOCParam["ParentId"] = parentId;
                        addCustomLOCParam["Name"] = text;

                        // The request runs on a new thread so the UI thread is not held while it
                        // completes. The refresh follows whether the request succeeded or failed.
                        new Thread(() =>
                        {
                            ServerClient.CreateRequest("/Actuator/LOC/AddCustomLOCByName", addCustomLOCParam)
                                .Success((_) =>
                                {
                                    log.Debug("异步任务模块成功添加自定义的通道控制器");
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功添加自定义的通道控制器");
                                })
                                .Request();

                            // Tree nodes must change on the UI thread, so the refresh goes through
                            // Invoke, and the worker waits until it finishes. BeginUpdate and
                            // EndUpdate stop repainting during the rebuild. TreeView is checked
                            // because the node may no longer be in a tree.
                            GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                var view = TreeView;
                                if (view != null) view.BeginUpdate();
                                RefreshLOCList();
                                if (view != null) view.EndUpdate();
                            }));
                        }).Start();

                    }
                }
            }
        }

        /// <summary>
        /// Same flow as CustomLOCButton_Click but posts to /Actuator/LOC/AddLOCByName. The
        /// parameter holds ParentId and Name, whatever the variable is called.
        /// </summary>
        void LocButton_Click(object sender, EventArgs e)
        {

            var iot = Tag as JToken;
            if (iot != null)
            {
                string parentId = iot.Value<String>("Id");

                var clicked = sender as ToolStripMenuItem;
                if (clicked != null)
                {
                    var text = clicked.Text;
                    if (text != null && text.Length > 0)
                    {
                        log.Debug("调用异步任务模块添加通道控制器");
                        JToken addCustomLOCParam = new JObject();
                        addCustomLOCParam["ParentId"] = parentId;
                        addCustomLOCParam["Name"] = text;

                        new Thread(() =>
                        {
                            ServerClient.CreateRequest("/Actuator/LOC/AddLOCByName", addCustomLOCParam)
                                .Success((_) =>
                                {
                                    log.Debug("异步任务模块成功添加通道控制器");
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功添加通道控制器");
                                })
                                .Request();

                            GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                var view = TreeView;
                                if (view != null) view.BeginUpdate();
                                RefreshLOCList();
                                if (view != null) view.EndUpdate();
                            }));
                        }).Start();
                    }
                }
            }
        }

        /// <summary>
        /// Fills the dropdown with device names chosen by the hub's DeviceType. "PU510" and every
        /// type other than "3" get the CPU list, a separator, a disabled heading and the custom CPU
        /// list. "3" gets only a disabled heading followed by the custom CI list. Without a JSON
        /// Tag nothing is added.
        /// </summary>
        private void LoadLocalIOList()
        {
            log.Debug("加载硬件设备列表...");
            var iot = Tag as JToken;
            if (iot != null)
            {
                // Cleared and re-enabled here as well, since the full-hub case in BeforeShowCMS
                // may have disabled the button on an earlier opening.
                AddLOCButton.DropDownItems.Clear();
                AddLOCButton.Enabled = true;
                // Uses a different translation key from the heading built in BeforeShowCMS.
                string addCustomDeviceSeparator = LanguageHelper.Translate("${P500.GUI.Resource.AddCustomDeviceSeparator}");
                string locType = iot.Value<String>("DeviceType");
                
                
                // Plain CPU names route to AddCPULocalIOButton_Click, and custom CPU names to
                // AddCustomCPULocalIOButton_Click.
                if(locType == "PU510")
                {
                    log.Debug("调用硬件模块获取控制器设备列表");
                    String[] deviceNameArray = null;
                    ServerClient.CreateRequest("/Hardware/CPU/GetCPUList", null)
                        .Success((deviceNameListObject) =>
                        {
                            log.Debug("硬件模块成功获取控制器设备列表");
                            var deviceNameJArray = deviceNameListObject as JArray;
                            if (deviceNameJArray != null)
                            {
                                // Converted inside the callback. A non-array result leaves the
                                // array null and no device items are added.
                                deviceNameArray = deviceNameJArray.ToObject<String[]>();
                            }
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "硬件模块未能成功获取控制器设备列表");
                        })
                        .Request();

                    if (deviceNameArray != null && deviceNameArray.Length > 0)
                    {
                        foreach (var item in deviceNameArray)
                        {
                            ToolStripMenuItem item2 = new ToolStripMenuItem();
                            item2.Text = item;
                            item2.Click += AddCPULocalIOButton_Click;
                            AddLOCButton.DropDownItems.Add(item2);
                        }
                    }

                    AddLOCButton.DropDownItems.Add(new ToolStripSeparator());
                    ToolStripMenuItem addCustomDeviceSeparatorLabel = new ToolStripMenuItem();
                    addCustomDeviceSeparatorLabel.Text = addCustomDeviceSeparator;
                    addCustomDeviceSeparatorLabel.Enabled = false;
                    AddLOCButton.DropDownItems.Add(addCustomDeviceSeparatorLabel);


                    log.Debug("调用硬件配置模块获取自定义的控制器设备列表");
                    JArray customDeviceJArray = null;
                    ServerClient.CreateRequest("/Hardware/CPU/Custom/GetCPUList", null)
                        .Success((customDeviceListObject) =>
                        {
                            log.Debug("硬件配置模块成功获取自定义的控制器设备列表");
                            customDeviceJArray = customDeviceListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "硬件配置模块未能成功获取自定义的控制器设备列表");
                        })
                        .Request();


                    if (customDeviceJArray != null)
                    {
                        if (customDeviceJArray.Count > 0)
                        {
                            var deviceNameList = customDeviceJArray.ToObject<List<String>>();
                            if (deviceNameList != null && deviceNameList.Count > 0)
                            {
                                if (deviceNameList != null && deviceNameList.Count > 0)
                                {
                                    foreach (var item in deviceNameList)
                                    {
                                        ToolStripMenuItem item2 = new ToolStripMenuItem();
                                        item2.Text = item;
                                        item2.Click += AddCustomCPULocalIOButton_Click;
                                        AddLOCButton.DropDownItems.Add(item2);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (locType == "3")
                {
                    // DeviceType "3" offers only custom CI names, each routed to
                    // AddCI510LocalIOButton_Click. The heading comes before the items and no
                    // separator is added.
                    log.Debug("调用硬件模块获取自定义从站IO列表");
                    String[] CustomCI510IOArray = null;
                    ServerClient.CreateRequest("/Hardware/CI/Custom/GetCIList", null)
                        .Success((CustomCI510IOListObject) =>
                        {
                            log.Debug("硬件模块成功获取自定义从站IO列表");
                            var customCI510IOJArray = CustomCI510IOListObject as JArray;
                            if (customCI510IOJArray != null)
                            {
                                CustomCI510IOArray = customCI510IOJArray.ToObject<String[]>();
                            }
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "硬件模块未能成功获取从站设备列表");
                        })
                        .Request();

                    ToolStripMenuItem addCustomDeviceSeparatorLabel = new ToolStripMenuItem();
                    addCustomDeviceSeparatorLabel.Text = addCustomDeviceSeparator;
                    addCustomDeviceSeparatorLabel.Enabled = false;
                    AddLOCButton.DropDownItems.Add(addCustomDeviceSeparatorLabel);

                    if (CustomCI510IOArray != null && CustomCI510IOArray.Length > 0)
                    {
                        foreach (var item in CustomCI510IOArray)
                        {
                            ToolStripMenuItem item2 = new ToolStripMenuItem();
                            item2.Text = item;
                            item2.Click += AddCI510LocalIOButton_Click;
                            AddLOCButton.DropDownItems.Add(item2);
                        }
                    }
                }
                else
                {
                    // Any other DeviceType, including a missing one read as null, builds the same
                    // menu as the PU510 branch.
                    log.Debug("调用硬件模块获取控制器设备列表");
                    String[] deviceNameArray = null;
                    ServerClient.CreateRequest("/Hardware/CPU/GetCPUList", null)
                        .Success((deviceNameListObject) =>
                        {
                            log.Debug("硬件模块成功获取控制器设备列表");
                            var deviceNameJArray = deviceNameListObject as JArray;
                            if (deviceNameJArray != null)
                            {
                                deviceNameArray = deviceNameJArray.ToObject<String[]>();
                            }
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "硬件模块未能成功获取控制器设备列表");
                        })
                        .Request();

                    if (deviceNameArray != null && deviceNameArray.Length > 0)
                    {
                        foreach (var item in deviceNameArray)
                        {
                            ToolStripMenuItem item2 = new ToolStripMenuItem();
                            item2.Text = item;
                            item2.Click += AddCPULocalIOButton_Click;
                            AddLOCButton.DropDownItems.Add(item2);
                        }
                    }

                    AddLOCButton.DropDownItems.Add(new ToolStripSeparator());
                    ToolStripMenuItem addCustomDeviceSeparatorLabel = new ToolStripMenuItem();
                    addCustomDeviceSeparatorLabel.Text = addCustomDeviceSeparator;
                    addCustomDeviceSeparatorLabel.Enabled = false;
                    AddLOCButton.DropDownItems.Add(addCustomDeviceSeparatorLabel);


                    log.Debug("调用硬件配置模块获取自定义的控制器设备列表");
                    JArray customDeviceJArray = null;
                    ServerClient.CreateRequest("/Hardware/CPU/Custom/GetCPUList", null)
                        .Success((customDeviceListObject) =>
                        {
                            log.Debug("硬件配置模块成功获取自定义的控制器设备列表");
                            customDeviceJArray = customDeviceListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "硬件配置模块未能成功获取自定义的控制器设备列表");
                        })
                        .Request();


                    if (customDeviceJArray != null)
                    {
                        if (customDeviceJArray.Count > 0)
                        {
                            var deviceNameList = customDeviceJArray.ToObject<List<String>>();
                            if (deviceNameList != null && deviceNameList.Count > 0)
                            {
                                if (deviceNameList != null && deviceNameList.Count > 0)
                                {
                                    foreach (var item in deviceNameList)
                                    {
                                        ToolStripMenuItem item2 = new ToolStripMenuItem();
                                        item2.Text = item;
                                        item2.Click += AddCustomCPULocalIOButton_Click;
                                        AddLOCButton.DropDownItems.Add(item2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            log.Debug("加载完成");
        }


        /// <summary>
        /// Adds CPU IO for the clicked device name under this hub. It sends {ParentId, CPUName} to
        /// /Actuator/CPU/AddCPUIOByName on a worker thread, then refreshes on the UI thread. Unlike
        /// the LOC handlers, it sends the item text even when it is empty.
        /// </summary>
        void AddCPULocalIOButton_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item != null)
            {
                String itemText = item.Text;
                var iot = Tag as JToken;
                if (iot != null)
                {
                    string parentId = iot.Value<String>("Id");

                    JToken addCPUIOParam = new JObject();
                    addCPUIOParam["ParentId"] = parentId;
                    addCPUIOParam["CPUName"] = itemText;

                    log.Debug("调用异步任务模块添加CPU IO");
                    new Thread(() =>
                    {
                        ServerClient.CreateRequest("/Actuator/CPU/AddCPUIOByName", addCPUIOParam)
                            .Success((_) =>
                            {
                                log.Debug("硬件配置模块成功添加CPU IO");
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "硬件配置模块未能成功添加CPU IO");
                            })
                            .Request();

                        GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            var view = TreeView;
                            if (view != null) view.BeginUpdate();
                            RefreshLOCList();
                            if (view != null) view.EndUpdate();
                        }));
                    }).Start();
                }
            }
        }

        /// <summary>
        /// Same as AddCPULocalIOButton_Click, but for names from the custom CPU list, posting to
        /// /Actuator/CPU/AddCustomCPUIOByName.
        /// </summary>
        void AddCustomCPULocalIOButton_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item != null)
            {
                String itemText = item.Text;
                var iot = Tag as JToken;
                if (iot != null)
                {
                    string parentId = iot.Value<String>("Id");

                    JToken addCustomCPUIOParam = new JObject();
                    addCustomCPUIOParam["ParentId"] = parentId;
                    addCustomCPUIOParam["CPUName"] = itemText;

                    log.Debug("调用异步任务模块添加自定义的CPU IO");
                    new Thread(() =>
                    {
                        ServerClient.CreateRequest("/Actuator/CPU/AddCustomCPUIOByName", addCustomCPUIOParam)
                            .Success((_) =>
                            {
                                log.Debug("硬件配置模块成功添加自定义的CPU IO");
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "硬件配置模块未能成功添加自定义的CPU IO");
                            })
                            .Request();

                        GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            var view = TreeView;
                            if (view != null) view.BeginUpdate();
                            RefreshLOCList();
                            if (view != null) view.EndUpdate();
                        }));
                    }).Start();
                }
            }
        }

        /// <summary>
        /// Adds IO for the chosen custom CI name by sending ParentId and CustomCIName. After
        /// refreshing, it also expands the node, even when RefreshLOCList found no children.
        /// </summary>
        void AddCI510LocalIOButton_Click(object sender, EventArgs e)
        {
            var iot = Tag as JToken;
            if (iot != null)
            {
                ToolStripMenuItem selectedItem = sender as ToolStripMenuItem;
                if (selectedItem == null) return;

                var selectedItemString = selectedItem.Text;
                string slaveIOHubTreeNodeId = iot.Value<String>("Id");

                JToken addIOParam = new JObject();
                addIOParam["ParentId"] = slaveIOHubTreeNodeId;
                addIOParam["CustomCIName"] = selectedItemString;

                new Thread(() =>
                {
                    log.Debug("调用异步任务模块添加CI510设备本地IO");
                    ServerClient.CreateRequest("/Actuator/Slave/CI510/AddIO", addIOParam)
                        .Success((_) =>
                        {
                            log.Debug("异步任务模块成功添加CI510设备本地IO");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "异步任务模块未能成功添加CI510设备本地IO");
                        })
                        .Request();

                    // Runs on the UI thread like the other handlers' refreshes, with repainting
                    // suspended around the rebuild and the expand.
                    GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        TreeView.BeginUpdate();

                        RefreshLOCList();
                        Expand();

                        TreeView.EndUpdate();
                    }));
                }).Start();
            }
        }

        /// <summary>
        /// One NLog logger per class, shared by all instances and used from worker threads inside
        /// the request callbacks.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
