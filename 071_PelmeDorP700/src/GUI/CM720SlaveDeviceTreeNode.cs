/*
 * Shows one CM720 slave device as a tree node whose Tag holds the device JSON. RenderUI closes and
 * removes the existing child nodes. It then fetches the DP configuration by the device id and,
 * from that configuration's id, the DP device list, adding one DP device node per entry. A click
 * shows the shared device panel in the right-hand explorer. The context menu built in the
 * constructor opens the update form or deletes the device on a worker thread, and both actions
 * re-render the parent hub node afterwards. CloseUI drops the injected services and closes the
 * panel and every child node.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Windows.Forms;
using PelmeDor.Common.GUI;
using TorvoLin.Common.TATK;
using PelmeDor.P700;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// CM720从站设备树节点
    /// </summary>
    [AppUI(Name = "CM720SlaveDeviceTreeNode", Type = typeof(CM720SlaveDeviceTreeNode))]
    public class CM720SlaveDeviceTreeNode : PelmeDor.TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;
        [AppResource]
        public IAppSession AppSession;
        [AppResource("DPDevicePageControl")]
        public DPDevicePageControl DevicePanel;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 左键点击
        /// </summary>
        public override void OnClick()
        {
            // The explorer is looked up from the session on each click; if the lookup gives null,
            // the click does nothing.
            PelmeDor.BaseTRExplorer rightArea = AppSession.GetAppBean("BaseTRExplorer").GetValue<PelmeDor.BaseTRExplorer>();
            if (rightArea != null)
            {
                // The panel gets this node itself as Tag, not the JSON token.
                DevicePanel.Tag = this;
                DevicePanel.RenderUI();
                rightArea.ShowControl(DevicePanel);
            }
        }

        /// <summary>
        /// 显示当前IO模块的设备列表
        /// </summary>
        public void RenderUI()
        {
            //①先清除现有子界面节点
            if (Nodes != null && Nodes.Count > 0)
            {
                // Children are closed before Nodes.Clear so that each one releases its services
                // and its own children; nodes that are not IAppUI are only removed.
                foreach (TreeNode childNode in Nodes)
                {
                    if (childNode is IAppUI)
                    {
                        IAppUI appUi = childNode as IAppUI;
                        if (appUi != null)
                        {
                            appUi.CloseUI();
                        }
                    }
                }
            }
            Nodes.Clear();
            //②再获取当前IO模块的设备列表，并依次显示
            JToken tagJToken = this.Tag as JToken;
            if (tagJToken != null)
            {
                // Id is the parent key for the DP configuration lookup; Name becomes the node
                // text.
                string cm720SlaveDeviceId = tagJToken.Value<string>("Id");
                string cm720SlaveDeviceName = tagJToken.Value<string>("Name");
                this.Text = cm720SlaveDeviceName;
                log.Debug("调用数据库模块获取DP配置");
                JToken configJToken = null;
                // The two requests run in order because the configuration's Id is the key for the
                // device list. If the Success callback has not set configJToken by the time
                // Request returns, no children are added.
                ServerClient.CreateRequest("/DP/GetConfigByParentId", cm720SlaveDeviceId)
                    .Success(delegate (object configObject)
                    {
                        log.Debug("数据库模块成功获取DP配置");
                        configJToken = configObject as JToken;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "数据库模块未能成功获取DP配置");
                    }).Request();
                if (configJToken != null)
                {
                    string configId = configJToken.Value<string>("Id");
                    log.Debug("调用数据库模块获取DP设备列表");
                    JArray dpDeviceJArray = null;
                    ServerClient.CreateRequest("/DP/GetDeviceList", configId)
                        .Success(delegate (object deviceListObject)
                        {
                            log.Debug("数据库模块成功获取DP设备列表");
                            dpDeviceJArray = deviceListObject as JArray;
                        })
                        .Error(delegate (Exception ex)
                        {
                            log.Error(ex, "数据库模块未能成功获取DP设备列表");
                        })
                        .Request();
                    // A missing or empty list leaves the node with no children, because the old
                    // ones were already cleared above.
                    if (dpDeviceJArray != null && dpDeviceJArray.Count > 0)
                    {
                        foreach (JToken childJToken in dpDeviceJArray)
                        {
                            // A fresh node is taken from the session for each device so that every
                            // child carries its own Tag; each is rendered before it is added.
                            PelmeDor.Common.GUI.DPDeviceTreeNode dpDeviceTreeNode = AppSession.GetAppBean("DPDeviceTreeNode").GetValue<PelmeDor.Common.GUI.DPDeviceTreeNode>();
                            dpDeviceTreeNode.Tag = childJToken;
                            dpDeviceTreeNode.RenderUI();
                            Nodes.Add(dpDeviceTreeNode);
                        }
                    }
                }
            }
            else
            {
                // Without a token the node keeps the constructor's default caption and gets no
                // children.
                this.Text = "Slave Device";
            }
        }

        /// <summary>
        /// 关闭自身以及全部的子界面
        /// </summary>
        public void CloseUI()
        {
            // After this runs, the node must not be rendered, edited or deleted again, because
            // those paths use these fields.
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;

            // The field is set to null after closing, so a second CloseUI call does not close the
            // panel again.
            if (DevicePanel != null)
            {
                DevicePanel.CloseUI();
                DevicePanel = null;
            }

            if (Nodes != null && Nodes.Count > 0)
            {
                foreach (TreeNode childNode in Nodes)
                {
                    if (childNode is IAppUI)
                    {
                        IAppUI appUi = childNode as IAppUI;
                        if (appUi != null)
                        {
                            appUi.CloseUI();
                        }
                    }
                }
            }
        }
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public CM720SlaveDeviceTreeNode()
        {
            // The static TATKConfiguration helper translates the menu texts because the injected
            // LanguageHelper field is still null while the constructor runs.
            string editMsg = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Edit}");
            string deleteMsg = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Delete}");
            this.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            ToolStripMenuItem editMenuItem = new ToolStripMenuItem();
            editMenuItem.Text = editMsg;
            editMenuItem.Image = P700CPUResource.Machine;
            editMenuItem.Click += new System.EventHandler(this.EditButton_Click);
            ToolStripMenuItem deleteMenuItem = new ToolStripMenuItem();
            deleteMenuItem.Text = deleteMsg;
            deleteMenuItem.Image = P700CPUResource.Delete;
            deleteMenuItem.Click += new System.EventHandler(this.DeleteButton_Click);
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            editMenuItem,
            deleteMenuItem});
            // All four image keys name the same entry, so the icon stays the same whether the node
            // is expanded, collapsed or selected.
            this.IsFolder = false;
            this.ExpandImageKey = "SlaveDevice";
            this.CollapseImageKey = "SlaveDevice";
            this.ImageKey = "SlaveDevice";
            this.SelectedImageKey = "SlaveDevice";
            this.Text = "Slave Device";
        }

        /// <summary>
        /// Does the same as the edit menu item but does not refresh the parent afterwards. The form
        /// is shown modally, owned by the top of the GUI stack.
        /// </summary>
        public void Edit()
        {
            JToken childJToken = this.Tag as JToken;
            if (childJToken != null)
            {
                UpdateCM720SlaveDevicePageForm updateForm = AppSession.GetAppBean("UpdateCM720SlaveDevicePageForm").GetValue<UpdateCM720SlaveDevicePageForm>();
                updateForm.Tag = childJToken;
                updateForm.ShowDialog(this.GUIStack.Peek());
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            log.Debug("删除从站设备...");
            JToken slaveDeviceJToken = this.Tag as JToken;
            if (slaveDeviceJToken != null)
            {
                //检查是否全局变量表工程单是否都是关闭状态，防止删错东西。
                bool canBeDelete = false;
                // The global table check runs before anything is deleted. A true result stops the
                // delete and shows the prompt; if the request errors, the flag stays false and the
                // delete goes ahead.
                log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                ServerClient.CreateRequest("/Global2/BeforeDeleteGroupJudge", null)
                    .Success(delegate (object result)
                {
                    canBeDelete = (bool)result;
                    log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                })
                .Request();
                if (canBeDelete == true)
                {
                    MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后进行删除操作");
                    return;
                }
                // The id is read on the UI thread before the worker starts.
                string deviceId = slaveDeviceJToken.Value<string>("Id");
                log.Debug("调用异步任务模块删除从站设备");
                // The delete runs on a worker thread. Afterwards the parent hub is re-rendered on
                // the UI thread through the root GUI's Invoke whether the delete succeeded or
                // failed, so the tree reloads in both cases.
                new System.Threading.Thread(delegate ()
                {
                    ServerClient.CreateRequest("/Actuator/Slave/CM720/DeleteDevice", deviceId)
                    .Success(delegate (object _)
                    {
                        log.Debug("异步任务模块成功删除从站设备");
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "异步任务模块未能成功删除从站设备");
                    })
                    .Request();
                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
                    {
                        // BeginUpdate and EndUpdate bracket the hub's rebuild, so the tree
                        // repaints once instead of once per node. If the parent is not a
                        // SlaveDeviceHubTreeNode, nothing is refreshed.
                        SlaveDeviceHubTreeNode gui = this.Parent as SlaveDeviceHubTreeNode;
                        if (gui != null)
                        {
                            gui.TreeView.BeginUpdate();
                            gui.RenderUI();
                            gui.Expand();
                            gui.TreeView.EndUpdate();
                        }
                    }));
                })
                { }.Start();
            }
            // Runs as soon as the worker thread has started, before the delete request has
            // finished.
            log.Debug("删除完成");
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            JToken slaveDeviceJToken = this.Tag as JToken;
            if (slaveDeviceJToken != null)
            {
                UpdateCM720SlaveDevicePageForm updateForm = AppSession.GetAppBean("UpdateCM720SlaveDevicePageForm").GetValue<UpdateCM720SlaveDevicePageForm>();
                updateForm.Tag = slaveDeviceJToken;
                // ShowDialog blocks until the update form closes, so the parent hub rebuilds its
                // children only after the edit is finished.
                updateForm.ShowDialog(this.GUIStack.Peek());
                SlaveDeviceHubTreeNode gui = this.Parent as SlaveDeviceHubTreeNode;
                gui.TreeView.BeginUpdate();
                gui.RenderUI();
                gui.TreeView.EndUpdate();
            }
        }
    }
}
