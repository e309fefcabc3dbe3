/*
 * Shows one slave device as a tree node whose children are its expansion modules, with a context
 * menu to edit the device, auto-configure it, add modules or delete it. The device's JToken sits
 * in Tag. RenderUI names the node from that JToken, and FlushModuleList rebuilds the children from
 * the group list that ServerClient returns. Each menu action opens a form or sends a request, then
 * refreshes this node or the parent SlaveDeviceHubTreeNode. Auto-configure and delete send their
 * main request on a worker thread, then return to the UI thread through GUIStack.RootGUI.Invoke
 * before touching the tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Mimevan.Tools.UI.Local;

using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;

using Mimevan.Tools.CSS.Local;
using TorvoLin.Common.TATK;

using NLog;
using TorvoLin;
using System.Threading;


namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "CI710SlaveDeviceTreeNode", Type = typeof(CI710SlaveDeviceTreeNode))]
    public class CI710SlaveDeviceTreeNode : ChannelGroupHubTreeNode, IAppUI
    {
        /// <summary>
        /// Session used to look up named beans: child module nodes, the edit and add forms, and the
        /// BaseTRExplorer that hosts the page.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Shared page control shown on click; it learns which node to display through its Tag.
        /// </summary>
        [AppResource("ChannelGroupPageControl")]
        public ChannelGroupPageControl PageControl;

        /// <summary>
        /// Peek() supplies the owner window for every modal dialog, and RootGUI is the control used
        /// to marshal tree updates back to the UI thread.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;


        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// 添加模块
        /// </summary>
        private ToolStripMenuItem AddModuleButton;

        /// <summary>
        /// Builds the context menu once, with its captions translated. Only the add-module item is
        /// kept in a field, because FlushModuleList enables or disables it as the module count
        /// changes.
        /// </summary>
        public CI710SlaveDeviceTreeNode()
        {
            string editButtonText = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Edit}");
            string autoSearchButtonText = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.AutoConfig}");
            string addModuleButtonText = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.AddIO}");
            string deleteButtonText = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Delete}");

            this.ContextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem EditButton = new ToolStripMenuItem();
            EditButton.Text = editButtonText;
            EditButton.Image = P700CPUResource.Machine;
            EditButton.Click += this.EditButton_Click;

            ToolStripMenuItem AutoConfigButton = new ToolStripMenuItem();
            AutoConfigButton.Text = autoSearchButtonText;
            AutoConfigButton.Image = P700CPUResource.Add;
            AutoConfigButton.Click += this.AutoConfigButton_Click;

            AddModuleButton = new ToolStripMenuItem();
            AddModuleButton.Text = addModuleButtonText;
            AddModuleButton.Image = P700CPUResource.Add;
            AddModuleButton.Click += this.AddModuleButton_Click;

            ToolStripMenuItem DeleteButton = new ToolStripMenuItem();
            DeleteButton.Text = deleteButtonText;
            DeleteButton.Image = P700CPUResource.Delete;
            DeleteButton.Click += this.DeleteButton_Click;

            // Menu order is Edit, AutoConfig, AddIO, Delete.
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { EditButton, AutoConfigButton, AddModuleButton, DeleteButton });
        }

        #region IAppUI

        public override void OnClick()
        {
            // Points the page at this node before rendering, so RenderUI on the page reads this
            // device's data.
            this.PageControl.Tag = this;

            this.PageControl.RenderUI();

            // If the session has no explorer bean, the page is rendered but not shown.
            var explorer = AppSession.GetAppBean("BaseTRExplorer").GetValue<BaseTRExplorer>();
            if(explorer != null)
            {
                explorer.ShowControl(this.PageControl);
            }
        }

        public void RenderUI()
        {
            // The Tag is expected to be the device JToken; without it the node gets a fixed
            // caption and no children are loaded.
            JToken info = this.Tag as JToken;
            //把参数传递进来
            if (info != null)
            {
                string name = info.Value<string>("Name");
                this.Text = name;

                this.FlushModuleList();
            }
            else
            {
                this.Text = "Slave Device";
            }
        }

        /// <summary>
        /// Releases references and closes the page control and every child that implements IAppUI.
        /// The child nodes themselves are left in Nodes.
        /// </summary>
        public void CloseUI()
        {
            this.AppSession = null;
            this.ServerClient = null;
            this.GUIStack = null;

            if (this.PageControl != null)
            {
                this.PageControl.CloseUI();
                this.PageControl = null;
            }

            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                foreach (TreeNode node in this.Nodes)
                {
                    if (node is IAppUI)
                    {
                        IAppUI appNode = node as IAppUI;
                        if (appNode != null)
                        {
                            appNode.CloseUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Child nodes are closed before Nodes.Clear so each releases its own resources; then one
        /// ChannelGroupTreeNode is built per group the server returns for this device's Id.
        /// </summary>
        public override void FlushModuleList()
        {
            log.Debug("刷新扩展模块列表...");

            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                foreach (TreeNode node in this.Nodes)
                {
                    if (node is IAppUI)
                    {
                        IAppUI appNode = node as IAppUI;
                        if (appNode != null)
                        {
                            appNode.CloseUI();
                        }
                    }
                }
            }

            this.Nodes.Clear();

            JToken deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                // The device Id is the key sent to the group-list request.
                string deviceId = deviceJToken.Value<string>("Id");

                #region 调用数据库模块获取扩展模块列表
                log.Debug("调用数据库模块获取扩展模块列表");

                JArray moduleJArray = null;
                // moduleJArray is read as soon as Request() returns. If Success has not set it, or
                // the request fails and only logs, the node ends up with no children.
                this.ServerClient.CreateRequest("/ChannelGroupView/GetGroupList", deviceId)
                    .Success((object moduleListObject) =>
                    {
                        log.Debug("数据库模块成功获取扩展模块列表");

                        moduleJArray = moduleListObject as JArray;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取扩展模块列表");
                    })
                    .Request();
                #endregion

                // The add-module item is disabled at 15 or more groups and enabled otherwise,
                // including when the list is empty or could not be fetched. For example, 14 groups
                // leave it enabled and 15 disable it.
                if(moduleJArray != null && moduleJArray.Count > 0)
                {
                    foreach (JToken item in moduleJArray)
                    {
                        // Each child comes from a fresh bean lookup and takes the group JToken as
                        // its Tag before RenderUI, so it can render its own caption.
                        ChannelGroupTreeNode childNode = this.AppSession.GetAppBean("ChannelGroupTreeNode").GetValue<ChannelGroupTreeNode>();
                        childNode.Tag = item;
                        childNode.RenderUI();

                        this.Nodes.Add(childNode);
                    }

                    //组态添加模块时已经进行了判断，各个模块添加的业务模块已经判断了，所以这里按照正确的操作就需要经过不同模组添加模块才可以达到最大16，这里进行统一的最大15个
                    if(moduleJArray.Count >= 15)
                    {
                        this.AddModuleButton.Enabled = false;
                    }
                    else
                    {
                        this.AddModuleButton.Enabled = true;
                    }
                }
                else
                {
                    this.AddModuleButton.Enabled = true;
                }
            }

            log.Debug("刷新完成");
        }

        #endregion

        /// <summary>
        /// Opens the edit form modally for this device. Unlike EditButton_Click, it does not
        /// refresh the parent afterwards.
        /// </summary>
        public void Edit()
        {
            JToken deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                UpdateCI710SlaveDevicePageForm form = this.AppSession.GetAppBean("UpdateCI710SlaveDevicePageForm").GetValue<UpdateCI710SlaveDevicePageForm>();
                form.Tag = deviceJToken;
                form.ShowDialog(this.GUIStack.Peek());
            }
        }

        /// <summary>
        /// 添加模块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddModuleButton_Click(Object sender, EventArgs e)
        {
            JToken deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                AddChannelGroupPageForm form = this.AppSession.GetAppBean("AddChannelGroupPageForm").GetValue<AddChannelGroupPageForm>();
                form.Tag = deviceJToken;

                // The add form is shown again after each Yes result, so several modules can be
                // added in a row. Any other result ends the loop.
                while (form.ShowDialog(this.GUIStack.Peek()) == DialogResult.Yes)
                {
                    this.TreeView.BeginUpdate();
                    this.FlushModuleList();
                    this.Expand();
                    this.TreeView.EndUpdate();

                    // Re-renders the shared page so it reflects the new module list.
                    this.OnClick();

                    // The loop stops at the same 15-node limit that FlushModuleList uses. With 14
                    // nodes, one more addition reaches 15 and the dialog is not reopened.
                    if (this.Nodes.Count >= 15)
                    {
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// 删除模块组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteButton_Click(Object sender, EventArgs e)
        {
            log.Debug("删除从站设备...");

            JToken deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                #region 调用全局变量管理模块判断是否关闭了所有的全局变量表工程单
                // A true result means a global variable table is still open, so deletion is
                // refused. If the check fails, JudgeResult stays false and deletion goes ahead.
                bool JudgeResult = false;
                log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                this.ServerClient.CreateRequest("/Global2/BeforeDeleteGroupJudge", null)
                       .Success((object result) =>
                       {
                           JudgeResult = (bool)result;
                           log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");
                       })
                       .Error((Exception ex) =>
                       {
                           log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                       })
                       .Request();
                #endregion

                if (JudgeResult)
                {
                    MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后进行删除操作");
                    return;
                }

                // The delete request runs off the UI thread so the window stays responsive; the
                // method logs completion right after starting the thread.
                Thread thread = new Thread(() =>
                {
                    string slaveDeviceId = deviceJToken.Value<string>("Id");

                    #region 调用异步任务模块删除从站设备
                    log.Debug("调用异步任务模块删除从站设备");
                    this.ServerClient.CreateRequest("/Actuator/Slave/CI710/DeleteDevice", slaveDeviceId)
                        .Success((object _) =>
                        {
                            log.Debug("异步任务模块成功删除从站设备");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "异步任务模块未能成功删除从站设备");
                        })
                        .Request();
                    #endregion

                    // Tree nodes may only be changed on the UI thread, so the parent refresh is
                    // marshalled through RootGUI.Invoke, which blocks the worker until it
                    // finishes.
                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        // The parent hub re-renders its own children, which drops this node once
                        // the device is gone.
                        SlaveDeviceHubTreeNode parentNode = this.Parent as SlaveDeviceHubTreeNode;
                        if (parentNode != null)
                        {
                            parentNode.TreeView.BeginUpdate();
                            parentNode.RenderUI();
                            parentNode.Expand();
                            parentNode.TreeView.EndUpdate();
                        }
                    }));
                });
                thread.Start();
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 自动组态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoConfigButton_Click(Object sender, EventArgs e)
        {
            log.Debug("自动组态...");

            JToken deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                string deviceId = deviceJToken.Value<string>("Id");


                #region 获取当前的的扩展模块列表
                log.Debug("获取当前的的扩展模块列表");


                JArray moduleJArray = null;
                // Fetches the current group list only to decide whether the open-tables check is
                // needed.
                this.ServerClient.CreateRequest("/ChannelGroup/GetGroupList", deviceId)
                    .Success((object moduleListObject) =>
                    {
                        moduleJArray = moduleListObject as JArray;
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法获取扩展模块列表", ex);
                    })
                    .Request();
                #endregion


                //自动组态操作时如果全局变量未关闭，则对扩展模块的更改会影响全局变量工程单里的通道个数，则关闭全局变量工程单
                if (moduleJArray != null && moduleJArray.Count > 0)
                {
                    //需要进行  判断是否关闭所有的全局变量工程单这个操作.
                    bool JudgeResult = false;
                    // The open-tables check runs only when the device already has modules, since
                    // only then can auto-configuration change channels in those tables.
                    log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                    this.ServerClient.CreateRequest("/Global2/BeforeDeleteGroupJudge", null)
                         .Success((object result) =>
                         {
                             JudgeResult = (bool)result;
                             log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");
                         })
                         .Error((Exception ex) =>
                         {
                             log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                         })
                         .Request();

                    if (JudgeResult)
                    {
                        System.Windows.Forms.MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后重试自动组态操作");
                        return;
                    }
                }

                // The remote module scan runs on a worker thread, and this node's children are
                // rebuilt on the UI thread afterwards.
                Thread thread = new Thread(() =>
                {
                    #region 调用远程任务模块获取扩展模块列表
                    log.Debug("调用远程任务模块获取扩展模块列表");

                    // The request takes an object with a DeviceId property rather than the bare Id
                    // string that the other requests use.
                    JToken param = new JObject();
                    param["DeviceId"] = deviceId;
                    this.ServerClient.CreateRequest("/Remote/Slave/CI710/ChannelGroup/GetModuleList", param)
                    .Success((object _) =>
                    {
                        log.Debug("远程任务模块成功获取扩展模块列表");

                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "远程任务模块未能成功获取扩展模块列表");
                    })
                    .Request();
                    #endregion

                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        this.TreeView.BeginUpdate();
                        this.FlushModuleList();
                        this.Expand();
                        this.TreeView.EndUpdate();
                    }));
                });
                thread.Start();
            }

            log.Debug("组态完成");
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditButton_Click(Object sender, EventArgs e)
        {
            JToken deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                // After the modal edit dialog closes, the parent hub is re-rendered so a changed
                // device name shows in the tree.
                UpdateCI710SlaveDevicePageForm form = this.AppSession.GetAppBean("UpdateCI710SlaveDevicePageForm").GetValue<UpdateCI710SlaveDevicePageForm>();
                form.Tag = deviceJToken;
                form.ShowDialog(this.GUIStack.Peek());

                SlaveDeviceHubTreeNode parentNode = this.Parent as SlaveDeviceHubTreeNode;
                parentNode.TreeView.BeginUpdate();
                parentNode.RenderUI();
                parentNode.TreeView.EndUpdate();
            }
        }

       
    }
}
