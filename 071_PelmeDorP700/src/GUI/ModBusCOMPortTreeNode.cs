/*
 * Tree node for a Modbus serial port whose JToken Tag supplies its Id, ParentId and Name. RenderUI
 * shows the name and rebuilds the child device nodes through FlushDeviceList. FlushDeviceList
 * closes and removes the current children, asks the server for the port's device list, creates one
 * ModBusPLCDeviceTreeNode per device from the app session, and enables the Add menu item only
 * while fewer than 15 devices exist. The context menu opens the port edit dialog or the add-device
 * dialog; after adding, the list is rebuilt and expanded. CloseUI drops the injected services and
 * cascades to every child node.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Drawing;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "ModBusCOMPortTreeNode", Type = typeof(ModBusCOMPortTreeNode))]
    public class ModBusCOMPortTreeNode:TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource]
        public IAppSession AppSession;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Kept as a field so that FlushDeviceList can enable or disable it according to the device
        /// count.
        /// </summary>
        private ToolStripMenuItem AddDeviceButton;

        public ModBusCOMPortTreeNode()
        {
            // Menu texts come from the static TATKConfiguration language helper, since this class
            // has no injected one.
            string editMenuItemText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Edit}");
            string addDeviceMenuItemText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.AddDevice}");
            ContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem edit = new ToolStripMenuItem();
            edit.Text = editMenuItemText;
            edit.Image = PelmeDor.P700.P700CPUResource.Machine;
            edit.Click += new EventHandler(EditButton_Click);
            AddDeviceButton = new ToolStripMenuItem();
            AddDeviceButton.Text = addDeviceMenuItemText;
            AddDeviceButton.Image = PelmeDor.P700.P700CPUResource.Add;
            AddDeviceButton.Click += new EventHandler(AddDeviceButton_Click);

            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                edit,
                this.AddDeviceButton});
            IsFolder = false;
            ExpandImageKey = "COMPort";
            CollapseImageKey = "COMPort";
            ImageKey = "COMPort";
            SelectedImageKey = "COMPort";
            // Placeholder text that stays until RenderUI reads a Tag.
            Text = "ModBus COM Port";
        }

        /// <summary>
        /// Selecting a port passes null to the explorer's ShowControl instead of a detail page.
        /// </summary>
        public override void OnClick()
        {
            BaseTRExplorer explorer = AppSession.GetAppBean("BaseTRExplorer").GetValue<BaseTRExplorer>();
            if (explorer != null)
            {
                explorer.ShowControl(null);
            }
        }

        public void RenderUI()
        {
            JToken comPort = Tag as JToken;
            if (comPort != null)
            {
                string name = comPort.Value<string>("Name");
                Text = name;
                // Children are rebuilt on every render and then left collapsed.
                FlushDeviceList();
                Collapse();
            }
            else
            {
                Text = "ModBus COM Port";
            }
        }

        // <summary>
        /// 刷新PLC设备列表
        /// </summary>
        public void FlushDeviceList()
        {
            log.Debug("刷新设备列表...");
            // Existing children are closed before Nodes.Clear, so each one drops its injected
            // services before it is discarded.
            if (Nodes != null && Nodes.Count > 0)
            {
                foreach (TreeNode treeNode in Nodes)
                {
                    if (treeNode is IAppUI)
                    {
                        IAppUI appUI = treeNode as IAppUI;
                        if (appUI != null)
                        {
                            appUI.CloseUI();
                        }
                    }
                }
            }
            Nodes.Clear();
            JToken comPort = Tag as JToken;
            if (comPort != null)
            {
                // Id selects which devices to fetch; ParentId is copied into each device as
                // SlaveDeviceId.
                string comPortId = comPort.Value<string>("Id");
                string comPortCPUId = comPort.Value<string>("ParentId");
                log.Debug("调用数据库模块获取PLC设备列表");
                // Stays null unless the Success callback has assigned it by the time Request()
                // returns. An error or a non-array result leaves no child nodes and the Add item
                // enabled.
                JArray deviceJArray = null;
                ServerClient.CreateRequest("/ModBusPLCDeviceView/GetDeviceList", comPortId)
                    .Success((dynamic deviceListObject) =>
                    {
                        log.Debug("数据库模块成功获取PLC设备列表");
                        deviceJArray = deviceListObject as JArray;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PLC设备列表");
                    })
                    .Request();
                if (deviceJArray != null && deviceJArray.Count > 0)
                {

                    foreach (JToken device in deviceJArray)
                    {
                        // A new node is taken from the session for each device rather than reused.
                        ModBusPLCDeviceTreeNode modBusPLCDeviceTreeNode = AppSession.GetAppBean("ModBusPLCDeviceTreeNode").GetValue<ModBusPLCDeviceTreeNode>();
                        // Writes into the device token received from the server before that token
                        // becomes the child's Tag.
                        device["SlaveDeviceId"] = comPortCPUId;
                        modBusPLCDeviceTreeNode.Tag = device;
                        modBusPLCDeviceTreeNode.RenderUI();
                        Nodes.Add(modBusPLCDeviceTreeNode);
                    }
                    // Device cap: with 14 devices the Add item stays enabled, and with 15 or more
                    // it is disabled.
                    if (deviceJArray.Count >= 15)
                    {
                        AddDeviceButton.Enabled = false;
                    }
                    else
                    {
                        AddDeviceButton.Enabled = true;
                    }
                }
                else
                {
                    AddDeviceButton.Enabled = true;
                }
            }
            log.Debug("刷新完成");
        }

        private void AddDeviceButton_Click(object sender, EventArgs e)
        {
            JToken comPort = Tag as JToken;
            if (comPort != null)
            {
                AddModBusPLCDevicePageForm form = AppSession.GetAppBean("AddModBusPLCDevicePageForm").GetValue<AddModBusPLCDevicePageForm>();
                form.Tag = comPort;
                // Modal dialog owned by the top form on GUIStack. The rebuild below runs after it
                // closes, whether or not a device was added.
                form.ShowDialog(GUIStack.Peek());
                // BeginUpdate and EndUpdate batch the clear-and-add work into one repaint, and
                // Expand shows the refreshed children.
                TreeView.BeginUpdate();
                FlushDeviceList();
                Expand();
                TreeView.EndUpdate();
            }
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            JToken comPort = Tag as JToken;
            if (comPort != null)
            {
                ModBusCOMPortPageForm form = AppSession.GetAppBean("ModBusCOMPortPageForm").GetValue<ModBusCOMPortPageForm>();
                form.Tag = comPort;
                form.ShowDialog(GUIStack.Peek());
            }
        }

        /// <summary>
        /// Nodes is not cleared here, so child nodes stay in the tree after their services are
        /// dropped.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            GUIStack = null;
            // Cascades so that every child device node also releases its injected references.
            if (Nodes != null && Nodes.Count > 0)
            {
                foreach (TreeNode treeNode in Nodes)
                {
                    if (treeNode is IAppUI)
                    {
                        IAppUI appUI = treeNode as IAppUI;
                        if (appUI != null)
                        {
                            appUI.CloseUI();
                        }
                    }
                }
            }
        }


    }
}
