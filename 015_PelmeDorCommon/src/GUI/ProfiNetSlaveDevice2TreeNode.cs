/*
 * Builds and handles the tree node for one PROFINET slave device, whose Tag holds the device as a
 * JToken with Id and PNName. RenderUI labels the node, adds an edit/delete context menu and uses
 * the device Id as parent id to fetch the system sub-module hub and the sub-module hub that feed
 * the injected child hub nodes. Clicks are forwarded to the module hub node. Edit fetches the full
 * device, shows the update form modally, then re-reads the view record to refresh Tag, Text and
 * the module hub page. Delete removes the device on a worker thread and asks the parent hub to
 * reload; every handler shares the ShieldEvent flag, so an event arriving mid-operation is
 * dropped.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "ProfiNetSlaveDevice2TreeNode", Type = typeof(ProfiNetSlaveDevice2TreeNode))]
    public class ProfiNetSlaveDevice2TreeNode : TRTreeNode, IAppUI
    {
        #region 属性

        /// <summary>
        /// 日志句柄
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent;
        #endregion

        #region 资源

        /// <summary>
        /// 应用上下文
        /// </summary>
        [AppResource]
        public IAppSession AppSession;
        /// <summary>
        /// 服务器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 语言帮助类
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        /// <summary>
        /// GUI栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// PROFINET接口子模块集线器树节点
        /// </summary>
        [AppResource("ProfiNetInterfaceSubModuleHubTreeNode")]
        public ProfiNetInterfaceSubModuleHubTreeNode InterfaceSubModuleHubNode;
        /// <summary>
        /// PROFINET端口子模块集线器树节点
        /// </summary>
        [AppResource("ProfiNetPortSubModuleHubTreeNode")]
        public ProfiNetPortSubModuleHubTreeNode PortSubModuleHubNode;
        /// <summary>
        /// PROFINET子模块集线器树节点
        /// </summary>
        [AppResource("ProfiNetSubModuleHub2TreeNode")]
        public ProfiNetSubModuleHub2TreeNode SubModuleHubNode;
        /// <summary>
        /// ProfiNet模块集线器树节点
        /// </summary>
        [AppResource("ProfiNetModuleHub2TreeNode")]
        public ProfiNetModuleHub2TreeNode ModuleHubNode;
        #endregion
        #region 公共方法

        /// <summary>
        /// 绘制用户界面
        /// </summary>
        public void RenderUI()
        {
            // The flag stays raised for the whole render and each exit path below clears it again;
            // if one path left it set, every later click, edit and delete on this node would
            // return at once.
            this.ShieldEvent = true;

            // Without a JToken in Tag there is no Id to query, so nothing is built and the node
            // keeps its constructor text.
            JToken deviceJToken = base.Tag as JToken;
            if (deviceJToken == null)
            {
                this.ShieldEvent = false;
                return;
            }
 
            //父模块编号
            string parentId = deviceJToken.Value<string>("Id");

            //设备名称
            string pnName = deviceJToken.Value<string>("PNName");
            // The label is the device's PNName. For example, Tag {"Id":"5","PNName":"IO-1"} shows
            // "IO-1", and both hub requests below are sent "5".
            this.Text = pnName;

            //编辑按钮
            string editText = this.LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.Button.Edit}");

            //删除按钮
            string deleteText = this.LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.Button.Delete}");

            //创建下文菜单
            this.ContextMenuStrip = new ContextMenuStrip();

            //创建编辑菜单
            var editButton = new ToolStripMenuItem();
            // A fresh ContextMenuStrip is created on every render, so the Edit and Delete handlers
            // wired here belong only to this render's menu.
            editButton.Text = editText;
            editButton.Click += this.EditButton_Click;

            //创建删除菜单
            var deleteButton = new ToolStripMenuItem();
            deleteButton.Text = deleteText;
            deleteButton.Click += this.DeleteButton_Click;

            //添加位置
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editButton, deleteButton });

            //首先，加载系统子模块集线器
            {
                log.Debug("调用数据库模块获取PROFINET系统子模块集线器");
                JToken systemSubModuleHubJToken = null;
                // The Success callback stores the result in a local that is checked straight after
                // Request() returns; an error only logs, so the local stays null.
                this.ServerClient.CreateRequest("/ProfiNet/System/Sub/Module/GetHubByParentId", parentId)
                    .Success(systemSubModuleHubObject =>
                    {
                        log.Debug("数据库模块成功获取PROFINET系统子模块集线器");
                        systemSubModuleHubJToken = systemSubModuleHubObject as JToken;
                    })
                    .Error(ex =>
                     {
                         log.Error(ex, "数据库模块成功获取PROFINET系统子模块集线器");
                     })
                    .Request();
                // The interface and port hub nodes share the same system hub token. If it is
                // missing, both are skipped, but rendering still goes on to the sub-module hub.
                if (systemSubModuleHubJToken != null)
                {
                    //添加PROFINET接口子模块集线器树节点
                    this.InterfaceSubModuleHubNode.Tag = systemSubModuleHubJToken;
                    // Each child renders before it is added, so it enters the tree already
                    // populated.
                    this.InterfaceSubModuleHubNode.RenderUI();
                    this.Nodes.Add(this.InterfaceSubModuleHubNode);

                    //添加PROFINET端口子模块集线器树节点
                    this.PortSubModuleHubNode.Tag = systemSubModuleHubJToken;
                    this.PortSubModuleHubNode.RenderUI();
                    this.Nodes.Add(this.PortSubModuleHubNode);
                }
            }

            //其次，加载子模块集线器
            {
                log.Debug("调用数据库模块获取PROFIENT子模块集线器");
                JToken subModuleHubJToken = null;
                this.ServerClient.CreateRequest("/ProfiNet/Sub/Module/GetHubByParentId", parentId)
                    .Success(subModuleHubObject =>
                    {
                        log.Debug("数据库模块成功获取PROFIENT子模块集线器");
                        subModuleHubJToken = subModuleHubObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFIENT子模块集线器");
                    })
                    .Request();

                // A missing sub-module hub ends the render here, so the module hub node is left
                // out as well.
                if (subModuleHubJToken == null)
                {
                    this.ShieldEvent = false;
                    return;
                }

                //添加子模块集线器树节点
                this.SubModuleHubNode.Tag = subModuleHubJToken;
                this.SubModuleHubNode.RenderUI();
                this.Nodes.Add(this.SubModuleHubNode);

                //添加模块集线器树节点
                this.ModuleHubNode.Tag = deviceJToken;
                this.ModuleHubNode.RenderUI();
                this.Nodes.Add(this.ModuleHubNode);
            }
            this.ShieldEvent = false;
        }
        /// <summary>
        /// 关闭用户界面
        /// </summary>
        public void CloseUI()
        {
            // Children that implement IAppUI are closed before the collection is cleared, and then
            // the injected services are dropped. RenderUI, EditDevice and deletion all dereference
            // these services, so CloseUI should be the last call on this node. The child hub node
            // fields themselves are not nulled.
            if (this.Nodes != null)
            {
                if (this.Nodes.Count > 0)
                {
                    foreach (TreeNode treeNode in this.Nodes)
                    {
                        if (treeNode is IAppUI)
                        {
                            IAppUI appUIControl = treeNode as IAppUI;
                            if (appUIControl != null)
                            {
                                appUIControl.CloseUI();
                            }
                        }
                    }
                    this.Nodes.Clear();
                }
            }
            this.LanguageHelper = null;
            this.GUIStack = null;
            this.ServerClient = null;
            this.AppSession = null;
        }
        #endregion
        #region 重写方法

        /// <summary>
        /// 鼠标单击事件
        /// </summary>
        public override void OnClick()
        {
            // The click is ignored while another operation on this node holds the flag.
            if (this.ShieldEvent)
            {
                return;
            }

            this.ShieldEvent = true;

            // Only a node that has device data forwards the click. The module hub node then loads
            // its own children.
            JToken deviceJToken = base.Tag as JToken;
            if (deviceJToken == null)
            {
                this.ShieldEvent = false;
                return;
            }

            //执行该节点的点击事件，从而加载树节点的子树节点
            this.ModuleHubNode.OnClick();

            this.ShieldEvent = false;
        }
        /// <summary>
        /// 鼠标双击事件
        /// </summary>
        public override void OnDoubleClick()
        {
            //绘制页面窗体
            this.EditDevice();
        }
        #endregion
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProfiNetSlaveDevice2TreeNode()
        {
            // One image key for every state keeps the icon the same whether the node is expanded,
            // collapsed or selected. Text is a placeholder until RenderUI sets the PNName.
            this.IsFolder = false;
            this.ExpandImageKey = "ProfiNetSlaveDevice";
            this.CollapseImageKey = "ProfiNetSlaveDevice";
            this.ImageKey = "ProfiNetSlaveDevice";
            this.SelectedImageKey = "ProfiNetSlaveDevice";
            this.Name = "ProfiNetSlaveDeviceTreeNode";
            this.Text = "ProfiNet Slave Device";
        }
        #endregion
        #region 方法

        /// <summary>
        /// 编辑设备
        /// </summary>
        private void EditDevice()
        {
            // This is reached from both the double-click and the Edit menu item. The flag turns a
            // second trigger during the modal dialog into a no-op.
            if (this.ShieldEvent)
            {
                return;
            }

            this.ShieldEvent = true;

            JToken deviceJToken = base.Tag as JToken;
            if (deviceJToken == null)
            {
                this.ShieldEvent = false;
                return;
            }

            //设备编号
            string deviceId = deviceJToken.Value<string>("Id");

            //PROFINET从站设备窗体
            log.Debug("调用业务模块获取PROFINET从站设备");
            JToken deviceJToken1 = null;
            // The first fetch reads the device from the business endpoint. That record, not the
            // tree Tag, is what the update form edits.
            this.ServerClient.CreateRequest("/Business/ProfiNet/Slave/GetDevice", deviceId)
                .Success(deviceObject1 =>
                {
                    log.Debug("业务模块成功获取PROFINET从站设备");
                    deviceJToken1 = deviceObject1 as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功获取PROFINET从站设备");
                })
                .Request();
            // If the record cannot be fetched, the form is never shown and the flag is released.
            if (deviceJToken1 == null)
            {
                log.Error("无法获取PROFINET从站设备");
                this.ShieldEvent = false;
                return;
            }
            // The form instance comes from the session's bean registry and is shown modally over
            // the top of GUIStack. The view re-fetch below therefore runs only after the dialog
            // closes.
            ProfiNetSlaveDevice2UpdatePageForm updatePageForm = this.AppSession.GetAppBean("ProfiNetSlaveDevice2UpdatePageForm").GetValue<ProfiNetSlaveDevice2UpdatePageForm>();
            updatePageForm.Tag = deviceJToken1;
            updatePageForm.ShowDialog(this.GUIStack.Peek());

            //刷新PROFIENT从站树节点
            log.Debug("调用数据库模块获取PROFINET从站设备");
            JToken deviceJToken2 = null;
            // The second fetch goes to the view endpoint to pick up what the dialog saved. If it
            // fails, the node keeps its old Tag and Text.
            this.ServerClient.CreateRequest("/View/ProfiNet/Slave/GetDevice", deviceId)
                .Success(deviceObject2 =>
                {
                    log.Debug("数据库模块成功获取PROFINET从站设备");
                    deviceJToken2 = deviceObject2 as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET从站设备");
                })
                .Request();
            if (deviceJToken2 == null)
            {
                log.Error("无法获取PROFINET从站设备");
                this.ShieldEvent = false;
                return;
            }

            //刷新tag
            base.Tag = null;
            base.Tag = deviceJToken2;

            //刷新title
            string pnName = deviceJToken2.Value<string>("PNName");
            // The label follows the new PNName. After that the module hub's page control is
            // re-rendered, so the page on display matches the edit.
            base.Text = pnName;

            //刷新页面窗体
            this.ModuleHubNode.PageControl.RenderUI();

            this.ShieldEvent = false;
        }
        #endregion
        #region 菜单事件

        /// <summary>
        /// 编辑按钮单击事件
        /// </summary>
        private void EditButton_Click(object sender, EventArgs e)
        {
            //绘制页面窗体
            this.EditDevice();
        }
        /// <summary>
        /// 删除按钮单击事件
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // Only the Id is read from Tag on the UI thread; the worker thread below captures that
            // string and does not touch Tag.
            if (this.ShieldEvent)
            {
                return;
            }

            this.ShieldEvent = true;

            JToken deviceJToken = base.Tag as JToken;

            if (deviceJToken == null)
            {
                this.ShieldEvent = false;
                return;
            }

            //设备编号
            string deviceId = deviceJToken.Value<string>("Id");

            //删除设备
            log.Debug("调用异步任务模块删除PROFINET从站设备");
            // The delete request runs on a new thread, so the UI thread is not held while it
            // completes.
            Thread thread = new Thread(new ThreadStart(() =>
            {
                this.ServerClient.CreateRequest("/Actuator/ProfiNet/Slave/DeleteDevice", deviceId)
                    .Success(_ =>
                    {
                        log.Debug("异步任务模块成功删除PROFINET从站设备");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "异步任务模块未能成功删除PROFINET从站设备");
                    })
                    .Request();

                //刷新父节点的设备列表
                this.GUIStack.RootGUI.Invoke(new ThreadStart(() =>
                {
                    // Parent is read only after the delete request has finished. A node already
                    // detached from the tree has no parent, so nothing is refreshed.
                    TreeNode parentNode = base.Parent;
                    if (parentNode == null)
                    {
                        return;
                    }
                    // Only a parent that implements IProfiNetSlaveDeviceHubTreeNode is asked to
                    // reload its device list; any other parent is left as it is.
                    if (parentNode is IProfiNetSlaveDeviceHubTreeNode)
                    {
                        var profiNetSlaveDeviceHubTreeNode = parentNode as IProfiNetSlaveDeviceHubTreeNode;
                        if (profiNetSlaveDeviceHubTreeNode == null)
                        {
                            return;
                        }
                        profiNetSlaveDeviceHubTreeNode.RefreshDeviceList();
                    }
                }));
            }));
            // The flag is cleared as soon as the thread starts, not when the deletion completes,
            // so the node accepts new events while the request is still running.
            thread.Start();

            this.ShieldEvent = false;
        }
        #endregion
    }
}
