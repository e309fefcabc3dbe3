/*
 * Acts as an abstract tree node for one location, whose Tag carries "Id", "Brand" and
 * "DeviceType". Clicking it loads the shared device list page for that location and shows it in
 * the explorer. FlushDeviceList rebuilds the child nodes from "/PLC/GetDeviceList" and creates a
 * Siemens or Mitsubishi device node per entry. The Add menu item opens AddPLCDevicePageForm
 * modally, then refreshes the list. lastDeviceCount, set by FlushDeviceList and read by
 * BeforeShowCMS, keeps the Add item disabled once PLCConstantClass.MAX_DEVICE devices exist.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    public abstract class PLCDeviceHubTreeNode
        : TRTreeNode, Mimevan.Tools.UI.Local.IAppUI, Mimevan.Tools.UI.Local.IAppUIRender, Mimevan.Tools.UI.Local.IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("PLCDeviceListBrowsePageControl")]
        public PLCDeviceListBrowsePageControl PageControl;

        /// <summary>
        /// Created in the constructor; FlushDeviceList and BeforeShowCMS switch its Enabled state.
        /// </summary>
        protected ToolStripMenuItem AddDeviceButton;//添加设备的按钮指针

        /// <summary>
        /// Set only when FlushDeviceList receives a non-empty list; when it receives nothing, the
        /// value from the previous refresh is kept.
        /// </summary>
        private int lastDeviceCount;

        public virtual void RenderUI()
        {

        }

        public virtual void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            GUIStack = null;
        }

        public override void OnClick()
        {
            // The page control reads the location from Tag, so Tag is assigned before RenderUI
            // runs its fetch.
            JToken treeTag = this.Tag as JToken;
            if (null != treeTag)
            {
                PageControl.Tag = treeTag;
                PageControl.RenderUI();

                BaseTRExplorer explorerControl = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                if (null != explorerControl)
                {
                    explorerControl.ShowControl(PageControl);
                }
            }
        }

        public override void BeforeShowCMS()
        {
            JToken treeTag = this.Tag as JToken;
            if (null != treeTag)
            {
                string brandString = treeTag.Value<string>("Brand");
                string deviceType = treeTag.Value<string>("DeviceType");
                // Adding is allowed only when both Brand and DeviceType are non-empty and the last
                // known count is below MAX_DEVICE; for example, with a count equal to MAX_DEVICE
                // the item is disabled even when both strings are set.
                AddDeviceButton.Enabled = (null != brandString && brandString.Length > 0 && null != deviceType && deviceType.Length > 0) && lastDeviceCount < PLCConstantClass.MAX_DEVICE;
            }
        }

        public virtual void FlushDeviceList()
        {
            // Each child device node is closed before Clear so it releases its injected
            // references; nodes of other types are removed without closing.
            foreach (TreeNode treeNode in Nodes)
            {
                PLCDeviceTreeNode deviceNode = treeNode as PLCDeviceTreeNode;
                if (null != deviceNode)
                {
                    deviceNode.CloseUI();
                }
            }
            Nodes.Clear();

            JToken treeTag = this.Tag as JToken;
            if (null != treeTag)
            {
                string brandString = treeTag.Value<string>("Brand");
                string deviceType = treeTag.Value<string>("DeviceType");
                if (null != brandString && brandString.Length > 0 && null != deviceType && deviceType.Length > 0)
                {
                    string locationId = treeTag.Value<string>("Id");
                    log.Debug("调用数据库模块获取PLC设备列表");
                    JArray deviceJArray = null;
                    // The location's "Id" is sent as the parent id; deviceJArray is read only
                    // after Request returns, so if Success has not run by then, no children are
                    // added.
                    ServerClient.CreateRequest("/PLC/GetDeviceList", locationId)
                        .Success((deviceListObject) =>
                        {
                            log.Debug("数据库模块成功获取PLC设备列表");
                            deviceJArray = deviceListObject as JArray;
                        }).Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取PLC设备列表");
                        })
                        .Request();

                    if (null != deviceJArray && deviceJArray.Count > 0)
                    {
                        foreach (JToken deviceJToken in deviceJArray)
                        {
                            // Brand matching is exact and case-sensitive; a device under any other
                            // brand gets no node but still counts toward deviceCount.
                            if (brandString == "Siemens")
                            {
                                SiemensPLCDeviceTreeNode siemensPLCHubTreeNode = AppSession.GetAppBean("SiemensPLCDeviceTreeNode").GetValue<SiemensPLCDeviceTreeNode>();
                                siemensPLCHubTreeNode.Tag = deviceJToken;
                                siemensPLCHubTreeNode.RenderUI();
                                Nodes.Add(siemensPLCHubTreeNode);
                            }
                            else if (brandString == "Mitsubishi")
                            {
                                MitsubishiPLCDeviceTreeNode mitsubishiPLCHubTreeNode = AppSession.GetAppBean("MitsubishiPLCDeviceTreeNode").GetValue<MitsubishiPLCDeviceTreeNode>();
                                mitsubishiPLCHubTreeNode.Tag = deviceJToken;
                                mitsubishiPLCHubTreeNode.RenderUI();
                                Nodes.Add(mitsubishiPLCHubTreeNode);
                            }
                            else
                            { }
                        }
                        // Counts array entries, not added nodes; for example, five devices under
                        // an unmatched brand give no children but still a count of five.
                        int deviceCount = deviceJArray.Count;
                        lastDeviceCount = deviceCount;
                        if (deviceCount >= PLCConstantClass.MAX_DEVICE)
                        {
                            AddDeviceButton.Enabled = false;
                        }
                        else
                        {
                            AddDeviceButton.Enabled = true;
                        }
                    }
                }
            }
        }

        public PLCDeviceHubTreeNode()
        {
            // Uses the static TATKConfiguration helper because the constructor cannot rely on the
            // injected fields.
            string addDeviceTip = TATKConfiguration.LanguageHelper.Translate("${PLC.GUI.AddDevice}");

            this.ContextMenuStrip = new ContextMenuStrip();

            AddDeviceButton = new ToolStripMenuItem();
            AddDeviceButton.Text = addDeviceTip;
            AddDeviceButton.Click += AddDeviceButton_Click;
        }

        private void AddDeviceButton_Click(object sender, EventArgs e)
        {
            JToken locationJToken = this.Tag as JToken;
            if (null != locationJToken)
            {
                string locationId = locationJToken.Value<string>("Id");
                string brandString = locationJToken.Value<string>("Brand");
                string deviceType = locationJToken.Value<string>("DeviceType");

                // The new token carries ParentId (this location's Id), Brand and DeviceType, so
                // the add dialog knows where the device belongs.
                JToken deviceJToken = new JObject();
                deviceJToken["ParentId"] = locationId;
                deviceJToken["Brand"] = brandString;//Set the Brand to the device.
                deviceJToken["DeviceType"] = deviceType;
                AddPLCDevicePageForm addPLCDevicePage = AppSession.GetAppBean("AddPLCDevicePageForm").GetValue<AddPLCDevicePageForm>();
                addPLCDevicePage.Tag = deviceJToken;
                // ShowDialog blocks until the dialog closes; the list is then reloaded and
                // expanded whether the add succeeded, failed or was cancelled.
                addPLCDevicePage.ShowDialog(GUIStack.Peek());

                FlushDeviceList();
                Expand();
            }
        }

    }
}
