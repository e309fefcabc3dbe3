/*
 * Shows one Modbus slave device as a leaf node in a tree, using the device JToken kept in Tag for
 * its Name and Id. The constructor builds a context menu with translated Edit, Variables and
 * Delete entries. Edit and Variables get dialog forms by name from AppSession and show them
 * modally, owned by the form at the top of GUIStack. Delete asks for confirmation, sends the
 * delete request on a worker thread, then refreshes the parent SlaveDeviceHubTreeNode on the UI
 * thread through GUIStack.RootGUI. A plain click is handed to the parent hub node.
 */
namespace PelmeDor.P500.GUI
{
    using NLog;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Mimevan.Tools.UI.Local;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using TorvoLin;
    using TorvoLin.Common.TATK;

    /// <summary>
    /// Modbus从机站点树控件
    /// </summary>
    [AppUI(Name = "ModBusSlaveDeviceTreeNode", Type = typeof(ModBusSlaveDeviceTreeNode))]
    public class ModBusSlaveDeviceTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 事件服务器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource]
        public IAppSession AppSession = null;
        /// <summary>
        /// 国际化
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        /// <summary>
        /// 窗体堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        /// <summary>
        /// 点击控件的时间
        /// </summary>
        public override void OnClick()
        {
            // A click on the device is handled as a click on its hub; if the parent is not a
            // SlaveDeviceHubTreeNode, nothing happens.
            if (this.Parent is SlaveDeviceHubTreeNode Node)
            {
                Node.OnClick();
            }
        }

        /// <summary>
        /// 渲染UI的样式
        /// </summary>
        public void RenderUI()
        {
            if (this.Tag is JToken Data)
            {
                // The node text is the device's "Name" field; the default "Slave Device" stays
                // only when Tag is not a JToken.
                string Name = Data.Value<string>("Name");
                this.Text = Name;
            }
            else
            {
                this.Text = "Slave Device";
            }
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            // Only the injected references are dropped; the context menu and its handlers stay
            // attached to the node.
            this.AppSession = null;
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;
        }
        #region 自定义代码

        /// <summary>
        /// 构造Modbus从机站点
        /// </summary>
        public ModBusSlaveDeviceTreeNode()
            : base()
        {
            // The constructor uses the static TATKConfiguration.LanguageHelper because the
            // injected LanguageHelper field is still null while the constructor runs.
            string StrRMenuOfEdit = TATKConfiguration.LanguageHelper.Translate("${ModBus.GUI.Button.Edit}");
            string StrRMenuOfVariables = TATKConfiguration.LanguageHelper.Translate("${ModBus.GUI.Button.Variables}");
            string StrRMenuOfDelete = TATKConfiguration.LanguageHelper.Translate("${ModBus.GUI.Button.Delete}");

            this.ContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem EditMenuItem = new ToolStripMenuItem();
            EditMenuItem.Text = StrRMenuOfEdit;
            EditMenuItem.Click += new EventHandler(this.EditButton_Click);
            ToolStripMenuItem VariablesMenuItem = new ToolStripMenuItem();
            VariablesMenuItem.Text = StrRMenuOfVariables;
            VariablesMenuItem.Click += new EventHandler(this.VariableListButton_Click);
            ToolStripMenuItem DeleteMenuItem = new ToolStripMenuItem();
            DeleteMenuItem.Text = StrRMenuOfDelete;
            DeleteMenuItem.Click += new EventHandler(this.DeleteButton_Click);
            // The menu shows Edit, Variables, Delete in that order.
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { EditMenuItem, VariablesMenuItem, DeleteMenuItem });

            // The node is a leaf, and all four image keys are the same, so the icon does not
            // change when the node is expanded or selected.
            this.IsFolder = false;
            this.ExpandImageKey = "SlaveDevice";
            this.CollapseImageKey = "SlaveDevice";
            this.ImageKey = "SlaveDevice";
            this.SelectedImageKey = "SlaveDevice";
            this.Text = "Slave Device";
        }
        /// <summary>
        /// 编辑
        /// </summary>
        public void Edit()
        {
            if (this.Tag is JToken Data)
            {
                // The form is fetched by its registered name and cast to its type with GetValue.
                var app = this.AppSession.GetAppBean("UpdateModBusSlaveDevicePageForm");
                UpdateModBusSlaveDevicePageForm Page = app.GetValue<UpdateModBusSlaveDevicePageForm>();
                Page.Tag = Data;
                // ShowDialog blocks until the dialog closes. Unlike EditButton_Click, this method
                // does not re-render the parent afterwards.
                Page.ShowDialog(this.GUIStack.Peek());
            }
        }
        
        /// <summary>
        /// 删除从站设备
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            log.Debug("删除从站设备...");
            if (this.Tag is JToken Data)
            {
                string Name = Data.Value<string>("Name");
                // The device name is passed to string.Format as argument 0 of the translated
                // message.
                string StrMessage = string.Format(TATKConfiguration.LanguageHelper.Translate("${P500.GUI.Slave.Delete}"), Name);
                string StrCaption = TATKConfiguration.LanguageHelper.Translate("${P500.MessageType.Warning}");
                DialogResult dr = MessageBox.Show(StrMessage, StrCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dr == DialogResult.Yes)
                {
                    // The Id is read on the UI thread before the worker starts, and the lambda
                    // captures it.
                    string DeviceId = Data.Value<string>("Id");
                    log.Debug("调用异步任务模块删除从站设备");
                    // The request runs on a new thread so the UI is not blocked. The tree refresh
                    // comes after Request returns, whatever its outcome.
                    new System.Threading.Thread(() =>
                    {
                        this.ServerClient.CreateRequest("/Actuator/Slave/ModBus/DeleteDevice", DeviceId)
                        .Success(_ =>
                        {
                            log.Debug("异步任务模块成功删除从站设备");
                        }).Error(ex =>
                        {
                            log.Error(ex, "异步任务模块未能成功删除从站设备");
                        }).Request();
                        // Tree nodes belong to the UI thread, so the refresh is marshalled back
                        // through the root form with Invoke.
                        this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            if (this.Parent is SlaveDeviceHubTreeNode Node)
                            {
                                // BeginUpdate and EndUpdate stop the tree from repainting while
                                // the hub re-renders and expands.
                                Node.TreeView.BeginUpdate();
                                Node.RenderUI();
                                Node.Expand();
                                Node.TreeView.EndUpdate();
                            }
                        }));
                    }).Start();
                }
                else
                {
                    log.Debug("取消删除从站设备");
                    // Returning here skips the final log line; when Tag is not a JToken, control
                    // falls straight through to that log line instead.
                    return;
                }
            }
            // This line is logged on the UI thread and can run before the worker thread has
            // finished the delete.
            log.Debug("删除完成");
        }
        /// <summary>
        /// 查看所有信号按钮
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void VariableListButton_Click(object sender, EventArgs e)
        {
            if (this.Tag is JToken Data)
            {
                var app = this.AppSession.GetAppBean("ModBusSlaveVariableListPageForm");
                ModBusSlaveVariableListPageForm Page = app.GetValue<ModBusSlaveVariableListPageForm>();
                // The dialog gets the same Tag object as this node, so the device JToken is shared
                // and not copied.
                Page.Tag = this.Tag;
                Page.ShowDialog(this.GUIStack.Peek());
            }
        }

        /// <summary>
        /// 修改站点按钮
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void EditButton_Click(object sender, EventArgs e)
        {
            if (this.Tag is JToken Data)
            {
                var app = this.AppSession.GetAppBean("UpdateModBusSlaveDevicePageForm");
                UpdateModBusSlaveDevicePageForm Page = app.GetValue<UpdateModBusSlaveDevicePageForm>();
                Page.Tag = Data;
                Page.ShowDialog(this.GUIStack.Peek());
                // After the edit dialog closes, the parent hub is re-rendered so the changes show
                // in the tree.
                SlaveDeviceHubTreeNode Node = this.Parent as SlaveDeviceHubTreeNode;
                Node.TreeView.BeginUpdate();
                Node.RenderUI();
                Node.TreeView.EndUpdate();
            }
        }
        #endregion
    }
}
