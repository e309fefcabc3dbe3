/*
 * Shows one controller device in the tree, with the device's JSON token held in Tag. RenderUI
 * names the node after the token's Name, adds three child nodes under it and builds a four-item
 * context menu. Double-click and the Edit item fetch the device from the business endpoint, show
 * an edit dialog, and then reload the node from the database endpoint. The port items open a port
 * dialog bean with the same token. Delete runs the removal on a worker thread, then asks a hub
 * parent to reload its controllers on the UI thread.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PelmeDor.Common.GUI;
using PelmeDor.P600.GUI;
using TorvoLin;

namespace PelmeDor.P600.GUI
{

    [AppUI(Name = "CPUTreeNode", Type = typeof(CPUTreeNode))]
    public class CPUTreeNode : TRTreeNode, IAppUI
    {
        /// <summary>
        /// The services and child nodes below are null until they are set from outside this class;
        /// the code here only reads them, and CloseUI sets them back to null.
        /// </summary>
        [AppResource]
        public IAppSession AppSession = null;
        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;
        /// <summary>
        /// The three children are single instances held in fields, so each RenderUI call adds these
        /// same objects again.
        /// </summary>
        [AppResource("P600MBSTreeNode")]
        public P600MBSTreeNode MBSNode = null;
        [AppResource("ProfiNetCPU2TreeNode")]
        public ProfiNetCPU2TreeNode ProfiNetNode = null;
        [AppResource("LocalLOCTreeNode")]
        public LocalLOCTreeNode LOCNode = null;
        //-----------------------------------------------------
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        //-----------------------------------------------------
        bool ShieldEvent = false;
        //-----------------------------------------------------
        #region TRTreeNode
        public override void OnClick()
        {
            // ShieldEvent is a re-entry guard shared by the click, edit, port and delete handlers:
            // each sets it, does its work and clears it at its exit label, so a repeated or nested
            // event arriving meanwhile is dropped.
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                // A click only counts once the node holds a device token; the click itself is
                // forwarded to the LOC child, which got the same token in RenderUI.
                if (!(this.Tag is JToken cpuJToken)) goto __exitOnClick;

                LOCNode.OnClick();

                // Both the normal path and the early jump reach this label, so the guard is
                // cleared either way.
                __exitOnClick:;
                ShieldEvent = false;
            }
        }
        public override void OnDoubleClick()
        {
            ShowEditPage();
        }
        #endregion
        //-----------------------------------------------------
        #region IAppUI
        public void RenderUI()
        {
            // Without a device token nothing is rendered, not even the context menu.
            if (!(this.Tag is JToken deviceJToken)) goto __exitRenderUI;

            string deviceId = deviceJToken.Value<string>("Id");
            string deviceName = deviceJToken.Value<string>("Name");

            Text = deviceName;

            // The MBS and LOC children receive the device token as their Tag before rendering; the
            // ProfiNet child is rendered without one.
            MBSNode.Tag = deviceJToken;
            MBSNode.RenderUI();
            Nodes.Add(MBSNode);

            ProfiNetNode.RenderUI();
            Nodes.Add(ProfiNetNode);

            LOCNode.Tag = deviceJToken;
            LOCNode.RenderUI();
            Nodes.Add(LOCNode);

            Expand();

            //-----------------------------------------------------

            string editText = LanguageHelper.Translate("${P600.GUI.CPU.Edit}");
            string serialPortPropertyText = LanguageHelper.Translate("${P600.GUI.CPU.COMPortList}");
            string ethernetPortPropertyText = LanguageHelper.Translate("${P600.GUI.CPU.ETHPortList}");
            string deleteText = LanguageHelper.Translate("${P600.GUI.CPU.Delete}");

            // A new menu is built on each call, so rendering again replaces the previous menu
            // together with its handlers.
            this.ContextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem splitBaseItem = new ToolStripMenuItem();
            splitBaseItem.Text = editText;
            splitBaseItem.Image = P600.P600Resource.Machine;
            // The Edit item shares ShowEditPage with double-click.
            splitBaseItem.Click += EditButton_Click;

            ToolStripMenuItem serialPortItem = new ToolStripMenuItem();
            serialPortItem.Text = serialPortPropertyText;
            serialPortItem.Image = P600.P600Resource.COMPort.ToBitmap();
            // Both port items go through ShowPortPage and differ only in the bean name they pass.
            serialPortItem.Click += COMButton_Click;

            ToolStripMenuItem ethernetPortItem = new ToolStripMenuItem();
            ethernetPortItem.Text = ethernetPortPropertyText;
            ethernetPortItem.Image = P600.P600Resource.ETHPort.ToBitmap();
            ethernetPortItem.Click += ETHButton_Click;

            ToolStripMenuItem deleteItem = new ToolStripMenuItem();
            deleteItem.Text = deleteText;
            deleteItem.Image = P600.P600Resource.Delete;
            deleteItem.Click += DeleteButton_Click;

            this.ContextMenuStrip.Items.AddRange(
                new ToolStripItem[]
                {
                    splitBaseItem,
                    serialPortItem,
                    ethernetPortItem,
                    deleteItem
                });

            __exitRenderUI: ;
        }

        public void CloseUI()
        {

            // Each child that is an IAppUI gets CloseUI before the collection is cleared, so
            // children can tear down before leaving the tree.
            if (this.Nodes != null)
            {
                if (this.Nodes.Count > 0)
                {
                    foreach (TreeNode node in this.Nodes)
                    {
                        if (node is IAppUI)
                        {
                            IAppUI buninessNode = node as IAppUI;
                            buninessNode?.CloseUI();
                        }
                    }

                    this.Nodes.Clear();
                }
            }

            // Later calls that use these fields, such as OnClick or ShowEditPage, depend on them
            // being set again first.
            MBSNode = null;
            ProfiNetNode = null;
            LOCNode = null; 

            GUIStack = null;
            AppSession = null;
            ServerClient = null;
        }
        #endregion
        //-----------------------------------------------------
        public CPUTreeNode()
        {
            // The node is a leaf rather than a folder and uses the "CPU" image in every state; the
            // placeholder text is replaced by the device Name in RenderUI and RefreshDevice.
            IsFolder = false;

            ExpandImageKey = "CPU";
            CollapseImageKey = "CPU";
            ImageKey = "CPU";
            SelectedImageKey = "CPU";

            Text = "Controller Device";
            Name = "CPUTreeNode";
        }
        //-----------------------------------------------------
        void RefreshDevice()
        {
            // Reloads the device by its Id from the database endpoint; only when a token comes
            // back are Tag and the node text replaced.
            if (!(this.Tag is JToken deviceJToken)) goto __exitRefreshDevice;

            string deviceId = deviceJToken.Value<string>("Id");

            log.Debug("调用数据库模块获取控制器设备");

            // The variable is reused as the result slot and nulled first, so a failed request
            // leaves it null and the old Tag untouched.
            deviceJToken = null;

            ServerClient.CreateRequest("/CPU/GetDevice", deviceId)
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

            // This check reads a value set inside the Success callback, so it relies on Request
            // having run the callbacks before it returns.
            if (deviceJToken == null)
            {
                log.Error("无法获取控制器设备");
                goto __exitRefreshDevice;
            }

            this.Tag = deviceJToken;

            string deviceName = deviceJToken.Value<string>("Name");

            Text = deviceName;

            __exitRefreshDevice:;
        }

        void ShowEditPage()
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                // The dialog receives the business endpoint's view of the device, while the node
                // keeps its database token.
                if (!(this.Tag is JToken deviceJToken)) goto __exitShowEditPage;

                string deviceId = deviceJToken.Value<string>("Id");

                log.Debug("调用业务模块获取控制器设备");

                JToken deviceJToken2 = null;
                ServerClient.CreateRequest("/Business/CPU/GetDevice", deviceId)
                    .Success(deviceObject2 =>
                    {
                        log.Debug("业务模块成功获取控制器设备");
                        deviceJToken2 = deviceObject2 as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功获取控制器设备");
                    })
                    .Request();

                if (deviceJToken2 == null)
                {
                    log.Error("无法获取控制器设备");
                    goto __exitShowEditPage;
                }

                // The dialog is modal and owned by the top of the GUI stack, so RefreshDevice runs
                // only after it closes and picks up what it saved.
                CPU2UpdatePageForm form = AppSession.GetAppBean("CPU2UpdatePageForm").GetValue<CPU2UpdatePageForm>();
                form.Tag = deviceJToken2;
                form.ShowDialog(GUIStack.Peek());

                RefreshDevice();

                __exitShowEditPage: ;
                ShieldEvent = false;
            }
        }


        //-----------------------------------------------------
        void COMButton_Click(object sender, EventArgs e)
        {
            ShowPortPage("COMPortUpdatePageForm");
        }
        void ETHButton_Click(object sender, EventArgs e)
        {
            ShowPortPage("ETHPortUpdatePageForm");
        }
        /// <summary>
        /// The CPU's serial or Ethernet ports page (its bean name), given the CPU, as a dialog.
        /// </summary>
        void ShowPortPage(string pageName)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                // Each port dialog gets the node's current device token as Tag;
                // ETHPortUpdatePageForm reads its Id to load the port list.
                if (!(this.Tag is JToken deviceJToken)) goto __exitShowPortPage;

                Form form = AppSession.GetAppBean(pageName).GetValue<Form>();
                form.Tag = deviceJToken;
                form.ShowDialog(GUIStack.Peek());

                __exitShowPortPage: ;
                ShieldEvent = false;
            }
        }
        void DeleteButton_Click(object sender, EventArgs e)
        {
            log.Debug("删除控制器设备...");
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                if (!(this.Tag is JToken deviceJToken)) goto __exitDeleteButton_Click;

                // The Id is copied out before the thread starts, so the worker never reads Tag.
                string deviceId = deviceJToken.Value<string>("Id");

                // The delete request runs on a new thread and the handler returns without waiting;
                // ShieldEvent is cleared right after Start, so the flag covers only the launch,
                // not the deletion.
                new Thread(new ThreadStart(() =>
                {
                    log.Debug("调用异步任务模块删除控制器设备");
                    ServerClient.CreateRequest("/Actuator/CPU/DeleteDevice", deviceId)
                .Success(_ =>
                {
                    log.Debug("异步任务模块成功删除控制器设备");
                })
                .Error(ex =>
                {
                    log.Error(ex, "异步任务模块未能成功删除控制器设备");
                })
                .Request();

                    // Tree nodes belong to the UI thread, so the parent refresh is marshalled
                    // there with Invoke on the root window; it runs whether the request succeeded
                    // or failed.
                    GUIStack.RootGUI.Invoke(new MethodInvoker(
                    () =>
                    {

                        TreeNode node = this.Parent;

                        if (node != null)
                        {
                            // Only a parent that implements ICPUHubTreeNode is asked to reload its
                            // controllers; any other parent is left as it is.
                            if (node is ICPUHubTreeNode)
                            {
                                ICPUHubTreeNode hub = node as ICPUHubTreeNode;
                                hub?.RefreshCPU();
                            }

                        }
                    }));



                })).Start();

                __exitDeleteButton_Click:;
                ShieldEvent = false;
            }

            log.Debug("删除完成");
        }
        void EditButton_Click(object sender, EventArgs e)
        {
            ShowEditPage();
        }
        //-----------------------------------------------------
    }
}
