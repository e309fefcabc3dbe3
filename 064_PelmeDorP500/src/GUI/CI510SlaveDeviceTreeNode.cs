/*
 * Represents one CI510 slave device in the configuration tree, driven by the JToken in Tag. Its
 * context menu edits the device, runs auto-configuration, adds or deletes its IO hub and deletes
 * the device. These calls run on worker threads and then go back through GUIStack.RootGUI.Invoke
 * to rebuild the tree. FlushModuleList is the shared refresh: it asks the server for the device's
 * channel hub, shows it as the single child node and switches the add and delete IO items to
 * match.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using PelmeDor.P500.Service;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "CI510SlaveDeviceTreeNode", Type = typeof(CI510SlaveDeviceTreeNode))]
    public class CI510SlaveDeviceTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Has no Click handler of its own. RenderUI fills its drop-down with one item per custom
        /// CI name, and each item is wired to AddIOButton_Click.
        /// </summary>
        private ToolStripMenuItem AddIOButton;

        private ToolStripMenuItem DeleteIOButton;

        [AppResource]
        public IAppSession AppSession;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Injected node reused as the device's hub child. FlushModuleList re-tags and re-renders
        /// it rather than creating a new node.
        /// </summary>
        [AppResource("LocalLOCHubTreeNode")]
        public LocalLOCHubTreeNode LOCHubNode;

        [AppResource("DataLinkLOCHubService")]
        public IDataLinkLOCHubService LOCHubService;

        /// <summary>
        /// Clicking a device node acts as a click on its SlaveDeviceHubTreeNode parent; with any
        /// other parent nothing happens.
        /// </summary>
        public override void OnClick()
        {
            if (Parent is SlaveDeviceHubTreeNode parentNode)
            {
                parentNode.OnClick();
            }
        }

        /// <summary>
        /// Sets the node text from the device's Name, refreshes the hub child, then builds the
        /// custom IO drop-down. Without a JToken Tag, the node only shows a fixed caption.
        /// </summary>
        public void RenderUI()
        {
            if (Tag is JToken deviceJToken)
            {
                // 自定义IO标签
                string ioLabel = LanguageHelper.Translate("${P500.LOC.GUI.AddCustomLOC}");

                // 组态协议
                string protocol = deviceJToken.Value<string>("Name");

                Text = protocol;

                FlushModuleList();

                // 获取自定义CI
                log.Debug("调用硬件模块获取自定义从站IO列表");
                // Filled inside the Success callback and read after Request() returns. If the
                // callback has not set it, or the reply is not a JArray, only the disabled header
                // item is added.
                string[] CustomCI510IOArray = null;
                ServerClient.CreateRequest("/Hardware/CI/Custom/GetCIList", null).Success(
                    (CustomCI510IOListObject) =>
                    {
                        log.Debug("硬件模块成功获取自定义从站IO列表");

                        if (CustomCI510IOListObject is JArray customCI510IOStringArray)
                        {
                            CustomCI510IOArray = customCI510IOStringArray.ToObject<string[]>();
                        }
                    }).Error((ex) =>
                    {
                        log.Error(ex, "硬件模块未能成功获取从站设备列表");
                    }).Request();

                // 下拉按钮菜单初始化
                ToolStripMenuItem customLOCItem = new ToolStripMenuItem();
                customLOCItem.Text = ioLabel;
                // The disabled item serves as a header above the selectable custom IO names. Each
                // RenderUI call appends to DropDownItems without removing earlier entries.
                customLOCItem.Enabled = false;

                // 添加自定义IO列表到下拉菜单
                AddIOButton.DropDownItems.Add(customLOCItem);

                // 检查 CustomCI510IOArray 是否为空并添加项目
                if (CustomCI510IOArray != null && CustomCI510IOArray.Length > 0)
                {
                    foreach (var item in CustomCI510IOArray)
                    {
                        ToolStripMenuItem moduleItem = new ToolStripMenuItem();
                        moduleItem.Text = item;
                        moduleItem.Click += AddIOButton_Click;
                        AddIOButton.DropDownItems.Add(moduleItem);
                    }
                }
            }
            else
            {
                Text = "Slave Device";
            }
        }

        /// <summary>
        /// Releases injected references and closes the hub child; LanguageHelper and LOCHubService
        /// stay set.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            GUIStack = null;

            if (LOCHubNode != null)
            {
                LOCHubNode.CloseUI();
                LOCHubNode = null;
            }
        }

        /// <summary>
        /// Rebuilds the children from scratch: Nodes.Clear() drops the previous hub node before a
        /// fresh lookup by the device Id.
        /// </summary>
        public void FlushModuleList()
        {
            log.Debug("刷新扩展模块列表...");
            Nodes.Clear();
            if (Tag is JToken deviceJToken)
            {
                string deviceId = deviceJToken.Value<string>("Id");

                string deviceType = deviceJToken.Value<string>("DeviceType");

                // 获取设备对应的通道集线器
                log.Debug("调用数据库模块获取控制器设备的通道集线器");
                // Set in the Success callback and checked after Request(). An Error reply leaves
                // it null, and the node ends with no children.
                JToken locHubJToken = null;
                ServerClient.CreateRequest("/LOC/GetHubByParentId", deviceId).Success(
                    (locHubObject) =>
                    {
                        log.Debug("数据库模块成功获取控制器设备的通道集线器");
                        locHubJToken = locHubObject as JToken;
                    }).Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取控制器设备的通道集线器");
                    }).Request();

                if (locHubJToken != null)
                {
                    // The hub token is edited in place to carry the device's DeviceType before
                    // LOCHubNode renders it.
                    locHubJToken["DeviceType"] = deviceType;
                    LOCHubNode.Tag = locHubJToken;
                    LOCHubNode.RenderUI();
                    Nodes.AddRange(new TreeNode[] { LOCHubNode });

                    // Only one hub node is shown. With a hub present, adding IO is disabled and
                    // deleting is enabled; with none, it is the reverse.
                    AddIOButton.Enabled = false;
                    DeleteIOButton.Enabled = true;
                }
                else
                {
                    AddIOButton.Enabled = true;
                    DeleteIOButton.Enabled = false;
                }
            }
            else
            {
                AddIOButton.Enabled = true;
                DeleteIOButton.Enabled = false;
            }
            log.Debug("刷新完成");
        }

        /// <summary>
        /// Labels come from the static TATKConfiguration.LanguageHelper, not the injected
        /// LanguageHelper field.
        /// </summary>
        public CI510SlaveDeviceTreeNode()
        {
            string editLabel = TATKConfiguration.LanguageHelper.Translate("${P500.GUI.Button.Edit}");
            string autoConfigLabel = TATKConfiguration.LanguageHelper.Translate("${P500.GUI.Button.AutoConfig}");
            string addIOLabel = TATKConfiguration.LanguageHelper.Translate("${P500.GUI.Button.AddIO}");
            string deleteIOLabel = TATKConfiguration.LanguageHelper.Translate("${P500.GUI.Button.DeleteIO}");
            string deleteLabel = TATKConfiguration.LanguageHelper.Translate("${P500.GUI.Button.Delete}");

            ContextMenuStrip = new ContextMenuStrip();

            // 编辑
            ToolStripMenuItem editButton = new ToolStripMenuItem();
            editButton.Text = editLabel;
            editButton.Click += EditButton_Click;

            // 自动组态
            ToolStripMenuItem autoConfigButton = new ToolStripMenuItem();
            autoConfigButton.Text = autoConfigLabel;
            autoConfigButton.Click += AutoConfigButton_Click;

            // 添加回路
            AddIOButton = new ToolStripMenuItem();
            AddIOButton.Text = addIOLabel;

            // 删除回路
            DeleteIOButton = new ToolStripMenuItem();
            DeleteIOButton.Text = deleteIOLabel;
            DeleteIOButton.Click += DeleteIOButton_Click;

            // 删除
            ToolStripMenuItem deleteButton = new ToolStripMenuItem();
            deleteButton.Text = deleteLabel;
            deleteButton.Click += DeleteButton_Click;

            // Only these five items go on the context menu.
            ContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                editButton,
                autoConfigButton,
                AddIOButton,
                DeleteIOButton,
                deleteButton
            });

            // All four image keys name the same image, so the icon stays the same when the node is
            // expanded, collapsed or selected.
            IsFolder = false;
            ExpandImageKey = "SlaveDevice";
            CollapseImageKey = "SlaveDevice";
            ImageKey = "SlaveDevice";
            SelectedImageKey = "SlaveDevice";
        }

        /// <summary>
        /// Opens the update form modally for this device. Unlike EditButton_Click, it does not
        /// refresh the parent afterwards.
        /// </summary>
        public void Edit()
        {
            if (Tag is JToken deviceJToken)
            {
                UpdateCI510SlaveDevicePageForm pageForm = AppSession.GetAppBean("UpdateCI510SlaveDevicePageForm").GetValue<UpdateCI510SlaveDevicePageForm>();
                pageForm.Tag = deviceJToken;
                pageForm.ShowDialog(GUIStack.Peek());
            }
        }

        /// <summary>
        /// The clicked menu item's Text is the custom CI name sent to the server, along with the
        /// device's Id and ParentId.
        /// </summary>
        private void AddIOButton_Click(object sender, EventArgs e)
        {
            if (Tag is JToken slaveJToken)
            {
                ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;

                if (toolStripMenuItem == null)
                {
                    return;
                }

                string customCIName = toolStripMenuItem.Text;

                string deviceId = slaveJToken.Value<string>("Id");

                string parentId = slaveJToken.Value<string>("ParentId");

                JToken addIOParam = new JObject();
                addIOParam["DeviceId"] = deviceId;
                addIOParam["ParentId"] = parentId;
                addIOParam["CustomCIName"] = customCIName;


                // The request runs on a worker thread. Invoke then moves the refresh onto the UI
                // thread and blocks the worker until it finishes. The refresh follows both success
                // and error, and BeginUpdate/EndUpdate hold repainting until the hub child is
                // rebuilt.
                new System.Threading.Thread(() =>
                {
                    log.Debug("调用异步任务模块添加从站设备");
                    ServerClient.CreateRequest("/Actuator/Slave/CI510/AddIO", addIOParam).Success(
                        (_) =>
                        {
                            log.Debug("异步任务模块成功添加从站设备");
                        }).Error((ex) =>
                        {
                            log.Error(ex, "异步任务模块未能成功添加从站设备");
                        }).Request();

                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        this.TreeView.BeginUpdate();
                        FlushModuleList();
                        this.Expand();
                        this.TreeView.EndUpdate();
                    }));
                }).Start();
            }
        }

        private void DeleteIOButton_Click(object sender, EventArgs e)
        {
            log.Debug("删除从站设备...");
            if (Tag is JToken deviceJToken)
            {
                string deviceName = deviceJToken.Value<string>("Name");
                string warning = TATKConfiguration.LanguageHelper.Translate("${P500.MessageType.Warning}");

                // The confirmation text is built inline and not translated; only the caption comes
                // from LanguageHelper.
                if (MessageBox.Show("确定删除" + deviceName + "从站下的所有IO吗？", warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    new System.Threading.Thread(() =>
                    {
                        string deviceId = deviceJToken.Value<string>("Id");

                        // The hub is removed through the injected service using the device Id.
                        // FlushModuleList then re-reads the hub and updates the AddIO and DeleteIO
                        // items.
                        LOCHubService.DeleteHubByParentId(deviceId);

                        this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            FlushModuleList();
                        }));

                    }).Start();
                }
                else
                {
                    log.Debug("取消删除从站下的IO");
                }
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            log.Debug("删除从站设备...");
            if (Tag is JToken deviceJToken)
            {
                string deviceName = deviceJToken.Value<string>("Name");
                // The device Name fills the placeholder of the translated confirmation template.
                string message = string.Format(TATKConfiguration.LanguageHelper.Translate("${P500.GUI.Slave.Delete}"), deviceName);
                string warning = TATKConfiguration.LanguageHelper.Translate("${P500.MessageType.Warning}");

                if (MessageBox.Show(message, warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    log.Debug("取消删除从站设备");
                    return;
                }
                new System.Threading.Thread(() =>
                {
                    string deviceId = deviceJToken.Value<string>("Id");

                    log.Debug("调用异步任务模块删除从站设备");
                    ServerClient.CreateRequest("/Actuator/Slave/CI510/DeleteDevice", deviceId).Success(
                        (_) =>
                        {
                            log.Debug("异步任务模块成功删除从站设备");
                        }).Error((ex) =>
                        {
                            log.Error(ex, "异步任务模块未能成功删除从站设备");
                        }).Request();

                    // This node is not removed directly. The parent SlaveDeviceHubTreeNode is
                    // re-rendered and expanded instead, and nothing is refreshed when the parent
                    // has another type.
                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        // 删除成功之后刷新父节点
                        if (this.Parent is SlaveDeviceHubTreeNode treeNode)
                        {
                            treeNode.TreeView.BeginUpdate();
                            treeNode.RenderUI();
                            treeNode.Expand();
                            treeNode.TreeView.EndUpdate();
                        }
                    }));

                }).Start();
            }
            // Logged once the worker thread starts, before the delete request or the refresh has
            // run.
            log.Debug("删除完成");
        }

        private void AutoConfigButton_Click(object sender, EventArgs e)
        {
            log.Debug("自动组态...");
            if (Tag is JToken deviceJToken)
            {
                string deviceId = deviceJToken.Value<string>("Id");
                string protocol = deviceJToken.Value<string>("Protocol");

                // Only TRUBUS_TCP devices can be auto-configured. Any other Protocol value,
                // including a missing one, shows a message and stops.
                if (protocol != "TRUBUS_TCP")
                {
                    MessageBox.Show("当前设备协议为" + protocol + "，不支持自动组态！");
                    return;
                }

                new System.Threading.Thread(() =>
                {
                    log.Debug("调用远程任务模块获取扩展模块列表");
                    JToken getLOCListRequest = new JObject();
                    getLOCListRequest["DeviceId"] = deviceId;
                    // The reply content is ignored. The tree refresh that follows reads whatever
                    // hub the server now reports for this device.
                    ServerClient.CreateRequest("/Remote/Slave/CI510/LOC/GetLOCList", getLOCListRequest).Success(
                        (_) =>
                        {
                            log.Debug("远程任务模块成功获取扩展模块列表");
                        }).Error((ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功获取扩展模块列表");
                        }).Request();

                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        this.TreeView.BeginUpdate();
                        FlushModuleList();
                        this.Expand();
                        this.TreeView.EndUpdate();
                    }));

                }).Start();
            }
            // Like the delete log, this is written as soon as the thread starts, not when
            // configuration ends.
            log.Debug("组态完成");
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            if (Tag is JToken deviceJToken)
            {
                UpdateCI510SlaveDevicePageForm pageForm = AppSession.GetAppBean("UpdateCI510SlaveDevicePageForm").GetValue<UpdateCI510SlaveDevicePageForm>();
                pageForm.Tag = deviceJToken;
                pageForm.ShowDialog(GUIStack.Peek());

                // 刷新
                var parentNode = this.Parent as SlaveDeviceHubTreeNode;
                parentNode.TreeView.BeginUpdate();
                parentNode.RenderUI();
                parentNode.TreeView.EndUpdate();
            }
        }
    }
}
