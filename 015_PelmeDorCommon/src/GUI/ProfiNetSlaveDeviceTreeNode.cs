/*
 * Builds and handles the tree node for one PROFINET slave device, using the non-2 hub node types;
 * the class carries the Obsolete attribute. The Tag JToken supplies Id and PNName: RenderUI labels
 * the node, attaches an edit/delete menu and uses the Id to fetch the system sub-module hub and
 * the sub-module hub for the injected child nodes. Edit shows the update form on the node's
 * current Tag, then re-reads the device to refresh Tag and Text. Delete runs the removal on a
 * worker thread and asks the parent hub to reload. A single ShieldEvent flag, shared by all
 * handlers, drops events that arrive mid-operation.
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
    [AppUI(Name = "ProfiNetSlaveDeviceTreeNode", Type = typeof(ProfiNetSlaveDeviceTreeNode))]
    [Obsolete]
    public class ProfiNetSlaveDeviceTreeNode : TRTreeNode, IAppUI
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
        [AppResource("ProfiNetSubModuleHubTreeNode")]
        public ProfiNetSubModuleHubTreeNode SubModuleHubNode;
        /// <summary>
        /// ProfiNet模块集线器树节点
        /// </summary>
        [AppResource("ProfiNetModuleHubTreeNode")]
        public ProfiNetModuleHubTreeNode ModuleHubNode;
        #endregion
        #region 公共方法

        /// <summary>
        /// 绘制用户界面
        /// </summary>
        public void RenderUI()
        {
            // The flag is raised for the render and cleared on every exit. A path that left it set
            // would silence all later clicks, edits and deletes.
            this.ShieldEvent = true;

            // A Tag that is not a JToken gives no Id to query, so the render stops here and the
            // constructor text remains.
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
            // For example, with Tag {"Id":"9","PNName":"Slave-A"} the label becomes "Slave-A", and
            // "9" is the parent id sent to both hub requests.
            this.Text = pnName;

            //编辑按钮
            string editText = this.LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.Button.Edit}");

            //删除按钮
            string deleteText = this.LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.Button.Delete}");

            //创建下文菜单
            this.ContextMenuStrip = new ContextMenuStrip();

            //创建编辑菜单
            var editButton = new ToolStripMenuItem();
            // The context menu is rebuilt on every render, and the Edit and Delete handlers are
            // attached only to the new strip.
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
                // The callback copies the result into a local that is read right after Request()
                // returns; an error just logs and leaves it null.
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
                // The interface and port hubs both take the one system hub token. When it is
                // absent, both are skipped, and the sub-module hub is still tried.
                if (systemSubModuleHubJToken != null)
                {
                    //添加PROFINET接口子模块集线器树节点
                    this.InterfaceSubModuleHubNode.Tag = systemSubModuleHubJToken;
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

                // Without a sub-module hub the render ends early, and the module hub node is not
                // added either.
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
            // Child nodes that are IAppUI are closed first and the list is cleared, then the
            // injected services are released. Render, edit and delete all dereference them, so
            // nothing but disposal should follow this call.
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
            if (this.ShieldEvent)
            {
                return;
            }

            this.ShieldEvent = true;

            // Without device data the click goes nowhere. Otherwise the module hub node's click
            // loads its children.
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
        public ProfiNetSlaveDeviceTreeNode()
        {
            // The same icon key is used in every state, and the fixed Text is replaced by PNName
            // once RenderUI runs.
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
            // This is shared by the double-click and the Edit menu entry. The flag keeps a second
            // trigger from opening another dialog while one is open.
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

            //初始化从站设备设置窗体
            ProfiNetSlaveDeviceUpdatePageForm updatePageForm = this.AppSession.GetAppBean("ProfiNetSlaveDeviceUpdatePageForm").GetValue<ProfiNetSlaveDeviceUpdatePageForm>();
            // The form receives the tree node's own Tag token; no separate device record is
            // fetched first.
            updatePageForm.Tag = deviceJToken;
            // ShowDialog is modal and owned by the top of GUIStack, so the re-fetch below runs
            // only once the dialog is closed.
            updatePageForm.ShowDialog(this.GUIStack.Peek());

            //刷新PROFIENT从站树节点
            log.Debug("调用数据库模块获取PROFINET从站设备");
            JToken deviceJToken1 = null;
            // The view endpoint is re-read to pick up the dialog's changes. On failure the node
            // keeps its previous Tag and Text.
            this.ServerClient.CreateRequest("/View/ProfiNet/Slave/GetDevice", deviceId)
                .Success(deviceObject1 =>
                {
                    log.Debug("数据库模块成功获取PROFINET从站设备");
                    deviceJToken1 = deviceObject1 as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET从站设备");
                })
                .Request();
            if (deviceJToken1 == null)
            {
                log.Error("无法获取PROFINET从站设备");
                this.ShieldEvent = false;
                return;
            }

            //刷新tag
            base.Tag = null;
            // Tag is swapped for the fresh record, so later operations use the updated Id and
            // PNName.
            base.Tag = deviceJToken1;

            //刷新title
            string pnName = deviceJToken1.Value<string>("PNName");
            // Only Tag and Text are refreshed after editing; no page control is re-rendered here.
            base.Text = pnName;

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
            if (this.ShieldEvent)
            {
                return;
            }

            this.ShieldEvent = true;

            // Only the Id leaves this method for the worker thread, and Tag is not read from the
            // worker thread.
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
            // The delete request runs on a separate thread, keeping the UI thread free while it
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
                    // Parent is looked up only after the request has finished. A node no longer in
                    // the tree has no parent, and no refresh happens.
                    TreeNode parentNode = base.Parent;
                    if (parentNode == null)
                    {
                        return;
                    }
                    // Only a hub parent of the IProfiNetSlaveDeviceHubTreeNode kind is told to
                    // reload its device list.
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
            // The flag drops as soon as the thread is started, so the node takes new events while
            // the delete request is still running.
            thread.Start();

            this.ShieldEvent = false;
        }
        #endregion
    }
}
