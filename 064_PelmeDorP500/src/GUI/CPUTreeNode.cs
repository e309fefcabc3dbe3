/*
 * A CPU device node in the device tree. Its Tag holds the device's JSON token, and RenderUI hands
 * that token to the MBS, MQTT, ETH, COM and slave-device hub nodes, fetches the local LOC hub from
 * the server, and attaches all six hubs as children. Clicking the node fills the shared
 * CPUPageControl with the LOC hub and slave devices and shows it in the explorer, while
 * double-clicking or the Edit item opens a modal edit form and then reloads the device by Id.
 * Delete and global-variable refresh send their requests on worker threads, and delete passes the
 * tree refresh back to the UI thread.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using PelmeDor.Common.GUI;
using TorvoLin;
using PelmeDor;
using static TorvoLin.Common.TATK.TATKConfiguration;
using static TorvoLin.TAppManager;
using PelmeDor.Common.TMMM.GUI;

namespace PelmeDor.P500.GUI
{
    /// <summary>
    /// Rendering, editing, deleting and memory debugging each read Tag as a JToken carrying Id,
    /// Name and DeviceType. Each of these checks the cast and does nothing when Tag is not a
    /// JToken.
    /// </summary>
    [AppUI(Type = typeof(CPUTreeNode), Name = "CPUTreeNode")]
    public class CPUTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("MBSTreeNode")]
        public MBSTreeNode MBSNode;

        [AppResource("MQTTHubTreeNode")]
        public MQTTHubTreeNode MQTTHubNode;

        [AppResource("ETHHubTreeNode")]
        public ETHHubTreeNode ETHHubNode;

        [AppResource("COMHubTreeNode")]
        public COMHubTreeNode COMHubNode;

        [AppResource("LocalLOCHubTreeNode")]
        public LocalLOCHubTreeNode LOCHubNode;

        /// <summary>
        /// Shared page control. OnClick points its Tag back at this node, and its RenderUI reads
        /// LOCHubNode and SlaveDeviceHubTreeNode from here to build one grid row per hub entry.
        /// </summary>
        [AppResource("CPUPageControl")]
        public CPUPageControl PageControl;

        [AppResource("SlaveDeviceHubTreeNode")]
        public SlaveDeviceHubTreeNode SlaveDeviceHubTreeNode;

        public void RenderUI()
        {
            JToken deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                string deviceName = deviceJToken.Value<string>("Name");
                string deviceTypeCode = deviceJToken.Value<string>("DeviceType");
                Text = deviceName;
                // The four hub nodes all receive the CPU's own token as their Tag, not a
                // hub-specific token.
                MBSNode.Tag = deviceJToken;
                MBSNode.RenderUI();
                MQTTHubNode.Tag = deviceJToken;
                MQTTHubNode.RenderUI();
                ETHHubNode.Tag = deviceJToken;
                ETHHubNode.RenderUI();
                COMHubNode.Tag = deviceJToken;
                COMHubNode.RenderUI();
                string deviceId = deviceJToken.Value<string>("Id");

                log.Debug($"调用数据库模块获取控制器设备的通道集线器");
                JToken locHubJToken = null;
                // Success stores the hub in a local variable captured by the lambda. The check
                // below only finds it if Request has already run the callback when it returns. On
                // Error the variable stays null, and the LOC hub keeps its previous Tag.
                ServerClient
                    .CreateRequest("/LOC/GetHubByParentId", deviceId)
                    .Success(locHubObject =>
                    {
                        log.Debug($"数据库模块成功获取控制器设备的通道集线器");
                        locHubJToken = locHubObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取控制器设备的通道集线器");
                    })
                    .Request();

                if (locHubJToken != null)
                {
                    // The CPU's DeviceType is copied onto the hub token before rendering, so the
                    // hub carries the same type code as its CPU.
                    locHubJToken["DeviceType"] = deviceTypeCode;
                    LOCHubNode.Tag = locHubJToken;
                    LOCHubNode.RenderUI();
                }

                SlaveDeviceHubTreeNode.Tag = deviceJToken;
                SlaveDeviceHubTreeNode.RenderUI();
                SlaveDeviceHubTreeNode.Expand();
                // LOCHubNode is added even when the hub request failed; in that case it shows
                // whatever Tag it had before.
                this.Nodes.AddRange(new TreeNode[]{
                    this.MBSNode,
                    this.MQTTHubNode,
                    this.ETHHubNode,
                    this.COMHubNode,
                    this.LOCHubNode,
                    this.SlaveDeviceHubTreeNode
                });
            }
        }

        public void CloseUI()
        {
            this.MBSNode.CloseUI();
            this.MQTTHubNode.CloseUI();
            this.ETHHubNode.CloseUI();
            this.COMHubNode.CloseUI();
            // LOCHubNode and SlaveDeviceHubTreeNode are nulled here, so code that can run after
            // CloseUI, such as RefreshSlaveDeviceList, has to check them for null. The other four
            // hubs are closed but kept.
            if (this.LOCHubNode != null)
            {
                this.LOCHubNode.CloseUI();
                this.LOCHubNode = null;
            }
            if (this.SlaveDeviceHubTreeNode != null)
            {
                this.SlaveDeviceHubTreeNode.CloseUI();
                this.SlaveDeviceHubTreeNode = null;
            }
            this.AppSession = null;
            this.GUIStack = null;
            this.Nodes.Clear();
        }

        public CPUTreeNode()
        {
            string editButtonText = LanguageHelper.Translate("${P500.CPU.GUI.Button.Edit}");
            string deleteButttonText = LanguageHelper.Translate("${P500.CPU.GUI.Button.Delete}");
            string flushVariableListButtonText = LanguageHelper.Translate("${P500.GUI.Button.FlushGlobalVariableList}");
            this.Name = "CPUNode";
            this.IsFolder = false;
            this.ImageKey = "CPU";
            this.SelectedImageKey = "CPU";
            this.CollapseImageKey = "CPU";
            this.ExpandImageKey = "CPU";
            this.ContextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem editButton = new ToolStripMenuItem();
            editButton.Text = editButtonText;
            editButton.Click += new EventHandler(this.EditButton_Click);

            ToolStripMenuItem deleteButton = new ToolStripMenuItem();
            deleteButton.Text = deleteButttonText;
            deleteButton.Click += new EventHandler(this.DeleteButton_Click);

            ToolStripMenuItem flushVariableListButton = new ToolStripMenuItem();
            flushVariableListButton.Text = flushVariableListButtonText;
            flushVariableListButton.Click += new EventHandler(this.FlushVariableListButton_Click);

            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[]{
                editButton,
                deleteButton,
                flushVariableListButton,
            });

            // The debug-memory item is added only when the UserRole service returns a value below
            // 3: a role of 2 gets it and a role of 3 does not. The check happens once, at
            // construction.
            int userRole = TApp.GetService<int>("UserRole");
            if (userRole < 3)
            {
                ToolStripMenuItem debugMemoryButton = new ToolStripMenuItem();
                debugMemoryButton.Text = "显示设备内存";
                debugMemoryButton.Click += new EventHandler(this.DebugMemoryButton_Click);
                this.ContextMenuStrip.Items.Add(debugMemoryButton);
            }
            
        }

        // 从远端服务器获取控制器设备信息
        public void RefreshCPU(string param)
        {
            log.Debug($"调用数据库模块获取控制器设备");
            JToken deviceJToken = null;
            ServerClient
                .CreateRequest("/CPU/GetCPU", param)
                .Success(deviceObject =>
                {
                    log.Debug($"数据库模块成功获取控制器设备");
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取控制器设备");
                })
                .Request();
            // On a failed fetch, Tag and Text are left unchanged. A successful fetch replaces Tag
            // but does not re-render the child hubs, which keep the token they were given in
            // RenderUI.
            if (deviceJToken != null)
            {
                Tag = deviceJToken;
                string deviceName = deviceJToken.Value<string>("Name");
                this.Text = deviceName;
            }
        }

        /// <summary>
        /// CPUPageControl calls this after a slave device is edited from its grid, then calls
        /// OnClick to rebuild the page.
        /// </summary>
        public void RefreshSlaveDeviceList()
        {
            if (this.SlaveDeviceHubTreeNode != null)
            {
                this.SlaveDeviceHubTreeNode.RefreshDeviceList();
            }
        }

        private void ShowEditDevice()
        {
            JToken deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                string id = deviceJToken.Value<string>("Id");
                // The form is modal over the top of GUIStack, so RefreshCPU runs only after the
                // dialog closes. It reloads the device by the Id read before editing.
                UpdateCPUPageForm editForm = AppSession.GetAppBean("UpdateCPUPageForm").GetValue<UpdateCPUPageForm>();
                editForm.Tag = deviceJToken;
                editForm.ShowDialog(GUIStack.Peek());
                RefreshCPU(id);
                Expand();
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            JToken deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                string name = deviceJToken.Value<string>("Name");
                string message = string.Format(LanguageHelper.Translate("${P500.GUI.CPU.Delete}"), name);
                string caption = LanguageHelper.Translate("${P500.MessageType.Warning}");
                if (MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
                // Parent and Id are read on the UI thread before the worker starts, so the worker
                // does not read this node's Tag or Parent.
                TreeNode parentNode = this.Parent;
                string deviceId = deviceJToken.Value<string>("Id");

                log.Debug($"调用异步模块删除控制器设备");
                new Thread(() =>
                {
                    ServerClient
                        .CreateRequest("/Actuator/CPU/DeleteCPU", deviceId)
                        .Success(_ =>
                        {
                            log.Debug($"异步模块成功删除控制器设备");
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "异步模块未能成功删除控制器设备");
                        })
                        .Request();
                    // Invoke runs the refresh on the UI thread and blocks the worker until it
                    // finishes. It runs after Request whether the delete succeeded or failed, so
                    // the parent hub reloads its CPU list either way.
                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        if (parentNode != null)
                        {
                            // Only a parent that implements ICPUHubTreeNode is refreshed.
                            // BeginUpdate and EndUpdate around RefreshCPU keep the tree from
                            // repainting during the refresh.
                            ICPUHubTreeNode deviceHubTreeNode = parentNode as ICPUHubTreeNode;
                            if (deviceHubTreeNode != null)
                            {
                                TreeView treeView = parentNode.TreeView;
                                if (treeView != null)
                                {
                                    treeView.BeginUpdate();
                                }
                                deviceHubTreeNode.RefreshCPU();
                                if (treeView != null)
                                {
                                    treeView.EndUpdate();
                                }
                            }
                        }
                    }));
                }).Start();
            }
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            ShowEditDevice();
        }

        private void DebugMemoryButton_Click(object sender, EventArgs e)
        {
            JToken deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                MemoryDebugBrowserForm browserDebugMemoryForm = AppSession.GetAppBean("MemoryDebugBrowserForm").GetValue<MemoryDebugBrowserForm>();
                browserDebugMemoryForm.Tag = deviceJToken;
                browserDebugMemoryForm.ShowDialog(GUIStack.Peek());
            }
        }

        private void FlushVariableListButton_Click(object sender, EventArgs e)
        {
            // The request runs on a new thread so the UI is not blocked while it waits. It sends
            // no parameter and does not read Tag, and the final log line is written whether the
            // refresh succeeded or failed.
            new Thread(() =>
            {
                log.Debug($"刷新全局变量表...");
                ServerClient
                    .CreateRequest("/CALVOMEX/Remote/RefreshVariableList", null)
                    .Success(_ =>
                    {
                        log.Debug($"成功刷新全局变量表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "无法刷新全局变量表");
                    })
                    .Request();
                log.Debug($"刷新完成");
            }).Start();
        }

        public override void OnClick()
        {
            // Tag must be set before RenderUI because the page reads this node's hubs through it.
            // That render also writes OrderNumber into the tokens: 0 for the LOC hub and 1 to n
            // for slave devices in tree order.
            PageControl.Tag = this;
            PageControl.RenderUI();
            BaseTRExplorer trExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            // If the TRExplorer bean resolves to null, the page is still rendered but not shown.
            if (trExplorer != null)
            {
                trExplorer.ShowControl(PageControl);
            }
        }

        public override void OnDoubleClick()
        {
            ShowEditDevice();
        }
    }
}
