/*
 * Base tree node for a group of devices that share a Brand and DeviceType, identified by the Id in
 * its Tag. FlushDeviceList fetches the group's devices from the server and rebuilds the child
 * nodes from app beans chosen by brand. It also records the count that BeforeShowCMS later uses to
 * keep the add menu item disabled once the group reaches PLCConstantClass.MAX_DEVICE. The add item
 * opens P500AddPLCDevicePageForm modally and refreshes the list when it closes, and device nodes
 * call FlushDeviceList on their parent after a delete.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common;
using System;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.GUI
{
    public abstract class P500PLCDeviceHubTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("P500PLCDeviceListBrowsePageControl")]
        public P500PLCDeviceListBrowsePageControl PageControl;

        protected ToolStripMenuItem AddDeviceButton;

        /// <summary>
        /// Device count from the most recent FlushDeviceList that returned a non-empty list; it
        /// starts at 0 and is not changed when a later list comes back empty or the request fails.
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
        /// <summary>
        /// The same page control instance is re-tagged and re-rendered for whichever hub is
        /// clicked, then shown in the explorer bean named TRExplorer if one resolves.
        /// </summary>
        public override void OnClick()
        {
            JToken args = Tag as JToken;
            if(args != null)
            {
                PageControl.Tag = args;
                PageControl.RenderUI();
                BaseTRExplorer trExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                if(trExplorer != null)
                {
                    trExplorer.ShowControl(PageControl);
                }
            }
        }

        public override void BeforeShowCMS()
        {
            JToken args = Tag as JToken;
            if(args != null)
            {
                string Brand = args.Value<string>("Brand");
                string DeviceType = args.Value<string>("DeviceType");
                // The device count from the last FlushDeviceList keeps a full group's add item
                // disabled.
                AddDeviceButton.Enabled = !string.IsNullOrEmpty(Brand) && !string.IsNullOrEmpty(DeviceType) && lastDeviceCount < PLCConstantClass.MAX_DEVICE;
            }
        }

        public virtual void FlushDeviceList()
        {
            // Each old child device node releases its injected resources before being dropped;
            // other kinds of child nodes are removed without that call.
            foreach(TreeNode childNode in Nodes)
            {
                P500PLCDeviceTreeNode p500PlcDeviceTreeNode = childNode as P500PLCDeviceTreeNode;
                if(p500PlcDeviceTreeNode != null)
                {
                    p500PlcDeviceTreeNode.CloseUI();
                }
            }
            Nodes.Clear();
            JToken args = Tag as JToken;
            if(args != null)
            {
                string Brand = args.Value<string>("Brand");
                // Returning here, after Nodes.Clear, leaves the hub with no children and leaves
                // lastDeviceCount and the add item as they were.
                if (string.IsNullOrWhiteSpace(Brand))
                {
                    return;
                }

                string DeviceType = args.Value<string>("DeviceType");
                if (string.IsNullOrWhiteSpace(DeviceType))
                {
                    return;
                }

                // Id is sent as-is to the list query and is null when Tag has no Id.
                string Id = args.Value<string>("Id");

                // Both list queries report back only through this local, which stays null when the
                // request fails or the answer is not a JArray.
                JArray deviceJArray = null;
                // Modbus groups are read through a view query by parent id, all other brands
                // through the PLC list query; a failure in either is only logged.
                if(Brand == "Modbus")
                {
                    log.Debug("调用数据库模块获取ModbusRTU设备列表");
                    ServerClient.CreateRequest("/View/ModbusRTU/GetDeviceListByParentId", Id)
                        .Success(deviceListObject =>
                        {
                            log.Debug("数据库模块成功获取ModbusRTU设备列表");
                            deviceJArray = deviceListObject as JArray;
                        })
                        .Error(ex => 
                        {
                            log.Error(ex, "数据库模块未能成功获取ModbusRTU设备列表");
                        })
                        .Request();
                }
                else
                {
                    log.Debug("调用数据库模块获取PLC设备列表");
                    ServerClient.CreateRequest("/PLC/GetDeviceList", Id)
                        .Success(deviceListObject =>
                        {
                            log.Debug("数据库模块成功获取PLC设备列表");
                            deviceJArray = deviceListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取PLC设备列表");
                        })
                        .Request();
                }

                
                if (deviceJArray != null && deviceJArray.Count > 0)
                {
                    
                        // Each entry becomes a node of the bean named for the brand, tagged with
                        // that entry and rendered so its text shows the device Name. A brand
                        // matching none of the three branches adds no child, though its entries
                        // still count toward deviceCount.
                        foreach (JToken jToken in deviceJArray)
                        {
                            if (Brand == "Siemens")
                            {
                                P500SiemensPLCDeviceTreeNode p500SiemensPLCDeviceTreeNode =
                                    AppSession.GetAppBean("P500SiemensPLCDeviceTreeNode").GetValue<P500SiemensPLCDeviceTreeNode>();
                                p500SiemensPLCDeviceTreeNode.Tag = jToken;
                                p500SiemensPLCDeviceTreeNode.RenderUI();
                                Nodes.Add(p500SiemensPLCDeviceTreeNode);
                            }
                            else if (Brand == "Mitsubishi")
                            {
                                P500MitsubishiPLCDeviceTreeNode p500MitsubishiPLCDeviceTreeNode =
                                    AppSession.GetAppBean("P500MitsubishiPLCDeviceTreeNode").GetValue<P500MitsubishiPLCDeviceTreeNode>();
                                p500MitsubishiPLCDeviceTreeNode.Tag = jToken;
                                p500MitsubishiPLCDeviceTreeNode.RenderUI();
                                Nodes.Add(p500MitsubishiPLCDeviceTreeNode);
                            }
                            else if (Brand == "Modbus")
                            {
                                ModBusRTUSlaveDeviceTreeNode p500MitsubishiPLCDeviceTreeNode =
                                    AppSession.GetAppBean("ModBusRTUSlaveDeviceTreeNode").GetValue<ModBusRTUSlaveDeviceTreeNode>();
                                p500MitsubishiPLCDeviceTreeNode.Tag = jToken;
                                p500MitsubishiPLCDeviceTreeNode.RenderUI();
                                Nodes.Add(p500MitsubishiPLCDeviceTreeNode);
                            }
                        }
                        // Counted from the returned array, not from the children added. If
                        // MAX_DEVICE were 4, four returned devices would disable the add item and
                        // three would enable it.
                        var deviceCount = deviceJArray.Count;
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


        /// <summary>
        /// Menu texts come from the static TATKConfiguration.LanguageHelper rather than an injected
        /// helper.
        /// </summary>
        public P500PLCDeviceHubTreeNode()
        {
            string AddDevice = TATKConfiguration.LanguageHelper.Translate("${PLC.GUI.AddDevice}");

            ContextMenuStrip = new ContextMenuStrip();
            
            AddDeviceButton = new ToolStripMenuItem();
            AddDeviceButton.Text = AddDevice;
            AddDeviceButton.Click += AddDeviceButton_Click;
        }

        private void AddDeviceButton_Click(object sender, EventArgs e)
        {
            // The new device's args carry the hub's Id as ParentId plus its Brand and DeviceType,
            // which the add form uses to pick its entry control.
            JToken parentArgs = Tag as JToken;
            if(parentArgs != null)
            {
                string parentId = parentArgs.Value<string>("Id");
                string Brand = parentArgs.Value<string>("Brand");
                string DeviceType = parentArgs.Value<string>("DeviceType");
                JToken args = new JObject();
                args["ParentId"] = parentId;
                args["Brand"] = Brand;
                args["DeviceType"] = DeviceType;
                P500AddPLCDevicePageForm p500AddPLCDevicePageForm = AppSession.GetAppBean("P500AddPLCDevicePageForm").GetValue<P500AddPLCDevicePageForm>();
                p500AddPLCDevicePageForm.Tag = args;
                // ShowDialog blocks until the add form closes and is owned by the top of the GUI
                // stack, so the list is refreshed and the hub expanded after a successful add and
                // after a cancel alike.
                p500AddPLCDevicePageForm.ShowDialog(GUIStack.Peek());

                FlushDeviceList();

                Expand();


            }
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    }
}
