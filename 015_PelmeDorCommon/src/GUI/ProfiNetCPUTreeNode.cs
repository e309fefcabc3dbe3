/*
 * Shows a PROFINET controller as a tree node whose Tag holds the controller's JSON record, which
 * RenderUI fetches from the server and every later action reads. RenderUI builds the context menu
 * and then calls RefreshDeviceList, which replaces the child nodes with one slave-device node per
 * record the server returns for the controller's Id. Before the menu opens, the add entry is
 * refilled with a manual-add item and the devices a network scan reports, and each of these leads
 * to an add dialog followed by a list refresh. ShieldEvent keeps the guarded handlers from running
 * inside one another.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [System.Obsolete]
    [AppUI(Name = @"ProfiNetCPUTreeNode", Type = typeof(ProfiNetCPUTreeNode))]
    public class ProfiNetCPUTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, IProfiNetSlaveDeviceHubTreeNode
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The app framework fills these through AppResource; CloseUI sets them to null, so they
        /// are usable only between RenderUI and CloseUI.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource(@"LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource(@"GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Created in RenderUI and kept so that BeforeShowCMS can refill its drop-down each time
        /// the menu opens.
        /// </summary>
        public ToolStripMenuItem AddButton;

        /// <summary>
        /// Shared page that OnClick shows; CloseUI closes it and sets it to null.
        /// </summary>
        [AppResource(@"ProfiNetSlaveDeviceHubBrowsePageControl")]
        public ProfiNetSlaveDeviceHubBrowsePageControl PageControl;

        /// <summary>
        /// Translated once in RenderUI and reused each time BeforeShowCMS rebuilds the drop-down.
        /// </summary>
        private String AddText;
        private String FromNetworkText;

        /// <summary>
        /// Re-entrancy flag: every guarded handler returns at once while it is set, and clears it
        /// at its Exit label, which early exits reach through goto.
        /// </summary>
        private bool ShieldEvent = false;

        public void RenderUI()
        {
            log.Debug(@"调用数据库模块获取PROFINET控制器设备");

            JToken cpuJToken = null;
            // The lambdas write cpuJToken and the check below reads it right after Request(), so
            // the record is only seen if the callbacks have run by the time Request() returns; on
            // error it stays null and the node keeps its default text and has no menu.
            ServerClient.CreateRequest(@"/View/ProfiNet/GetCPU")
                .Success((object cpuObject) => {
                    log.Debug(@"数据库模块成功获取PROFINET控制器设备");
                    cpuJToken = cpuObject as JToken;
                })
                .Error((Exception ex) => {
                    log.Error(ex, @"数据库模块未能成功获取PROFINET控制器设备");
                })
                .Request();

            if (cpuJToken == null)
            {
                log.Error(@"无法获取PROFINET控制器设备");
                return;
            }

            // Every other method reads the controller record back from Tag, so Tag is set before
            // the menu and the device list are built.
            this.Tag = cpuJToken;

            String CPUText = LanguageHelper.Translate(@"${ProfiNet.GUI.CPU.Name}");
            String EditText = LanguageHelper.Translate(@"${ProfiNet.GUI.CPU.Edit}");

            this.AddText = LanguageHelper.Translate(@"${ProfiNet.GUI.Slave.Device.Button.Add}");
            this.FromNetworkText = LanguageHelper.Translate(@"${ProfiNet.GUI.Slave.Device.FromNetwork}");

            this.Text = CPUText;

            // Each call to RenderUI replaces any earlier menu with a new one.
            this.ContextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem editButton = new ToolStripMenuItem()
            {
                Text = EditText
            };
            editButton.Click += new EventHandler(this.EditButton_Click);

            // No click handler here: clicks go to the items BeforeShowCMS puts in this entry's
            // drop-down.
            AddButton = new ToolStripMenuItem()
            {
                Text = AddText
            };

            // 设备内存调试
            ToolStripMenuItem debugMemoryButton = new ToolStripMenuItem() {
                Text = @"显示设备内存",
            };
            debugMemoryButton.Click += new System.EventHandler(this.DebugMemoryButton_Click);

            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                editButton,
                AddButton,
                debugMemoryButton,
            });

            // Called after Tag is set because RefreshDeviceList needs the controller's Id.
            this.RefreshDeviceList();
        }

        public void CloseUI()
        {
            // Teardown order: the page control first, then each child node that implements IAppUI,
            // then the injected references.
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }

            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                foreach (TreeNode childTreeNode in this.Nodes)
                {
                    if (!(childTreeNode is IAppUI))
                    {
                        continue;
                    }

                    IAppUI childAppUI = childTreeNode as IAppUI;
                    if (childAppUI != null)
                    {
                        childAppUI.CloseUI();
                    }
                }
                this.Nodes.Clear();
            }

            GUIStack = null;
            LanguageHelper = null;

            ServerClient = null;

            AppSession = null;
        }

        // 右键菜单显示之前
        public override void BeforeShowCMS()
        {
            // Rebuilds the add drop-down on each opening; without a controller record in Tag the
            // drop-down keeps its earlier items.
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            {
                JToken cpuJToken = this.Tag as JToken;
                if (cpuJToken == null)
                {
                    goto Exit;
                }

                // Clearing first keeps items from earlier openings from piling up.
                this.AddButton.DropDownItems.Clear();

                ToolStripMenuItem addButton = new ToolStripMenuItem() { Text = AddText };
                addButton.Click += new EventHandler(this.AddButton_Click);

                ToolStripSeparator addButtonSeparator = new ToolStripSeparator();

                ToolStripMenuItem fromNetworkButton = new ToolStripMenuItem() { Text = FromNetworkText };
                // Disabled, so it serves only as a heading over the scanned devices added below
                // it.
                fromNetworkButton.Enabled = false;

                this.AddButton.DropDownItems.AddRange(new ToolStripItem[] {
                    addButton,
                    addButtonSeparator,
                    fromNetworkButton
                });

                log.Debug(@"调用远程任务接口获取来自网络的从站设备列表");

                JArray deviceJArray = null;
                // The scan is requested on every opening; when it fails or returns an empty list,
                // the drop-down holds only the manual-add item, the separator and the heading.
                ServerClient.CreateRequest(@"/Remoter/DeviceScanner/GetSlaveDeviceList")
                    .Success((object deviceListObject) => {
                        log.Debug(@"远程任务接口成功获取来自网络的从站设备列表");
                        deviceJArray = deviceListObject as JArray;
                    })
                    .Error((Exception ex) => {
                        log.Error(ex, @"远程任务接口未能成功获取来自网络的从站设备列表");
                    })
                    .Request();

                if (deviceJArray == null)
                {
                    goto Exit;
                }

                if(deviceJArray.Count < 1)
                {
                    goto Exit;
                }

                foreach (JToken deviceJToken in deviceJArray)
                {
                    // The menu item keeps its own copy of the record, and DeviceButton_Click reads
                    // that copy from the item's Tag.
                    JToken cloneDeviceJToken = deviceJToken.DeepClone();

                    // Falls back to Name when PNName is missing or empty.
                    String pnName = deviceJToken.Value<String>(@"PNName");
                    if (String.IsNullOrEmpty(pnName))
                    {
                        pnName = deviceJToken.Value<String>(@"Name");
                    }
                    String ipAddress = deviceJToken.Value<String>(@"IPAddress");

                    // Name(IpAddress)
                    StringBuilder textStringBuilder = new StringBuilder(pnName);
                    textStringBuilder.Append(@"(");
                    textStringBuilder.Append(ipAddress);
                    textStringBuilder.Append(@")");
                    String text = textStringBuilder.ToString();

                    ToolStripMenuItem deviceButton = new ToolStripMenuItem() { Tag = cloneDeviceJToken, Text = text };
                    deviceButton.Click += new EventHandler(this.DeviceButton_Click);

                    this.AddButton.DropDownItems.Add(deviceButton);
                }
            }

        Exit:
            ShieldEvent = false;
        }

        // 点击事件

        public override void OnClick()
        {
            // Gives the controller record to the shared page control and shows it in the explorer;
            // the page is rendered again on every click, so it follows the current Tag.
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            {
                JToken cpuJToken = this.Tag as JToken;
                if (cpuJToken == null)
                {
                    goto Exit;
                }

                PageControl.Tag = cpuJToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;

                BaseTRExplorer baseTRExplorer = AppSession.GetAppBean(@"BaseTRExplorer").GetValue<BaseTRExplorer>();
                baseTRExplorer.ShowControl(PageControl);
            }
            
        Exit:
            ShieldEvent = false;
        }


        // 双击事件
        public override void OnDoubleClick()
        {
            // 显示设置页面
            EditCPU();
        }

        // 构造函数
        public ProfiNetCPUTreeNode()
        {
            // 初始化
            this.Name = @"ProfiNetCPUTreeNode";
            // Default text; RenderUI replaces it with the translated name once the record has
            // loaded.
            this.Text = @"ProfiNet CPU";
            this.IsFolder = false;
            this.ExpandImageKey = @"ProfiNetCPU";
            this.CollapseImageKey = @"ProfiNetCPU";
            this.ImageKey = @"ProfiNetCPU";
            this.SelectedImageKey = @"ProfiNetCPU";
        }

        private void EditCPU()
        {
            // Shows the update form modally, then reads the controller again by Id so that Tag
            // picks up whatever the form saved.
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            {
                JToken cpuJToken = this.Tag as JToken;
                if (cpuJToken == null)
                {
                    goto Exit;
                }

                // The Id is read before the dialog so the same record can be fetched again
                // afterwards.
                String id = cpuJToken.Value<String>(@"Id");

                // CPU信息
                ProfiNetCPUUpdatePageForm cpuUpdatePageForm = AppSession.GetAppBean(@"ProfiNetCPUUpdatePageForm").GetValue<ProfiNetCPUUpdatePageForm>();
                cpuUpdatePageForm.Tag = cpuJToken;
                cpuUpdatePageForm.ShowDialog(GUIStack.Peek());

                log.Debug(@"调用数据库模块获取控制器设备");

                // If the second fetch fails, cpuJToken stays null, the method exits early, and Tag
                // keeps the record from before the dialog.
                cpuJToken = null;
                ServerClient.CreateRequest(@"/View/ProfiNet/GetCPU", id)
                    .Success((object cpuObject) => {
                        log.Debug(@"数据库模块成功获取控制器设备");
                        cpuJToken = cpuObject as JToken;
                    })
                    .Error((Exception ex) => {
                        log.Error(ex, @"数据库模块未能成功获取控制器设备");
                    })
                    .Request();

                if (cpuJToken == null)
                {
                    goto Exit;
                }

                this.Tag = cpuJToken;
            }

        Exit:
            ShieldEvent = false;
        }

        public void RefreshDeviceList()
        {
            // Not guarded by ShieldEvent, because AddButton_Click and DeviceButton_Click call it
            // while they hold the flag.
            JToken cpuJToken = this.Tag as JToken;
            if (cpuJToken == null)
            {
                return;
            }

            String id = cpuJToken.Value<String>(@"Id");

            // Old children are closed and removed before the fetch, so a failed or empty fetch
            // leaves the node with no children.
            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                foreach (TreeNode childTreeNode in this.Nodes)
                {
                    if (!(childTreeNode is IAppUI))
                    {
                        continue;
                    }

                    IAppUI childAppUI = childTreeNode as IAppUI;
                    if (childAppUI != null)
                    {
                        childAppUI.CloseUI();
                    }
                }
                this.Nodes.Clear();
            }

            log.Debug(@"调用数据库模块获取PROFINET从站设备列表");

            JArray deviceJArray = null;
            ServerClient.CreateRequest(@"/View/ProfiNet/Slave/GetDeviceList", id)
                .Success((object deviceListObject) => {
                    log.Debug(@"数据库模块成功获取PROFINET从站设备列表");
                    deviceJArray = deviceListObject as JArray;
                })
                .Error((Exception ex) => {
                    log.Error(ex, @"数据库模块未能成功获取PROFINET从站设备列表");
                })
                .Request();

            if (deviceJArray == null)
            {
                return;
            }

            if (deviceJArray.Count < 1)
            {
                return;
            }

            foreach (JToken deviceJToken in deviceJArray)
            {
                // Each device gets a node from the session; the node's Tag is set before RenderUI
                // because RenderUI reads it.
                ProfiNetSlaveDeviceTreeNode deviceTreeNode = AppSession.GetAppBean(@"ProfiNetSlaveDeviceTreeNode").GetValue<ProfiNetSlaveDeviceTreeNode>();
                deviceTreeNode.Tag = deviceJToken;
                deviceTreeNode.RenderUI();

                this.Nodes.Add(deviceTreeNode);
            }

            // Reached only when at least one device node was added.
            base.Expand();
        }

        // 右键菜单 - 编辑事件
        private void EditButton_Click(object sender, EventArgs e)
        {
            this.EditCPU();
        }

        // 右键菜单 - 添加事件
        private void AddButton_Click(object sender, EventArgs e)
        {
            // Adds devices by hand, one after another, under the current controller.
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            {
                JToken cpuJToken = this.Tag as JToken;
                if (cpuJToken == null)
                {
                    goto Exit;
                }

                String pid = cpuJToken.Value<String>(@"Id");

                // The form gets only the parent Id, so it opens blank for a manual entry.
                JToken pJToken = new JObject();
                pJToken[@"ParentId"] = pid;

                Control parent = GUIStack.Peek();

                ProfiNetSlaveDeviceAddPageForm deviceAddPageForm = AppSession.GetAppBean(@"ProfiNetSlaveDeviceAddPageForm").GetValue<ProfiNetSlaveDeviceAddPageForm>();
                deviceAddPageForm.Tag = pJToken;
                deviceAddPageForm.RenderUI();

                // 一直循环直到需要退出
                DialogResult deviceAddPageFormDialogResult = DialogResult.Yes;
                // The same form is shown again for as long as it returns Yes, and the list is
                // refreshed after each showing whatever the result, so every added device shows up
                // before the next entry; any other result ends the loop.
                while (deviceAddPageFormDialogResult == DialogResult.Yes)
                {
                    deviceAddPageFormDialogResult = deviceAddPageForm.ShowDialog(parent);

                    TreeView treeView = base.TreeView;
                    if (treeView != null)
                    {
                        // BeginUpdate and EndUpdate stop the tree from redrawing while the
                        // children are rebuilt; the null checks cover a node that is not in a
                        // tree.
                        treeView.BeginUpdate();
                    }

                    this.RefreshDeviceList();

                    if (treeView != null)
                    {
                        treeView.EndUpdate();
                    }
                }

                // Closed and disposed only after the loop, so one form instance serves every
                // showing.
                deviceAddPageForm.CloseUI();
                deviceAddPageForm.Dispose();
            }

        Exit:
            ShieldEvent = false;
        }

        private void DeviceButton_Click(object sender, EventArgs e)
        {
            // Like the manual add, but the form opens with the PNName, IPAddress and SubNetMask of
            // the scanned device stored in the clicked item's Tag, and it is shown only once.
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            {
                JToken cpuJToken = this.Tag as JToken;
                if (cpuJToken == null)
                {
                    goto Exit;
                }

                String pid = cpuJToken.Value<String>(@"Id");

                ToolStripMenuItem button = sender as ToolStripMenuItem;
                if (button == null)
                {
                    goto Exit;
                }

                JToken deviceJToken = button.Tag as JToken;
                if (deviceJToken == null)
                {
                    goto Exit;
                }

                Control parent = GUIStack.Peek();

                String pnName = deviceJToken.Value<String>(@"PNName");
                String ipAddress = deviceJToken.Value<String>(@"IPAddress");
                String subNetMask = deviceJToken.Value<String>(@"SubNetMask");

                JToken addJToken = new JObject();
                addJToken[@"ParentId"] = pid;
                addJToken[@"PNName"] = pnName;
                addJToken[@"IPAddress"] = ipAddress;
                addJToken[@"SubNetMask"] = subNetMask;

                ProfiNetSlaveDeviceAddPageForm deviceAddPageForm = AppSession.GetAppBean(@"ProfiNetSlaveDeviceAddPageForm").GetValue<ProfiNetSlaveDeviceAddPageForm>();
                deviceAddPageForm.Tag = addJToken;
                deviceAddPageForm.RenderUI();
                deviceAddPageForm.ShowDialog(parent);

                deviceAddPageForm.CloseUI();
                deviceAddPageForm.Dispose();

                // The list is refreshed after the form is disposed, whatever the dialog returned.
                TreeView treeView = base.TreeView;
                if (treeView != null)
                {
                    treeView.BeginUpdate();
                }

                this.RefreshDeviceList();

                if (treeView != null)
                {
                    treeView.EndUpdate();
                }
            }

        Exit:
            ShieldEvent = false;
        }

        private void DebugMemoryButton_Click(System.Object sender, System.EventArgs e)
        {
            // Opens the memory debug form for this controller, passing the record in Tag, as a
            // modal dialog over the top window of GUIStack.
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            {
                JToken cpuJToken = this.Tag as JToken;
                if (cpuJToken == null)
                {
                    goto Exit;
                }

                PelmeDor.Common.TMMM.GUI.MemoryDebugBrowserForm debugBrowser = AppSession.GetAppBean(@"MemoryDebugBrowserForm").GetValue<PelmeDor.Common.TMMM.GUI.MemoryDebugBrowserForm>();
                debugBrowser.Tag = cpuJToken;
                debugBrowser.ShowDialog(GUIStack.Peek());
            }

        Exit:
            ShieldEvent = false;
        }
    }
}
