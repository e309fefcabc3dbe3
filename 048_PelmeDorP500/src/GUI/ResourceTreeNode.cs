/*
 * Tree root for the resource's hardware. RenderUI builds the context menu, starts a device scan on
 * the first network card and then fills the node with the CPU. Each time the menu opens, the add
 * item is refilled from the hardware catalogue. Picking an entry adds that CPU on a worker thread
 * and then rebuilds the children on the UI thread. The add item is enabled only while no CPU
 * exists, and RefreshCPU adds at most one CPU child.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    /// <summary>
    /// The P500 resource's root node: its CPU, and adding one from the hardware catalogue while it has none. As it
    /// loads it starts a background scan of the first network card, whose devices the slaves' add menu offers.
    /// </summary>
    [AppUI(Name = "ResourceTreeNode", Type = typeof(ResourceTreeNode))]
    public class ResourceTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, ICPUHubTreeNode
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource]
        public IAppSession AppSession;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Created in RenderUI and used by BeforeShowCMS and RefreshCPU, so RenderUI must run
        /// before either of them.
        /// </summary>
        private ToolStripMenuItem AddCPUButton;

        public ResourceTreeNode()
        {
            IsFolder = false;
        }

        public void RenderUI()
        {
            Text = LanguageHelper.Translate("${P500.GUI.Resource.DeviceResource}");
            AddCPUButton = new ToolStripMenuItem(LanguageHelper.Translate("${P500.GUI.Button.AddDevice}"));
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add(AddCPUButton);
            // The scan is started before the CPU lookup; when there is no network card it is
            // skipped without an error.
            ScanDevices();
            RefreshCPU();
        }

        private void ScanDevices()
        {
            JArray cards = null;
            ServerClient.CreateRequest("/TATK/NetworkCard/GetCardList").Success(list => cards = list as JArray)
                .Error(ex => log.Error(ex, "远程任务未能成功模块获取网卡列表")).Request();
            // A failed card request leaves cards null, and an empty list gives nothing to scan; in
            // both cases no scan is started.
            if (cards == null || cards.Count == 0)
                return;
            // ShowUI false: no waiting dialog, the list is filled by the time the menu opens.
            var scan = new JObject { ["NetworkCardId"] = cards[0].Value<string>("NetworkCardId"), ["ShowUI"] = false };
            ServerClient.CreateRequest("/Remote/ScanDevice", scan).Error(ex => log.Error(ex, "远程任务模块未能成功扫描设备列表")).Request();
        }

        public override void BeforeShowCMS()
        {
            // Cleared first, so opening the menu again does not stack duplicate entries.
            AddCPUButton.DropDownItems.Clear();
            ServerClient.CreateRequest("/Hardware/CPU/GetCPUList").Success(list =>
            {
                // A null or non-array result gives an empty submenu instead of an exception; each
                // name becomes an item whose click handler reads its text back.
                foreach (string name in (list as JArray)?.ToObject<string[]>() ?? new string[0])
                    AddCPUButton.DropDownItems.Add(name, null, AddCPUButton_Click);
            }).Error(ex => log.Error(ex, "硬件模块未能成功获取控制器设备列表")).Request();
        }

        private void AddCPUButton_Click(object sender, EventArgs e)
        {
            // The item's text is the CPU name, so the label shown is exactly the value sent.
            string name = ((ToolStripItem)sender).Text;
            // Keeps the add request off the UI thread; RefreshCPU then goes back through the root
            // window's Invoke, because it changes tree nodes.
            new System.Threading.Thread(() =>
            {
                ServerClient.CreateRequest("/Actuator/CPU/AddCPUByName", name)
                    .Error(ex => log.Error(ex, "异步任务模块未能成功添加控制器设备")).Request();
                // Runs once the request returns, whether it succeeded or its failure was only
                // logged.
                GUIStack.RootGUI.Invoke(new MethodInvoker(RefreshCPU));
            }).Start();
        }

        public void RefreshCPU()
        {
            // Each child gets its CloseUI call before the list is cleared; CloseUI below does the
            // same.
            foreach (TreeNode node in Nodes)
                (node as IAppUICloser)?.CloseUI();
            Nodes.Clear();
            JToken cpu = null;
            ServerClient.CreateRequest("/CPU/GetCPU").Success(result => cpu = result as JToken)
                .Error(ex => log.Error(ex, "数据库模块未能成功获取控制器设备")).Request();
            // Enabled only when there is no CPU; a failed lookup also leaves cpu null, which
            // enables it.
            AddCPUButton.Enabled = cpu == null;
            if (cpu != null)
            {
                CPUTreeNode cpuNode = AppSession.GetAppBean("CPUTreeNode").GetValue<CPUTreeNode>();
                // Tag is set before RenderUI runs on the child node.
                cpuNode.Tag = cpu;
                cpuNode.RenderUI();
                Nodes.Add(cpuNode);
                Expand();
            }
        }

        public void CloseUI()
        {
            foreach (TreeNode node in Nodes)
                (node as IAppUICloser)?.CloseUI();
            Nodes.Clear();
            // Once these references are cleared, methods that use ServerClient or AppSession can
            // no longer be called.
            AppSession = null;
            ServerClient = null;
        }
    }
}
