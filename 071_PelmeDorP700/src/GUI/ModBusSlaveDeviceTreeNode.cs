/*
 * Tree node standing for one ModBus slave device, whose Tag carries the device JToken and whose
 * text RenderUI takes from its Name. The constructor builds a three-item context menu; edit and
 * variable list open forms obtained from AppSession as modal dialogs over GUIStack's top entry.
 * Delete first asks the server whether any global variable list pages are open and refuses if so,
 * otherwise sends the delete from a worker thread and rebuilds the parent SlaveDeviceHubTreeNode
 * on the UI thread. The injected fields must be set before the handlers run; CloseUI clears them.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;
using System.Threading;
using PelmeDor.P500.GUI;


namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// ModBus从站设备树形节点
    /// </summary>
    [AppUI(Name = "ModBusSlaveDeviceTreeNode", Type = typeof(ModBusSlaveDeviceTreeNode))]
    public class ModBusSlaveDeviceTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Server事件客户端
        /// </summary>
        [AppResource()]
        public IEventServerClient ServerClient;

        /// <summary>
        /// App全局会话
        /// </summary>
        [AppResource()]
        public IAppSession AppSession;

        /// <summary>
        /// 多语言管理类对象
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI显示界面工具
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Looks up the explorer bean through AppSession and calls ShowControl with null; when the
        /// lookup gives no explorer nothing happens.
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
            // Text falls back to the fixed label when Tag holds no JToken; a token without Name
            // gives null text.
            if (this.Tag is JToken deviceJToken)
            {
                string name = deviceJToken.Value<string>("Name");
                this.Text = name;
            }
            else
            {
                this.Text = "Slave Device";
            }
        }

        /// <summary>
        /// Only drops injected references; the context menu and its handlers stay attached.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        public ModBusSlaveDeviceTreeNode() : base()
        {
            // Menu titles come from the static TATKConfiguration helper, not from the
            // LanguageHelper field.
            string editTitle = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Edit}");
            string variableListTitle = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Variables}");
            string deleteTitle = TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Delete}");

            this.ContextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem editButton = new ToolStripMenuItem();
            editButton.Text = editTitle;
            editButton.Image = P700CPUResource.Machine;
            editButton.Click += EditButton_Click;

            ToolStripMenuItem variableListButton = new ToolStripMenuItem();
            variableListButton.Text = variableListTitle;
            variableListButton.Image = P700CPUResource.List;
            variableListButton.Click += VariableListButton_Click;

            ToolStripMenuItem deleteButton = new ToolStripMenuItem();
            deleteButton.Text = deleteTitle;
            deleteButton.Image = P700CPUResource.Delete;
            deleteButton.Click += DeleteButton_Click;

            // Menu order is edit, variable list, delete; each handler does nothing unless Tag
            // holds a JToken.
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editButton, variableListButton, deleteButton });


            // The same image key serves the expanded, collapsed and selected states, so the icon
            // does not change with state.
            this.IsFolder = false;
            this.ExpandImageKey = "SlaveDevice";
            this.CollapseImageKey = "SlaveDevice";

            this.ImageKey = "SlaveDevice";
            this.SelectedImageKey = "SlaveDevice";

            // Placeholder text until RenderUI reads the device name.
            this.Text = "Slave Device";
        }
        /// <summary>
        /// Same dialog as the edit menu item, but without re-rendering the parent node afterwards.
        /// </summary>
        public void Edit()
        {
            if (this.Tag is JToken deviceJToken)
            {
                UpdateModBusSlaveDevicePageForm editForm = AppSession.GetAppBean("UpdateModBusSlaveDevicePageForm").GetValue<UpdateModBusSlaveDevicePageForm>();
                editForm.Tag = deviceJToken;
                editForm.ShowDialog(GUIStack.Peek());
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            log.Debug("删除从站设备...");
            if (this.Tag is JToken deviceJToken)
            {
                /********************************************/
                /*如果存在已经被打开的工程底单，则不能删除从站设备*/
                /********************************************/
                bool hasOpenedGlobalVariableListPage = false;
                log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                // The flag is set only in the Success callback, so after an error it stays false
                // and the deletion goes ahead; a non-bool result would make the cast throw.
                ServerClient.CreateRequest("/Global2/BeforeDeleteGroupJudge", null).Success(result =>
                {
                    hasOpenedGlobalVariableListPage = (bool)result;
                    log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");
                }).Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                }).Request();

                if (hasOpenedGlobalVariableListPage)
                {
                    MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后进行删除操作");
                    return;
                }

                // The delete request runs on a worker thread, with the device Id string as its
                // only payload.
                string deviceId = deviceJToken.Value<string>("Id");
                log.Debug("调用异步任务模块删除从站设备");
                Thread tempThread = new Thread(delegate ()
                {
                    ServerClient.CreateRequest("/Actuator/Slave/ModBus/DeleteDevice", deviceId).Success(_ =>
                    {
                        log.Debug("异步任务模块成功删除从站设备");
                    }).Error(ex =>
                    {
                        log.Error(ex, "异步任务模块未能成功删除从站设备");
                    }).Request();
                    // The parent hub re-renders on the UI thread once Request returns, whether the
                    // delete succeeded or failed; BeginUpdate and EndUpdate hold off tree
                    // repainting while it rebuilds and expands.
                    this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        if (this.Parent is SlaveDeviceHubTreeNode hubTreeNode)
                        {
                            hubTreeNode.TreeView.BeginUpdate();
                            hubTreeNode.RenderUI();
                            hubTreeNode.Expand();
                            hubTreeNode.TreeView.EndUpdate();
                        }
                    }));
                });
                tempThread.Start();
            }
            // Runs right after the worker thread starts, not after the delete completes, and is
            // also reached when Tag holds no JToken.
            log.Debug("删除完成");
        }
        /// <summary>
        /// 变量列表
        /// </summary>
        private void VariableListButton_Click(object sender, EventArgs e)
        {
            if (this.Tag is JToken deviceJToken)
            {
                ModBusSlaveVariableListPageForm editForm = AppSession.GetAppBean("ModBusSlaveVariableListPageForm").GetValue<ModBusSlaveVariableListPageForm>();
                // The form gets the node's own Tag object, so it works on the same device token.
                editForm.Tag = this.Tag;
                editForm.ShowDialog(GUIStack.Peek());
            }
        }
        /// <summary>
        /// 编辑
        /// </summary>
        private void EditButton_Click(object sender, EventArgs e)
        {
            if (this.Tag is JToken deviceJToken)
            {
                UpdateModBusSlaveDevicePageForm editForm = AppSession.GetAppBean("UpdateModBusSlaveDevicePageForm").GetValue<UpdateModBusSlaveDevicePageForm>();
                editForm.Tag = deviceJToken;
                // ShowDialog blocks, so the parent hub re-renders only after the edit dialog
                // closes.
                editForm.ShowDialog(GUIStack.Peek());
                SlaveDeviceHubTreeNode hubTreeNode = this.Parent as SlaveDeviceHubTreeNode;
                hubTreeNode.TreeView.BeginUpdate();
                hubTreeNode.RenderUI();
                hubTreeNode.TreeView.EndUpdate();
            }
        }
    }
}
